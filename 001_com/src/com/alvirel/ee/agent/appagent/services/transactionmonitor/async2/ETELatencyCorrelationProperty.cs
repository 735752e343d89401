/*
 * Holds the two node-configurable async2 timestamp settings, both in seconds: the retention scan
 * interval (default 60) and the maximum retention (default 5 * 60 = 300). The constructor
 * registers the instance with the config manager, and the NodeProperty attributes bind each setter
 * to its property key and default. Values are kept in atomic longs, so the scan thread reads the
 * latest setting on each pass. The delegator reads both getters on every scan and reschedules when
 * the interval differs from the one it last used.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async2
{

	/// <summary>
	/// ETE(End to End) Async correlation property class.
	/// </summary>
	[NodePropertyListener(id = "ETELatencyCorrelationProperty")]
	public class ETELatencyCorrelationProperty
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.async.ETELatencyCorrelationProperty");
        /// <summary>
        /// Property key whose value sets how often the delegator scans its timestamp map.
        /// </summary>
        public const string ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL = "transaction-monitor-async2-retention-scan-interval";
        /// <summary>
        /// Property key whose value sets how many seconds a timestamp may live before a scan purges
        /// it.
        /// </summary>
        public const string MAX_ETE_LATENCY_TIMESTAMP_RETENTION = "transaction-monitor-max-async2-retention";
        public const int DEFAULT_ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL = 60;
        public const int DEFAULT_MAX_ETE_LATENCY_TIMESTAMP_RETENTION = 5 * 60;

        /// <summary>
        /// Starts at the default and keeps it until the config manager calls the setter.
        /// </summary>
        private readonly IAgentAtomicLong eteLatencyTimestampScanRetentionIntervalInSec = new AgentAtomicLongImpl(DEFAULT_ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL);
        private readonly IAgentAtomicLong maxETELatencyTimestampRetentionInSeconds = new AgentAtomicLongImpl(DEFAULT_MAX_ETE_LATENCY_TIMESTAMP_RETENTION);

        public ETELatencyCorrelationProperty(IConfigManager configManager)
        {
            // Registering in the constructor means property updates can reach the setters as soon
            // as the object exists.
            configManager.registerConfigPropertyChangeListener(this);
        }

        /// <summary>
        /// Setter for End to End Latency retention scan interval
        /// </summary>
        /// <param name="eteLatencyTimestampScanRetentionIntervalInSec"> Time in seconds to scan for retention</param>
        [NodeProperty(key = ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL, defaultValue = DEFAULT_ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL, description = "Async2 end to end latency retention scan interval")]
        public virtual void setEteLatencyTimestampScanRetentionIntervalInSeconds(int eteLatencyTimestampScanRetentionIntervalInSec)
        {
            // The new value applies from the next scan: that scan sees the change and reschedules
            // with this period.
            this.eteLatencyTimestampScanRetentionIntervalInSec.set(eteLatencyTimestampScanRetentionIntervalInSec);
            logger.Info($"Set eteLatencyTimestampScanRetentionIntervalInSeconds to {eteLatencyTimestampScanRetentionIntervalInSec}");
        }

        public virtual long getEteLatencyTimestampScanRetentionIntervalInSeconds()
        {
            return eteLatencyTimestampScanRetentionIntervalInSec.get();
        }

        /// <summary>
        /// Setter for Maximum End to End latency retention interval
        /// </summary>
        /// <param name="maxETELatencyTimestampRetentionInSeconds"> Time in seconds for ETE retention</param>
        [NodeProperty(key = MAX_ETE_LATENCY_TIMESTAMP_RETENTION, defaultValue = DEFAULT_MAX_ETE_LATENCY_TIMESTAMP_RETENTION, description = "Maximum Async2 end to end latency retention interval")]
        public virtual void setMaxETELatencyTimestampRetentionInSeconds(int maxETELatencyTimestampRetentionInSeconds)
        {
            // The next scan converts this value to milliseconds and compares it with each
            // timestamp's elapsed time.
            this.maxETELatencyTimestampRetentionInSeconds.set(maxETELatencyTimestampRetentionInSeconds);
            logger.Info($"Set maxETELatencyTimestampRetentionInSeconds to {maxETELatencyTimestampRetentionInSeconds}");
        }

        public virtual long getMaxEteLatencyTimestampRetentionInSeconds()
        {
            return maxETELatencyTimestampRetentionInSeconds.get();
        }
    }
}
