/*
 * Holds the settings for sending batches to an HTTP endpoint: the URL, the connection timeout, the
 * number of send attempts, the pause between attempts and the batch size. The static constructor
 * computes the property keys and the default URL once. Builder.start seeds each field by looking
 * up its key through dd.i, with the matching default constant as the second argument. Setters then
 * override single values and return the builder for chaining, and end copies the current values
 * into a read-only instance.
 */
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.service.analytics.writer
{
	public class SinkParameters
	{
		/// <summary>
		/// Defaults passed as fallbacks in the Builder's read methods, which first turn them into
		/// decimal strings such as "30000".
		/// </summary>
		public const int DEFAULT_CONNECTION_TIMEOUT_MILLIS = 30000;

		public const int DEFAULT_SEND_BATCH_MAX = 16;

		public const int DEFAULT_SEND_ATTEMPT_MAX = 1200;

		/// <summary>
		/// Together with the default attempt count, 1200 × 15000 ms comes to 18,000,000 ms, or five
		/// hours, if every attempt is followed by a full pause.
		/// </summary>
		public const int DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS = 15000;

		public static readonly string PROP_AGENT_URL_HTTP;

		public static readonly string PROP_CONNECTION_TIMEOUT_MILLIS;

		public static readonly string PROP_SEND_ATTEMPT_MAX;

		public static readonly string PROP_SEND_ATTEMPT_PAUSE_MILLIS;

		public static readonly string PROP_SEND_BATCH_ITEMS_MAX;

		internal static readonly string DEFAULT_AGENT_URL_PATH;

		public static readonly string DEFAULT_AGENT_URL_HTTP;



		internal readonly string serverUrlHttp;

		internal readonly int connectionTimeoutMillis;

		internal readonly int sendAttemptMax;

		internal readonly long sendAttemptPauseMillis;

		internal readonly int sendBatchMax;

		/// <summary>
		/// DEFAULT_AGENT_URL_PATH must be assigned before DEFAULT_AGENT_URL_HTTP, which appends it.
		/// If the two lines were swapped, the still-null path would be joined as an empty string,
		/// leaving the URL without its path.
		/// </summary>
		static SinkParameters()
		{
			PROP_AGENT_URL_HTTP = CustomActivityNamingRule.u(9L, 4, 1655681030, 8L);
			PROP_CONNECTION_TIMEOUT_MILLIS = CustomActivityNamingRule.u(13L, 2, 1655681122, 0L);
			PROP_SEND_ATTEMPT_MAX = CustomActivityNamingRule.u(11L, 0, 1655681113, 2L);
			PROP_SEND_ATTEMPT_PAUSE_MILLIS = CustomActivityNamingRule.u(14L, 7, 1655681165, 11L);
			PROP_SEND_BATCH_ITEMS_MAX = CustomActivityNamingRule.u(4L, 6, 1655681247, 4L);
			DEFAULT_AGENT_URL_PATH = CustomActivityNamingRule.u(1L, 1, 1655681916, 15L);
			DEFAULT_AGENT_URL_HTTP = CustomActivityNamingRule.u(0L, 2, 1655681951, 15L) + DEFAULT_AGENT_URL_PATH;
		}

		/// <summary>
		/// Stores the values as given, with no range checks; in the shown code only Builder.end
		/// calls it.
		/// </summary>
		internal SinkParameters(string serverUrlHttp, int connectionTimeoutMillis, int sendAttemptMax, long sendAttemptPauseMillis, int sendBatchMax)
		{
			this.serverUrlHttp = serverUrlHttp;
			this.connectionTimeoutMillis = connectionTimeoutMillis;
			this.sendAttemptMax = sendAttemptMax;
			this.sendAttemptPauseMillis = sendAttemptPauseMillis;
			this.sendBatchMax = sendBatchMax;
		}

		public virtual int getConnectionTimeoutMillis()
		{
			return connectionTimeoutMillis;
		}

		public virtual string getServerUrlHttp()
		{
			return serverUrlHttp;
		}

		public virtual int getSendBatchMax()
		{
			return sendBatchMax;
		}

		public virtual int getSendAttemptMax()
		{
			return sendAttemptMax;
		}

		public virtual long getSendAttemptPauseMillis()
		{
			return sendAttemptPauseMillis;
		}

		/// <summary>
		/// Places each value next to the property key that sets it, so the printed text shows which
		/// key to change.
		/// </summary>
		public override string ToString()
		{
			return we.o(737608949, 4, 8) + serverUrlHttp + "\'" + CustomExitPointDefinition.k(12L, 4, 543356300) + PROP_AGENT_URL_HTTP + CustomExitPointDefinition.k(3L, 0, 543345232) + connectionTimeoutMillis + CustomExitPointDefinition.k(0L, 0, 543356296) + PROP_CONNECTION_TIMEOUT_MILLIS + CustomExitPointDefinition.k(8L, 2, 543345234) + sendAttemptMax + CustomExitPointDefinition.k(7L, 1, 543356297) + PROP_SEND_ATTEMPT_MAX + CustomExitPointDefinition.k(2L, 3, 543345235) + sendAttemptPauseMillis + CustomExitPointDefinition.k(3L, 5, 543356301) + PROP_SEND_ATTEMPT_PAUSE_MILLIS + CustomExitPointDefinition.k(0L, 7, 543345239) + sendBatchMax + CustomExitPointDefinition.k(1L, 7, 543356303) + PROP_SEND_BATCH_ITEMS_MAX + ty.j(null, 14, 4, 1277665477);
		}

		/// <summary>
		/// A mutable builder: every setter changes this one object in place.
		/// </summary>
		public class Builder
		{
			internal string serverUrlHttp;
			internal int connectionTimeoutMillis;
			internal int sendAttemptMax;
			internal long sendAttemptPauseMillis;
			internal int sendBatchMax;
			/// <summary>
			/// Private, so start is the only way to get a builder; each field begins from its
			/// configured or default value, so callers set only what must differ.
			/// </summary>
			private Builder()
			{
				serverUrlHttp = readServerUrlHttp();
				connectionTimeoutMillis = readConnectionTimeoutMillis();
				sendAttemptMax = readSendAttemptMax();
				sendAttemptPauseMillis = readSendAttemptPauseMillis();
				sendBatchMax = readSendBatchMax();
			}

			internal static string readServerUrlHttp()
			{
				// The looked-up URL is used unchanged; the default is the base part joined with
				// DEFAULT_AGENT_URL_PATH.
				return dd.i(SinkParameters.PROP_AGENT_URL_HTTP, SinkParameters.DEFAULT_AGENT_URL_HTTP);
			}

			internal static int readConnectionTimeoutMillis()
			{
				// Convert.ToInt32 throws FormatException for non-numeric text and
				// OverflowException for values outside the int range, and this escapes from the
				// Builder constructor and so from start.
				return System.Convert.ToInt32(dd.i(SinkParameters.PROP_CONNECTION_TIMEOUT_MILLIS, string.Empty + SinkParameters.DEFAULT_CONNECTION_TIMEOUT_MILLIS));
			}

			internal static int readSendAttemptMax()
			{
				return System.Convert.ToInt32(dd.i(SinkParameters.PROP_SEND_ATTEMPT_MAX, string.Empty + SinkParameters.DEFAULT_SEND_ATTEMPT_MAX));
			}

			internal static long readSendAttemptPauseMillis()
			{
				// Parsed as a long to match the field, so pauses beyond the int range are
				// accepted.
				return System.Convert.ToInt64(dd.i(SinkParameters.PROP_SEND_ATTEMPT_PAUSE_MILLIS, string.Empty + SinkParameters.DEFAULT_SEND_ATTEMPT_PAUSE_MILLIS));
			}

			internal static int readSendBatchMax()
			{
				// Zero or negative values pass through unchanged; nothing here clamps them.
				return System.Convert.ToInt32(dd.i(SinkParameters.PROP_SEND_BATCH_ITEMS_MAX, string.Empty + SinkParameters.DEFAULT_SEND_BATCH_MAX));
			}

			public static SinkParameters.Builder start()
			{
				return new SinkParameters.Builder();
			}

			/// <returns>the serverUrlHttp</returns>
			public virtual string getServerUrlHttp()
			{
				return serverUrlHttp;
			}

			/// <param name="serverUrlHttp">the serverUrlHttp to set</param>
			public virtual SinkParameters.Builder setServerUrlHttp(string serverUrlHttp)
			{
				this.serverUrlHttp = serverUrlHttp;
				return this;
			}

			/// <returns>the connectionTimeoutMillis</returns>
			public virtual int getConnectionTimeoutMillis()
			{
				return connectionTimeoutMillis;
			}

			/// <param name="connectionTimeoutMillis">the connectionTimeoutMillis to set</param>
			public virtual SinkParameters.Builder setConnectionTimeoutMillis(int connectionTimeoutMillis)
			{
				this.connectionTimeoutMillis = connectionTimeoutMillis;
				return this;
			}

			/// <returns>the sendBatchMax</returns>
			public virtual int getSendBatchMax()
			{
				return sendBatchMax;
			}

			/// <param name="sendBatchMax">the sendBatchMax to set</param>
			public virtual SinkParameters.Builder setSendBatchMax(int sendBatchMax)
			{
				this.sendBatchMax = sendBatchMax;
				return this;
			}

			/// <returns>the sendAttemptMax</returns>
			public virtual int getSendAttemptMax()
			{
				return sendAttemptMax;
			}

			/// <param name="sendAttemptMax">the sendAttemptMax to set</param>
			public virtual SinkParameters.Builder setSendAttemptMax(int sendAttemptMax)
			{
				this.sendAttemptMax = sendAttemptMax;
				return this;
			}

			/// <returns>the sendAttemptPauseMillis</returns>
			public virtual long getSendAttemptPauseMillis()
			{
				return sendAttemptPauseMillis;
			}

			/// <param name="sendAttemptPauseMillis">the sendAttemptPauseMillis to set</param>
			public virtual SinkParameters.Builder setSendAttemptPauseMillis(long sendAttemptPauseMillis)
			{
				this.sendAttemptPauseMillis = sendAttemptPauseMillis;
				return this;
			}

			/// <summary>
			/// Copies the current fields into a new instance, so later setter calls leave instances
			/// already returned unchanged.
			/// </summary>
			public virtual SinkParameters end()
			{
				return new SinkParameters(serverUrlHttp, connectionTimeoutMillis, sendAttemptMax, sendAttemptPauseMillis, sendBatchMax);
			}
		}
	}
}
