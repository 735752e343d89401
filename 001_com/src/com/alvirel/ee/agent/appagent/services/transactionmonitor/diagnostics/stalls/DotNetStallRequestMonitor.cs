using AlviRel.Agent.Interceptors.AsyncUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls
{

    /// <summary>
    /// Stalled request monitor that supports .NET
    /// - abandons stalled requests after a configurable threshold 
    /// </summary>
    public class DotNetStallRequestMonitor : StallRequestMonitor
    {
        /// <summary>
        /// Name of the setting whose value is passed to SetStalledBtTimeoutInSecsFromProperty.
        /// </summary>
        public const string StalledBtTimeoutInSecsProp = "stalled-bt-timeout-in-seconds";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.DotNetStallRequestMonitor");

        /// <summary>
        /// Threshold value in seconds for abandoning a stalled request.
        /// To be consistent, value needs to be accessed from both a view in milliseconds and a view in seconds.
        /// The two views are kept in sync by the single mutator <see cref="SetStalledBtTimeoutInSecsFromProperty(string)"/>.
        /// </summary>
        private static readonly object _stalledBtTimeoutSpanLock = new object();
        /// <summary>
        /// Zero means abandonment is off, and it stays off until a non-negative whole number of
        /// seconds is set. Reads and writes go through the lock so a reader never sees a partly
        /// written value.
        /// </summary>
        private static TimeSpan _stalledBtTimeoutSpan = TimeSpan.Zero;

        /// <summary>
        /// For explicitness and convenience, logging is on the setter rather than the getter.
        /// If no value is set, returned value will be <see cref="TimeSpan.Zero"/> and stalled BT abandonment will be disabled.
        /// </summary>
        /// <param name="propertyValue">proposed integer number of seconds to abandon a stalled BT</param>
        public static void SetStalledBtTimeoutInSecsFromProperty(string propertyValue)
        {
            TimeSpan proposedTimeoutSpan;
            // Input that is empty, not a number or outside the int range leaves the current
            // timeout unchanged.
            if (!int.TryParse(propertyValue, out int newTimeout))
            {
                // string empty or not a number; not logged
                return;
            }
            else if (newTimeout < 0)
            {
                // A negative value is logged and ignored, and the previous timeout stays in force.
                Log.Warn($"Attempt to set stalled BT timeout to invalid value {newTimeout}");
            }
            else
            {
                // Zero is accepted here and turns abandonment off; for example "30" gives a 30
                // second timeout.
                proposedTimeoutSpan = TimeSpan.FromSeconds(newTimeout);
                lock (_stalledBtTimeoutSpanLock)
                {
                    // examine value under lock as otherwise there could be a crossing between time of check and time of set
                    if (_stalledBtTimeoutSpan.CompareTo(proposedTimeoutSpan) != 0)
                    {
                        // This logs only on a real change, so reapplying the same setting produces
                        // no log line.
                        Log.Debug($"Changing stalled BT timeout in seconds from {(int)_stalledBtTimeoutSpan.TotalSeconds} to {newTimeout}");
                        _stalledBtTimeoutSpan = proposedTimeoutSpan;
                    }
                }
            }
        }
        public DotNetStallRequestMonitor(ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions, IConfigManager configManager, IBTThresholdCalculator thresholdCalculator, ITransactionSnapshotService snapshotService, IStaleCtcObserver observer)
            : base(inflightTransactions, configManager, thresholdCalculator, snapshotService, observer)
        {
        }

        protected internal override void notifyObservers(ICurrentTransactionContext staleContext)
        {
            // The context is cleaned before the base class notifies observers, so observers only
            // ever see it cleaned.
            staleContext.CleanStaleContext();
            base.notifyObservers(staleContext);
        }

        /// <summary>
        /// <inheritdoc/>
        /// Defines why an over-threshold stalled BT under the control of the TM engine is considered <b>abandoned</b>.
        /// Abandoned BTs are stalled BTs that push past the custom stalled BT timeout.
        /// </summary>
        /// <param name="agentBT"/>
        /// <param name="timeElapsed">msecs</param>
        /// <returns>
        /// <list type="bullet">
        ///     <item>ABANDONED with thresholds set when BT has been running over its configured timeout</item>
        ///     <item>Otherwise as if not overridden</item>
        /// </list>
        /// </returns>
        public override ThresholdCompareResult isStalled(AgentBusinessTransaction agentBT, int timeElapsed)
        {
            TimeSpan stalledBtTimeout;
            lock (_stalledBtTimeoutSpanLock)
            {
                // A single copy is taken under the lock, so the millisecond and second values
                // below come from the same setting.
                stalledBtTimeout = _stalledBtTimeoutSpan;
            }
            // Only a positive timeout can abandon a request; otherwise the base rules decide.
            if (stalledBtTimeout.CompareTo(TimeSpan.Zero) > 0)
            {
                // For example, a 30 second timeout gives 30000 ms, the unit of timeElapsed.
                var timeoutInMillis = (int)stalledBtTimeout.TotalMilliseconds;
                var timeoutInSeconds = (int)stalledBtTimeout.TotalSeconds;
                // The test is strictly greater, so a request whose elapsed time equals the timeout
                // is not abandoned.
                if (timeElapsed > timeoutInMillis)
                {
                    Log.Debug($"Abandoning request whose elapsed time {timeElapsed} exceeds the custom stalled BT timeout of {timeoutInSeconds} seconds");
                    var message = $"Request running past the custom stalled BT timeout of {timeoutInSeconds} seconds";
                    return new ThresholdCompareResult(ThresholdCompareResult.Result.ABANDONED, message, createCurrentMinuteThresholds(agentBT, timeoutInMillis, message));
                }
            }
            // Requests under the timeout, or any request when the timeout is zero, get the base
            // stall verdict.
            return base.isStalled(agentBT, timeElapsed);
        }
    }
}
