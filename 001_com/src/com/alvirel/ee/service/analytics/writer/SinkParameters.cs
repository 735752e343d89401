/*
 * Holds the immutable settings of the analytics sinks, copied from a Builder when end() is called.
 * The Builder constructor reads the agent URL and all numeric settings from system properties,
 * using the defaults below when a property is absent. The event-service URL, account, access key,
 * trust store and proxy settings come only from the setters. The getters hand the copied values
 * back, and isAuthenticationRequired decides from the access key alone.
 */
using System;

namespace com.alvirel.ee.service.analytics.writer
{
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using Clock = com.alvirel.ee.util.clock.Clock;
	using KeyStore = AlviRel.Utils.Wrappers.KeyStore;

	/// <summary>
	/// Settings of the sinks that send analytics events: the analytics agent URL (agent mode) or
	/// the events service URL with its account and proxy (agentless mode), timeouts and retries.
	/// Built through Builder, which reads the system properties first.
	/// </summary>
	public class SinkParameters
	{
		/// <summary>
		/// Set by the standalone configuration from its analytics host, port and ssl settings.
		/// </summary>
		public const string PROP_AGENT_URL_HTTP = "alvirel.analytics.agent.url";
		/// <summary>
		/// Keys of the numeric settings read by the Builder constructor; each must hold a number
		/// Convert can parse, or start() throws.
		/// </summary>
		public const string PROP_CONNECTION_TIMEOUT_MILLIS = "alvirel.analytics.connectionTimeoutMillis";
		public const string PROP_SEND_ATTEMPT_MAX = "alvirel.analytics.sendAttempt.max";
		public const string PROP_SEND_ATTEMPT_PAUSE_MILLIS = "alvirel.analytics.sendAttempt.pauseMillis";
		public const string PROP_SEND_ATTEMPT_PAUSE_LARGE_MILLIS = "alvirel.analytics.sendAttempt.pauseLargeMillis";
		public const string PROP_LICENSE_LIMIT_PAUSE_MILLIS = "alvirel.analytics.licenseLimit.pauseMillis";
		public const string PROP_SEND_BATCH_ITEMS_MAX = "alvirel.analytics.sendBatch.maxItems";
		public const string PROP_AGENTLESS_SEND_BATCH_ITEMS_MAX = "alvirel.analytics.agentless.sendBatch.maxItems";
		public const string PROP_THROUGHPUT_COLLECTION_INTERVAL_MILLIS = "alvirel.analytics.throughput.intervalMillis";

		/// <summary>
		/// Used when PROP_AGENT_URL_HTTP is not set: plain HTTP to port 9090 on the local host.
		/// </summary>
		public const string DEFAULT_AGENT_URL_HTTP = "http://localhost:9090/v2/sinks/bt";
		/// <summary>
		/// 30000 ms, that is 30 seconds.
		/// </summary>
		public const int DEFAULT_CONNECTION_TIMEOUT_MILLIS = 30000;
		/// <summary>
		/// -1 retries without limit.
		/// </summary>
		public const int DEFAULT_SEND_ATTEMPT_MAX = 1200;
		/// <summary>
		/// 15 seconds.
		/// </summary>
		public const long DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS = 15000;
		/// <summary>
		/// 300000 ms, or 5 minutes; DEFAULT_LICENSE_LIMIT_PAUSE_MILLIS has the same length.
		/// </summary>
		public const long DEFAULT_SEND_ATTEMPT_PAUSE_LARGE_MILLIS = 300000;
		public const long DEFAULT_LICENSE_LIMIT_PAUSE_MILLIS = 300000;
		/// <summary>
		/// Batch limit in agent mode; agentless mode has its own, larger default of 64.
		/// </summary>
		public const int DEFAULT_SEND_BATCH_MAX = 16;
		public const int DEFAULT_AGENTLESS_SEND_BATCH_MAX = 64;
		/// <summary>
		/// 60000 ms, one minute.
		/// </summary>
		public const long DEFAULT_THROUGHPUT_COLLECTION_INTERVAL_MILLIS = 60000;

