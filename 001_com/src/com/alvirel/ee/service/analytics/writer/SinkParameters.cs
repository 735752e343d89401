namespace com.alvirel.ee.service.analytics.writer
{
	using System;
	using System.Text;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;

	/// <summary>
	/// Where and how a sink sends analytics events: the local analytics agent's URL, or, with an
	/// events service URL set, the events service directly with the account's credentials and
	/// proxy; plus the timeout, retry and batch settings. Fixed once built.
	/// </summary>
	public class SinkParameters
	{
		/// <summary>
		/// The analytics agent URL, which the standalone configuration sets.
		/// </summary>
		public const string PROP_AGENT_URL_HTTP = "alvirel.analytics.agent.url";

		public const string DEFAULT_AGENT_URL_HTTP = "http://localhost:9090/v2/sinks/bt";
		public const int DEFAULT_CONNECTION_TIMEOUT_MILLIS = 10000;
		public const int DEFAULT_SEND_ATTEMPT_MAX = 2;
		public const long DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS = 1000;
		public const long DEFAULT_SEND_ATTEMPT_PAUSE_LARGE_MILLIS = 60000;
		public const long DEFAULT_LICENSE_LIMIT_PAUSE_MILLIS = 300000;
		public const int DEFAULT_SEND_BATCH_MAX = 64;
		public const int DEFAULT_AGENTLESS_SEND_BATCH_MAX = 256;
		public const long DEFAULT_THROUGHPUT_COLLECTION_INTERVAL_MILLIS = 60000;

		private readonly string serverUrlHttp;
		private readonly int connectionTimeoutMillis;
		private readonly int sendAttemptMax;
		private readonly long sendAttemptPauseMillis;
		private readonly long sendAttemptPauseLargeMillis;
		private readonly long licenseLimitPauseMillis;
		private readonly int sendBatchMax;
		private readonly int agentlessSendBatchMax;
		private readonly long throughputCollectionIntervalMillis;
		private readonly Func<long> throughputCollectionIntervalClock;
		private readonly string eventServiceUrl;
		private readonly string accountName;
		private readonly string accessKey;
		private readonly string agentTrustStore;
		private readonly string eventServiceProxyHost;
		private readonly int eventServiceProxyPort;
		private readonly string eventServiceProxyUser;
		private readonly string eventServiceProxyPassword;
		private readonly EventType eventType;

		private SinkParameters(Builder builder)
		{
			if (builder.sendAttemptMax < -1)
			{
				throw new ArgumentException(string.Format("Invalid value [{0}] for sendAttemptMax, the value must be -1 (unlimited) or greater", builder.sendAttemptMax));
			}
			if (builder.sendBatchMax < 1 || builder.agentlessSendBatchMax < 1)
			{
				throw new ArgumentException("Invalid value for the send batch maximum, the value must be greater than or equal to 1");
			}

			serverUrlHttp = builder.serverUrlHttp;
			connectionTimeoutMillis = builder.connectionTimeoutMillis;
			sendAttemptMax = builder.sendAttemptMax;
			sendAttemptPauseMillis = builder.sendAttemptPauseMillis;
			sendAttemptPauseLargeMillis = builder.sendAttemptPauseLargeMillis;
			licenseLimitPauseMillis = builder.licenseLimitPauseMillis;
			sendBatchMax = builder.sendBatchMax;
			agentlessSendBatchMax = builder.agentlessSendBatchMax;
			throughputCollectionIntervalMillis = builder.throughputCollectionIntervalMillis;
			throughputCollectionIntervalClock = builder.throughputCollectionIntervalClock;
			eventServiceUrl = builder.eventServiceUrl;
			accountName = builder.accountName;
			accessKey = builder.accessKey;
			agentTrustStore = builder.agentTrustStore;
			eventServiceProxyHost = builder.eventServiceProxyHost;
			eventServiceProxyPort = builder.eventServiceProxyPort;
			eventServiceProxyUser = builder.eventServiceProxyUser;
			eventServiceProxyPassword = builder.eventServiceProxyPassword;
			eventType = builder.eventType;
		}

		public virtual string getServerUrlHttp() => serverUrlHttp;

		public virtual int getConnectionTimeoutMillis() => connectionTimeoutMillis;

		/// <summary>
		/// -1 retries without limit.
		/// </summary>
		public virtual int getSendAttemptMax() => sendAttemptMax;

		public virtual long getSendAttemptPauseMillis() => sendAttemptPauseMillis;

		/// <summary>
		/// The pause after a full round of failed attempts.
		/// </summary>
		public virtual long getSendAttemptPauseLargeMillis() => sendAttemptPauseLargeMillis;

		/// <summary>
		/// The pause after the events service refused data for the account's license limit.
		/// </summary>
		public virtual long getLicenseLimitPauseMillis() => licenseLimitPauseMillis;

		public virtual int getSendBatchMax() => sendBatchMax;

		public virtual int getAgentlessSendBatchMax() => agentlessSendBatchMax;

		public virtual long getThroughputCollectionIntervalMillis() => throughputCollectionIntervalMillis;

		/// <summary>
		/// The millisecond clock the sinks measure their throughput interval with.
		/// </summary>
		public virtual Func<long> getThroughputCollectionIntervalClock() => throughputCollectionIntervalClock;

		public virtual string getEventServiceUrl() => eventServiceUrl;

		public virtual string getAccountName() => accountName;

		public virtual string getAccessKey() => accessKey;

		public virtual string getAgentTrustStore() => agentTrustStore;

		public virtual string getEventServiceProxyHost() => eventServiceProxyHost;

		public virtual int getEventServiceProxyPort() => eventServiceProxyPort;

		public virtual string getEventServiceProxyUser() => eventServiceProxyUser;

		public virtual string getEventServiceProxyPassword() => eventServiceProxyPassword;

		public virtual EventType getEventType() => eventType;

		/// <summary>
		/// The account name and access key go with every request once both are known.
		/// </summary>
		public virtual bool isAuthenticationRequired()
		{
			return !string.IsNullOrEmpty(accountName) && !string.IsNullOrEmpty(accessKey);
		}

		/// <summary>
		/// Lists the settings without the access key and proxy password.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder("SinkParameters{");
			sb.Append("serverUrlHttp='").Append(serverUrlHttp).Append("' [").Append(PROP_AGENT_URL_HTTP).Append(']');
			sb.Append(", eventServiceUrl='").Append(eventServiceUrl).Append('\'');
			sb.Append(", eventType=").Append(eventType);
			sb.Append(", accountName='").Append(accountName).Append('\'');
			sb.Append(", eventServiceProxy='").Append(eventServiceProxyHost).Append(':').Append(eventServiceProxyPort).Append('\'');
			sb.Append(", connectionTimeoutMillis=").Append(connectionTimeoutMillis);
			sb.Append(", sendAttemptMax=").Append(sendAttemptMax);
			sb.Append(", sendAttemptPauseMillis=").Append(sendAttemptPauseMillis);
			sb.Append(", sendAttemptPauseLargeMillis=").Append(sendAttemptPauseLargeMillis);
			sb.Append(", licenseLimitPauseMillis=").Append(licenseLimitPauseMillis);
			sb.Append(", sendBatchMax=").Append(sendBatchMax);
			sb.Append(", agentlessSendBatchMax=").Append(agentlessSendBatchMax);
			return sb.Append('}').ToString();
		}

		public class Builder
		{
			internal string serverUrlHttp;
			internal int connectionTimeoutMillis = DEFAULT_CONNECTION_TIMEOUT_MILLIS;
			internal int sendAttemptMax = DEFAULT_SEND_ATTEMPT_MAX;
			internal long sendAttemptPauseMillis = DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS;
			internal long sendAttemptPauseLargeMillis = DEFAULT_SEND_ATTEMPT_PAUSE_LARGE_MILLIS;
			internal long licenseLimitPauseMillis = DEFAULT_LICENSE_LIMIT_PAUSE_MILLIS;
			internal int sendBatchMax = DEFAULT_SEND_BATCH_MAX;
			internal int agentlessSendBatchMax = DEFAULT_AGENTLESS_SEND_BATCH_MAX;
			internal long throughputCollectionIntervalMillis = DEFAULT_THROUGHPUT_COLLECTION_INTERVAL_MILLIS;
			internal Func<long> throughputCollectionIntervalClock = ClockUtils.getCurrentTime;
			internal string eventServiceUrl;
			internal string accountName;
			internal string accessKey;
			internal string agentTrustStore;
			internal string eventServiceProxyHost;
			internal int eventServiceProxyPort = -1;
			internal string eventServiceProxyUser;
			internal string eventServiceProxyPassword;
			internal EventType eventType = EventType.BIZ_TXN_EVENT;

			/// <summary>
			/// Starts from the defaults; the analytics agent URL comes from its system property when
			/// one is set.
			/// </summary>
			public static Builder start()
			{
				var url = SystemUtils.getProperty(PROP_AGENT_URL_HTTP);
				return new Builder { serverUrlHttp = string.IsNullOrEmpty(url) ? DEFAULT_AGENT_URL_HTTP : url };
			}

			public virtual Builder setServerUrlHttp(string value) { serverUrlHttp = value; return this; }

			public virtual Builder setConnectionTimeoutMillis(int value) { connectionTimeoutMillis = value; return this; }

			public virtual Builder setSendAttemptMax(int value) { sendAttemptMax = value; return this; }

			public virtual Builder setSendAttemptPauseMillis(long value) { sendAttemptPauseMillis = value; return this; }

			public virtual Builder setSendBatchMax(int value) { sendBatchMax = value; return this; }

			public virtual Builder setThroughputCollectionIntervalClock(Func<long> clock) { throughputCollectionIntervalClock = clock; return this; }

			public virtual Builder setEventServiceUrl(string value) { eventServiceUrl = value; return this; }

			public virtual Builder setAccountName(string value) { accountName = value; return this; }

			public virtual Builder setAccessKey(string value) { accessKey = value; return this; }

			public virtual Builder setAgentTrustStore(string value) { agentTrustStore = value; return this; }

			public virtual Builder setEventServiceProxyHost(string value) { eventServiceProxyHost = value; return this; }

			public virtual Builder setEventServiceProxyPort(int value) { eventServiceProxyPort = value; return this; }

			public virtual Builder setEventServiceProxyUser(string value) { eventServiceProxyUser = value; return this; }

			public virtual Builder setEventServiceProxyPassword(string value) { eventServiceProxyPassword = value; return this; }

			public virtual Builder setEventType(EventType value) { eventType = value; return this; }

			public virtual SinkParameters end()
			{
				return new SinkParameters(this);
			}
		}
	}
}
