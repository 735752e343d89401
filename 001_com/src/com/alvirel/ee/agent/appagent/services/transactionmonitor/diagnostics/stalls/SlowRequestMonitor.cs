/*
 * Scans in-flight transactions on each run and starts a delayed snapshot for the first one found
 * running slow. run() returns early unless the agent is registered and enabled and the global
 * slow-request limit is not reached, then calls checkForSlowRequests. That method walks the shared
 * inflight map, skips transactions that cannot or need not be snapshotted, and subtracts pause
 * time from elapsed time. It asks the threshold calculator for a verdict, filters it through
 * isAViolation, and hands any hit to startSnapshot, which reserves a RequestCounter slot first.
 * When JMX agent resource reporting is on, run also keeps timing counters that are logged and
 * reset every five minutes.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls
{
    using System;
    using com.alvirel.ee.agent.appagent.services.jmxservice;
    using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.agent.appagent.services.snapshot;
    using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
    using com.alvirel.ee.util.clock;
    using AlviRel.Log;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.csspecific.threads;

    public class SlowRequestMonitor : IAgentRunnable
    {
        private static ILogger logger = new LazyLogger("com.alvirel.tm.SlowRequestMonitor");

        private ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions;
        private IConfigurationChannel configChannel;
        private RequestCounter counter;
        /// <summary>
        /// Refreshed from the counter at the start of each run and again after a snapshot is
        /// enabled.
        /// </summary>
        private bool limitReached;
        private long _lastDumpTime = ClockUtils.getCurrentTime();
        /// <summary>
        /// Width in milliseconds of the window just above the current slow threshold in which an
        /// in-flight request still counts as a violation.
        /// </summary>
        private const int MAX_OFFSET_FROM_SLOW_TRIGGER = 1000;
        private const int MIN_STATIC_THRESHOLD = 200;

        private readonly ITransactionSnapshotService snapshotService;

        public SlowRequestMonitor(ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions, IConfigurationChannel configChannel, ITransactionSnapshotService snapshotService)
        {
            this.inflightTransactions = inflightTransactions;
            this.configChannel = configChannel;
            counter = RequestCounter.getSlowRequestCounter();
            this.snapshotService = snapshotService;
        }
        /// <summary>
        /// These statistics change only while JMX agent resource reporting is enabled, and are
        /// zeroed after each five-minute log line.
        /// </summary>
        private long _timesRun = 0;
        private long _timeTaken = 0;
        private long _numOfContextsProcessed = 0;
        long _tmp_startTime = 0;
        private long _numOfSnapshotsStarted = 0;
        public virtual void run()
        {
            if (JMXServiceConfig.isJmxAgentResourceEnabled())
            {
                _tmp_startTime = ClockUtils.getCurrentTime();
                _timesRun++;
            }
            // This return, and the one on the global limit below, skip the timing block, so such
            // runs add to _timesRun but add nothing to _timeTaken.
            if (!configChannel.isRegisteredAndAgentEnabled())
            {
                return;
            }
            try
            {
                limitReached = counter.isGlobalLimitReached();
                if (limitReached)
                {
                    return;
                }
                checkForSlowRequests();
            }
            catch (Exception e)
            {
                logger.Warn(e, "Error while checking for slow requests");
            }
            if (JMXServiceConfig.isJmxAgentResourceEnabled())
            {
                _timeTaken += (ClockUtils.getCurrentTime() - _tmp_startTime);

                //every 5 minutes, dump log statement about counters
                if ((ClockUtils.getCurrentTime() - _lastDumpTime) > 300000)
                {
                    _lastDumpTime = ClockUtils.getCurrentTime();
                    logger.Info($"InFlightResourceData - times run: [{_timesRun}], wallclock time: [{_timeTaken}] ms, number of contexts processed: [{_numOfContextsProcessed}], avg time/run: [{(_timeTaken*1.0/_timesRun)}] ms, avg time/context: [{(_numOfContextsProcessed > 0 ? (_timeTaken*1.0/_numOfContextsProcessed) : 0)}] ms, #snapshots started: [{_numOfSnapshotsStarted}]");
                    _timesRun = 0;
                    _timeTaken = 0;
                    _numOfContextsProcessed = 0;
                    _numOfSnapshotsStarted = 0;
                }
            }
        }

        /**
         * Go through our in flight contexts and see if any of them
         * are slow and need snapshots started.
         */

        private void checkForSlowRequests()
        {
            if (inflightTransactions.isADCHMEmpty())
            {
                return;
            }
            bool debug = logger.IsDebugEnabled;
            long now = ClockUtils.getCurrentTime();
            // Only keys are iterated; the info is fetched separately below, and a null result for
            // it is skipped.
            ADIterator<ICurrentTransactionContext> iter = inflightTransactions.keySetIterator();
            while (iter.hasNext())
            {
                ICurrentTransactionContext context = iter.next();
                if (JMXServiceConfig.isJmxAgentResourceEnabled())
                {
                    _numOfContextsProcessed++;
                }
                if (limitReached)
                {
                    break;
                }
                AgentBusinessTransaction agentBT = context.getTransaction();
                if (agentBT == null || !agentBT.isRegistered())
                {
                    continue;
                }
                if (context.isSnapshotEnabled() || context.isTransactionEnded())
                {
                    continue;
                }
                // Continuing transactions are checked against the snapshot service's global
                // limits, while all others are checked against the per-transaction count kept in
                // RequestCounter.
                if (context.isContinuingTransaction())
                {
                    if (!TransactionMonitoringService.getTransactionMonitor().getSnapshotService().isWithinGlobalSnapshotLimits(context))
                    {
                        logger.Trace("Not within global snapshot limits");
                        continue;
                    }
                }
                else
                {
                    // If we reach the max number of snapshots for
                    // the bt., don't look at this guy
                    if (counter.isLimitReachedForId(agentBT.getId()))
                    {
                        continue;
                    }
                }
                InflightTransactionInfo info = inflightTransactions.get(context);
                if (info != null)
                {
                    // Elapsed time excludes pauses; for example, a start at 1000, now at 5000 and
                    // 500 ms paused give 3500 ms, and results of zero or less are skipped.
                    int timeElapsed = (int)(now - info.getStartTimeStamp() - info.getPauseTime());
                    if (timeElapsed > 0)
                    {
                        ThresholdCompareResult thresholdResult = TransactionMonitoringService.getTransactionMonitor().getThresholdCalculator().evaluateThreshold(agentBT, timeElapsed);
                        if (isAViolation(thresholdResult, timeElapsed, agentBT))
                        {
                            // The context is marked slow before the snapshot is attempted, so the
                            // mark stays even when no snapshot starts.
                            context.setMarkedSlowByInflightChecker(true);
                            startSnapshot(debug, context, info.getRequestContext(), agentBT, timeElapsed, thresholdResult.getMessage());
                            if (JMXServiceConfig.isJmxAgentResourceEnabled())
                            {
                                if (context.isSnapshotEnabled()) _numOfSnapshotsStarted++;
                            }
                            // At most one snapshot attempt is made per run, whether or not it
                            // succeeded; remaining contexts wait for the next run.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A SLOW or EXTREMELY_SLOW verdict counts only while elapsed time is below the
        /// current-minute slow threshold plus 1000 ms; with a threshold of 2000, 2500 ms is a
        /// violation but 3200 ms is not.
        /// </summary>
        public static bool isAViolation(ThresholdCompareResult thresholdResult, int timeElapsed, AgentBusinessTransaction agentBT)
        {
            if ((thresholdResult.getResult() == ThresholdCompareResult.Result.SLOW) || (thresholdResult.getResult() == ThresholdCompareResult.Result.EXTREMELY_SLOW))
            {
                if (timeElapsed < TransactionMonitoringService.getTransactionMonitor().getThresholdCalculator().getCurrentMinuteThreshold(agentBT).getSlowThreshold() + MAX_OFFSET_FROM_SLOW_TRIGGER)
                {
                    return true;
                }
            }
            return false;
        }

        private void startSnapshot(bool debug, ICurrentTransactionContext context, ICurrentRequestContext requestContext, AgentBusinessTransaction agentBT, int timeElapsed, string message)
        {
            logger.Debug($"Need snapshot for {context} after {timeElapsed} ms. {message}");
            // The message is cleared below only when a snapshot fails to enable; if the counter
            // refuses a slot, it stays set on the context.
            context.setSlowInflightRequestMessage(message);
            // see if we should start the snapshot
            if (counter.canStartThenIncrement(agentBT.getId()))
            {
                // The counter slot is taken before this call and is not given back if the snapshot
                // ends up disabled.
                TransactionMonitoringService.getTransactionMonitor().startSnapshotIfNeeded(context, null, RootNode.ROOT_NODE);

                if (context.isSnapshotEnabled())
                {
                    // Records whether this snapshot used up the global limit.
                    limitReached = counter.isGlobalLimitReached();
                    if (debug)
                    {
                        logger.Debug($"Inflight Snapshot initiated for {agentBT.getDisplayName()} : {message}");
                    }
                    Snapshot snapshot = context.getSnapshot();
                    // Marks the snapshot as started mid-transaction and records how many
                    // milliseconds after the transaction's start it began.
                    snapshot.setDelayedSnapshot(true);
                    snapshot.setOffsetFromStart(timeElapsed);
                }
                else
                {   //we didn't enable snapshot
                    context.setSlowInflightRequestMessage(null);
                    logger.Debug($"Failed to start snapshot for {context}");
                }
            }
        }
    }
}