		/// <summary>
		/// All readonly and set once in the constructor, so changing the builder after end() leaves
		/// an already built SinkParameters untouched.
		/// </summary>
		internal readonly string serverUrlHttp;
		internal readonly int connectionTimeoutMillis;
		internal readonly int sendAttemptMax;
		internal readonly long sendAttemptPauseMillis;
		internal readonly long sendAttemptPauseLargeMillis;
		internal readonly long licenseLimitPauseMillis;
		internal readonly int sendBatchMax;
		internal readonly int agentlessSendBatchMax;
		internal readonly long throughputCollectionIntervalMillis;
		/// <summary>
		/// Source of the current time in milliseconds; the Builder always supplies
		/// Clock.currentTimeMillis, since it has no setter for it.
		/// </summary>
		internal readonly Func<long> throughputCollectionIntervalClock;
		internal readonly string eventServiceUrl;
		internal readonly string accountName;
		internal readonly string accessKey;
		/// <summary>
		/// Null unless setAgentTrustStore was called; the proxy fields below likewise stay null, or
		/// -1 for the port, unless their setters run.
		/// </summary>
		internal readonly KeyStore agentTrustStore;
		internal readonly string eventServiceProxyHost;
		internal readonly int eventServiceProxyPort;
		internal readonly string eventServiceProxyUser;
		internal readonly string eventServiceProxyPassword;
		internal readonly EventType eventType;

		/// <summary>
		/// Internal, so code outside the assembly can get an instance only through Builder.end().
		/// </summary>
		internal SinkParameters(Builder b)
		{
			serverUrlHttp = b.serverUrlHttp;
			connectionTimeoutMillis = b.connectionTimeoutMillis;
			sendAttemptMax = b.sendAttemptMax;
			sendAttemptPauseMillis = b.sendAttemptPauseMillis;
			sendAttemptPauseLargeMillis = b.sendAttemptPauseLargeMillis;
			licenseLimitPauseMillis = b.licenseLimitPauseMillis;
			sendBatchMax = b.sendBatchMax;
			agentlessSendBatchMax = b.agentlessSendBatchMax;
			throughputCollectionIntervalMillis = b.throughputCollectionIntervalMillis;
			throughputCollectionIntervalClock = b.throughputCollectionIntervalClock;
			eventServiceUrl = b.eventServiceUrl;
			accountName = b.accountName;
			accessKey = b.accessKey;
			agentTrustStore = b.agentTrustStore;
			eventServiceProxyHost = b.eventServiceProxyHost;
			eventServiceProxyPort = b.eventServiceProxyPort;
			eventServiceProxyUser = b.eventServiceProxyUser;
			eventServiceProxyPassword = b.eventServiceProxyPassword;
			eventType = b.eventType;
		}

		public virtual string getServerUrlHttp()
		{
			return serverUrlHttp;
		}

		public virtual int getConnectionTimeoutMillis()
		{
			return connectionTimeoutMillis;
		}

		public virtual int getSendAttemptMax()
		{
			return sendAttemptMax;
		}

		public virtual long getSendAttemptPauseMillis()
		{
			return sendAttemptPauseMillis;
		}

		public virtual long getSendAttemptPauseLargeMillis()
		{
			return sendAttemptPauseLargeMillis;
		}

		public virtual long getLicenseLimitPauseMillis()
		{
			return licenseLimitPauseMillis;
		}

		public virtual int getSendBatchMax()
		{
			return sendBatchMax;
		}

		public virtual int getAgentlessSendBatchMax()
		{
			return agentlessSendBatchMax;
		}

		public virtual long getThroughputCollectionIntervalMillis()
		{
			return throughputCollectionIntervalMillis;
		}

		public virtual Func<long> getThroughputCollectionIntervalClock()
		{
			return throughputCollectionIntervalClock;
		}

		public virtual string getEventServiceUrl()
		{
			return eventServiceUrl;
		}

		public virtual string getAccountName()
		{
			return accountName;
		}

		public virtual string getAccessKey()
		{
			return accessKey;
		}

		public virtual string getEventServiceProxyHost()
		{
			return eventServiceProxyHost;
		}

		public virtual int getEventServiceProxyPort()
		{
			return eventServiceProxyPort;
		}

		public virtual string getEventServiceProxyUser()
		{
			return eventServiceProxyUser;
		}

		public virtual string getEventServiceProxyPassword()
		{
			return eventServiceProxyPassword;
		}

		public virtual EventType getEventType()
		{
			return eventType;
		}

		/// <summary>
		/// An access key means the receiver checks it: the sinks then send it with every request.
		/// </summary>
		public virtual bool isAuthenticationRequired()
		{
			// Keyed on the access key alone; an account name without a key does not make this
			// true.
			return StringOperations.isNotEmpty(accessKey);
		}

		/// <summary>
		/// The access key and proxy password are left out.
		/// </summary>
		public override string ToString()
		{
			// Besides the access key and proxy password, the proxy user, trust store, large and
			// license-limit pauses and throughput settings are also left out.
			return "SinkParameters{serverUrlHttp='" + serverUrlHttp + "', eventServiceUrl='" + eventServiceUrl + "', eventType=" + eventType + ", accountName='" + accountName + "', connectionTimeoutMillis=" + connectionTimeoutMillis + ", sendAttemptMax=" + sendAttemptMax + ", sendAttemptPauseMillis=" + sendAttemptPauseMillis + ", sendBatchMax=" + sendBatchMax + ", agentlessSendBatchMax=" + agentlessSendBatchMax + ", proxyHost='" + eventServiceProxyHost + "', proxyPort=" + eventServiceProxyPort + "}";
		}

		/// <summary>
		/// start() reads the system properties, falling back to the defaults; the setters override
		/// single values and end() builds the parameters. The event type defaults to business
		/// transaction events.
		/// </summary>
		public class Builder
		{
			internal string serverUrlHttp;
			internal int connectionTimeoutMillis;
			internal int sendAttemptMax;
			internal long sendAttemptPauseMillis;
			internal long sendAttemptPauseLargeMillis;
			internal long licenseLimitPauseMillis;
			internal int sendBatchMax;
			internal int agentlessSendBatchMax;
			internal long throughputCollectionIntervalMillis;
			/// <summary>
			/// No setter changes this, so every SinkParameters gets this clock.
			/// </summary>
			internal Func<long> throughputCollectionIntervalClock = Clock.currentTimeMillis;
			internal string eventServiceUrl;
			internal string accountName;
			internal string accessKey;
			internal KeyStore agentTrustStore;
			internal string eventServiceProxyHost;
			/// <summary>
			/// Stays -1 unless setEventServiceProxyPort is called.
			/// </summary>
			internal int eventServiceProxyPort = -1;
			internal string eventServiceProxyUser;
			internal string eventServiceProxyPassword;
			/// <summary>
			/// Kept unless setEventType replaces it.
			/// </summary>
			internal EventType eventType = EventType.BIZ_TXN_EVENT;

			/// <summary>
			/// Private, so start() is the only way to create a builder, and each call reads the
			/// system properties again.
			/// </summary>
			private Builder()
			{
				serverUrlHttp = SystemUtils.getProperty(PROP_AGENT_URL_HTTP, DEFAULT_AGENT_URL_HTTP);
				// The default is turned into a string so both paths go through the same parse:
				// with the property unset, "30000" becomes 30000. A value such as "abc" makes
				// Convert.ToInt32 throw a FormatException, and one beyond the int range throws an
				// OverflowException.
				connectionTimeoutMillis = Convert.ToInt32(SystemUtils.getProperty(PROP_CONNECTION_TIMEOUT_MILLIS, Convert.ToString(DEFAULT_CONNECTION_TIMEOUT_MILLIS)));
				sendAttemptMax = Convert.ToInt32(SystemUtils.getProperty(PROP_SEND_ATTEMPT_MAX, Convert.ToString(DEFAULT_SEND_ATTEMPT_MAX)));
				// The pause settings parse as long, so values past the int range are accepted
				// here.
				sendAttemptPauseMillis = Convert.ToInt64(SystemUtils.getProperty(PROP_SEND_ATTEMPT_PAUSE_MILLIS, Convert.ToString(DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS)));
				sendAttemptPauseLargeMillis = Convert.ToInt64(SystemUtils.getProperty(PROP_SEND_ATTEMPT_PAUSE_LARGE_MILLIS, Convert.ToString(DEFAULT_SEND_ATTEMPT_PAUSE_LARGE_MILLIS)));
				licenseLimitPauseMillis = Convert.ToInt64(SystemUtils.getProperty(PROP_LICENSE_LIMIT_PAUSE_MILLIS, Convert.ToString(DEFAULT_LICENSE_LIMIT_PAUSE_MILLIS)));
				sendBatchMax = Convert.ToInt32(SystemUtils.getProperty(PROP_SEND_BATCH_ITEMS_MAX, Convert.ToString(DEFAULT_SEND_BATCH_MAX)));
				agentlessSendBatchMax = Convert.ToInt32(SystemUtils.getProperty(PROP_AGENTLESS_SEND_BATCH_ITEMS_MAX, Convert.ToString(DEFAULT_AGENTLESS_SEND_BATCH_MAX)));
				throughputCollectionIntervalMillis = Convert.ToInt64(SystemUtils.getProperty(PROP_THROUGHPUT_COLLECTION_INTERVAL_MILLIS, Convert.ToString(DEFAULT_THROUGHPUT_COLLECTION_INTERVAL_MILLIS)));
			}

			public static Builder start()
			{
				return new Builder();
			}

			/// <summary>
			/// Replaces the value read from PROP_AGENT_URL_HTTP; the argument is stored without any
			/// check.
			/// </summary>
			public virtual Builder setServerUrlHttp(string serverUrlHttp)
			{
				this.serverUrlHttp = serverUrlHttp;
				return this;
			}

			public virtual Builder setEventServiceUrl(string eventServiceUrl)
			{
				this.eventServiceUrl = eventServiceUrl;
				return this;
			}

			public virtual Builder setAccountName(string accountName)
			{
				this.accountName = accountName;
				return this;
			}

			/// <summary>
			/// A non-empty key here makes isAuthenticationRequired return true on the built
			/// parameters.
			/// </summary>
			public virtual Builder setAccessKey(string accessKey)
			{
				this.accessKey = accessKey;
				return this;
			}

			public virtual Builder setAgentTrustStore(KeyStore agentTrustStore)
			{
				this.agentTrustStore = agentTrustStore;
				return this;
			}

			public virtual Builder setEventServiceProxyHost(string eventServiceProxyHost)
			{
				this.eventServiceProxyHost = eventServiceProxyHost;
				return this;
			}

			public virtual Builder setEventServiceProxyPort(int eventServiceProxyPort)
			{
				this.eventServiceProxyPort = eventServiceProxyPort;
				return this;
			}

			public virtual Builder setEventServiceProxyUser(string eventServiceProxyUser)
			{
				this.eventServiceProxyUser = eventServiceProxyUser;
				return this;
			}

			public virtual Builder setEventServiceProxyPassword(string eventServiceProxyPassword)
			{
				this.eventServiceProxyPassword = eventServiceProxyPassword;
				return this;
			}

			public virtual Builder setEventType(EventType eventType)
			{
				this.eventType = eventType;
				return this;
			}

			/// <summary>
			/// Each call builds a new SinkParameters from the current values, so one builder can
			/// produce several instances that differ by the setter calls made between them.
			/// </summary>
			public virtual SinkParameters end()
			{
				return new SinkParameters(this);
			}
		}
	}
}
