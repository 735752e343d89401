/*
 * Each call to run walks the shared map of in-flight transactions and measures how long each
 * registered business transaction has run, excluding paused time. isStalled classifies that time
 * as stalled or abandoned, using thresholds built from the BT's moving response-time average and
 * standard deviation, or a hard time limit when that data is missing. A stall starts an inflight
 * snapshot and sends one stall RSD per in-flight request. An abandon finishes the snapshot or
 * reports an RSD, then abandonContext removes the entry, reports metrics and analytics, cleans up,
 * and notifies the observer. A config-property callback adjusts the hard limit at runtime.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls
{
    /// <summary>
    /// Abstract but declares no abstract members; subclasses can override any of the six virtual
    /// methods, such as isStalled, calculateStallThreshold or notifyObservers, to change detection
    /// or notification.
    /// </summary>
    public abstract class StallRequestMonitor : IAgentRunnable
    {
        private const bool DO_ABANDON_CHECK = true;

        /// <summary>
        /// Sometimes small timers could cause false stalls, so
        /// we use an extra min time to measure a stall.
        /// </summary>
        private const int MINIMUM_STALL_EVALUATION_DURATION_MILLIS = 5000;

        /// <summary>
        /// Seconds. The field below holds milliseconds, so the default hard limit is 1800 × 1000 =
        /// 1,800,000 ms, which isStalled's message prints as 1,800,000 / 60000 = 30 min. It is also
        /// the floor for any configured value.
        /// </summary>
        private const int NO_PERF_DATA_HARD_ABANDON_LIMIT_DEFAULT = 1800;

        private static readonly ILogger logger =
            new LazyLogger("com.alvirel.tm.StallRequestMonitor");

        /// <summary>
        /// Volatile because setNewMinStallThreshold writes it from the config manager's callback
        /// while run reads it. isStalled consults it only when a BT has no usable moving-average
        /// data.
        /// </summary>
        private volatile int noPerfDataHardAbandonLimit = NO_PERF_DATA_HARD_ABANDON_LIMIT_DEFAULT*1000;
        /// <summary>
        /// Shared with the rest of the transaction monitor; this class only reads it, except that
        /// abandonContext removes the entry of an abandoned transaction.
        /// </summary>
        private readonly ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions;
        private readonly IConfigurationChannel configChannel;
        /// <summary>
        /// Caps how many inflight snapshots stalls may start, both globally and per BT id.
        /// </summary>
        private readonly RequestCounter counter;
        /// <summary>
        /// Caps, per BT id, how many RSDs are reported for abandoned transactions that have no
        /// snapshot.
        /// </summary>
        private readonly RequestCounter abandonedCounter;
        private readonly IBTThresholdCalculator thresholdCalculator;
        private readonly ITransactionSnapshotService snapshotService;

        /// <summary>
        /// May be null; notifyObservers checks for that before forwarding.
        /// </summary>
        private readonly IStaleCtcObserver observer;

        public StallRequestMonitor(ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions,
            IConfigManager configManager, IBTThresholdCalculator thresholdCalculator, ITransactionSnapshotService snapshotService,
            IStaleCtcObserver observer)
        {
            this.inflightTransactions = inflightTransactions;
            this.configChannel = configManager.getIConfigChannel();
            counter = RequestCounter.getStallRequestCounter();
            abandonedCounter = RequestCounter.getAbandonedRequestCounter();
            this.thresholdCalculator = thresholdCalculator;
            this.snapshotService = snapshotService;
            this.observer = observer;
            // Registration is the last step, so every field is already assigned if the config
            // manager calls back into this instance.
            configManager.registerConfigPropertyChangeListener(this);
        }

        /// <summary>
        /// Called via reflection by the configManager, when it detects a change in the property identified by
        /// the value of the key in the NodeProperty attribute. The parameter should be of th etype indicated by the
        /// value in the type attribute
        /// </summary>
        /// <param name="newMinStallThresholdInSeconds"></param>
        [NodeProperty(key = "min-transaction-stall-threshold-in-seconds",
            defaultValue = StallRequestMonitor.NO_PERF_DATA_HARD_ABANDON_LIMIT_DEFAULT,
            description = "Minimum threshold for stalling/abandoning transaction requests, in seconds")]
        public virtual void setNewMinStallThreshold(int newMinStallThresholdInSeconds)
        {
            // Values below the default are raised to it. For example, 600 becomes 1800 and yields
            // a 1,800,000 ms limit, while 3600 yields 3,600,000 ms.
            var minStallThresholdInSeconds = Math.Max(newMinStallThresholdInSeconds, NO_PERF_DATA_HARD_ABANDON_LIMIT_DEFAULT);
            logger.Info($"Default threshold for stalled requests is now {minStallThresholdInSeconds} seconds");
            noPerfDataHardAbandonLimit = 1000 * minStallThresholdInSeconds;
        }

        /// <summary>
        /// Each key gets at most one classification per pass. A null result leaves the context
        /// alone, ABANDONED ends monitoring through abandonContext, and STALL marks the context and
        /// may start a snapshot and RSD while it stays in the map.
        /// </summary>
        private void checkForStalls()
        {
            ADIterator<ICurrentTransactionContext> contextIterator = inflightTransactions!.keySetIterator();
            while (contextIterator.hasNext())
            {
                var context = contextIterator.next();
                var agentBT = context.getTransaction(); // handles null BTX threads
                // Contexts with no BT or an unregistered BT are skipped without any timing check.
                if (agentBT != null && agentBT.isRegistered())
                {
                    if (logger.IsTraceEnabled) { logger.Trace($"Evaluating stall threshold for BT[{agentBT.getDisplayName()}]"); }
                    var inflightInfo = inflightTransactions!.get(context);
                    // A key whose value is missing is skipped for this pass.
                    if (inflightInfo != null)
                    {
                        // Milliseconds excluding pauses. For example, start 1,000,000, now
                        // 1,020,000 and pause 3,000 give 17,000, which passes the 5000 ms minimum
                        // below.
                        var timeElapsed = (int) (ClockUtils.getCurrentTime() - inflightInfo.getStartTimeStamp() - inflightInfo.getPauseTime());

                        //only evaluate up to certain time to avoid false positives
                        if (timeElapsed >= MINIMUM_STALL_EVALUATION_DURATION_MILLIS)
                        {
                            var result = isStalled(agentBT, timeElapsed);
                            if (result == null)
                            {
                                if (logger.IsTraceEnabled) { logger.Trace($"No threshold breach for elapsed time {timeElapsed}"); }
                            }
                            else
                            {
                                context.setThresholdCompareResult(result); //save result to use in SEPM/RSD
                                // Snapshot start, total-time setting and the no-snapshot RSD all
                                // require that the context is active and its recorded thread is
                                // still alive.
                                var isOnActiveThread = context.isActiveTransaction() && inflightInfo.getThread().IsAlive;
                                if (result.getResult() == ThresholdCompareResult.Result.ABANDONED)
                                {
                                    // Seconds use integer division: 120,500 ms prints as "120
                                    // seconds".
                                    var summary = "[Stopped monitoring after " + timeElapsed / 1000 + " seconds] " + result.getMessage();

                                    // inflight thread may be null in case of APM RUM
                                    if (isOnActiveThread)
                                    {
                                        // With snapshots, stalled snapshots can stop the transaction. We want/need to do that first.
                                        context.setTotalTime(timeElapsed);
                                        logger.Info($"Abandoning active Transaction {context}, {inflightInfo}");
                                    }
                                    else
                                    {
                                        logger.Info($"Abandoning inactive Transaction {context}, {inflightInfo}");
                                    }

                                    // With a snapshot running, the snapshot service finishes it.
                                    // Without one, only an active-thread transaction gets a
                                    // standalone RSD. Either way abandonContext runs afterwards.
                                    if (context.isSnapshotEnabled())
                                    {
                                        logger.Info($"Terminating stalled snapshot for BTID [{agentBT.getId()}] after {timeElapsed}ms");
                                        snapshotService.finishSnapshotForStall(context);
                                    }
                                    else if (isOnActiveThread)
                                    {
                                        // report RSD even if snapshot was not turned on
                                        if (!abandonedCounter.isLimitReachedForId(agentBT.getId())
                                            && abandonedCounter.canStartThenIncrement(agentBT.getId()))
                                        {
                                            var snapshotCloseTime = ClockUtils.getCurrentTime();
                                            // True only if no stall RSD went out during earlier
                                            // STALL passes for this request.
                                            var stallInProgress = !inflightInfo.stallRSDSent();

                                            logger.Info($"Reporting stall RSD for GUID {context.getRequestGUID()}");
                                            snapshotService.reportStallRSD(context, inflightInfo.getRequestContext(),
                                                configChannel, inflightInfo.getThread(), summary, timeElapsed,
                                                stallInProgress, snapshotCloseTime, timeElapsed);
                                        }
                                    }
                                    // Runs for every ABANDONED result, active or not, so the entry
                                    // always leaves the in-flight map here.
                                    abandonContext(context, inflightInfo, timeElapsed, result, summary);
                                }
                                else if (result.getResult() == ThresholdCompareResult.Result.STALL)
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.Debug($"Detected stall in transaction[{agentBT.getDisplayName()}], timeelapsed:[{timeElapsed}] ms.");
                                    }

                                    // The message stays on the context, which remains in the map
                                    // and is re-evaluated on later passes.
                                    context.setStallEventMsg(result.getMessage());

                                    // currently transactions in background threads (e.g. onEvent shards) may be interpreted as
                                    // stalled if there aren't any other transaction at the same point in time
                                    if (isOnActiveThread)
                                    {
                                        // A snapshot is started only if none is running and both
                                        // the global and the per-BT stall limits allow it;
                                        // canStartThenIncrement is evaluated last, so the count
                                        // only moves when the other checks pass.
                                        if (!context.isSnapshotEnabled() && !counter.isGlobalLimitReached() &&
                                            !counter.isLimitReachedForId(agentBT.getId()) && counter.canStartThenIncrement(agentBT.getId()))
                                        {
                                            startSnapshot(context, inflightInfo.getRequestContext(), agentBT, timeElapsed, result.getMessage());
                                        }

                                        // The stallRSDSent flag limits this to one stall RSD per
                                        // in-flight request, even though STALL is re-detected on
                                        // each pass.
                                        if (!inflightInfo.stallRSDSent() && context.isSnapshotEnabled())
                                        {
                                            snapshotService.reportStallRSD(context, inflightInfo.getRequestContext(),
                                                configChannel, inflightInfo.getThread(), result.getMessage(),
                                                timeElapsed, true, context.getStartTime(), -1);
                                            inflightInfo.setStallRSDSent(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: the entry is removed first, metrics and analytics are reported, then the
        /// monitor cleans up and the observer is told last.
        /// </summary>
        private void abandonContext(ICurrentTransactionContext transactionContext, InflightTransactionInfo inflightInfo,
            int timeElapsed, ThresholdCompareResult thresholdResult, string summary)
        {
            // Removed first so later passes no longer evaluate or abandon this context.
            inflightTransactions!.remove(transactionContext);
            TransactionMonitor tm = TransactionMonitoringService.getTransactionMonitor();
            // Client Segment lacking BT wants to create new BT for segment kill.
            if (transactionContext is LocalSegmentContext)
            {
                ((LocalSegmentContext)transactionContext).killSegment(summary, timeElapsed, tm.getSegmentManager());
            }
            else if (transactionContext.isReportBTMetrics())
            {
                BTPerformanceDataHolder dataHolder = transactionContext.getTransaction().getPerformanceDataHolder();
                // PCS for Stalled Transaction
                if (dataHolder.isAggregatorsInitialized())
                {
                    dataHolder.getCallsPerMinAggregator().report(1);
                    dataHolder.getStallRequestsAggregator().report(1);
                    dataHolder.getResponseTimeAggregator().report(timeElapsed);
                }
                else
                {
                    logger.Debug($"Aggregators for {transactionContext.getTransaction().getDisplayName()} not initialized, skipping metrics reporting");
                }

                // CMR for Stalled Transaction
                ComponentMetricReporter componentMetricReporter = tm.getComponentMetricReporter();
                componentMetricReporter.addToComponentLoadOccurrence(timeElapsed, transactionContext);
                componentMetricReporter.addToComponentStallOccurance(transactionContext);
                // Application-level load and stall counts skip continuing transactions and
                // background tasks; component-level counts above include them.
                if (!transactionContext.isContinuingTransaction() && !transactionContext.isBackgroundTask())
                {
                    ApplicationMetricReporter appMetricReporter = tm.getApplicationMetricReporter();
                    appMetricReporter.addToApplicationLoadOccurrence(timeElapsed, transactionContext);
                    appMetricReporter.addToApplicationStalls(transactionContext);
                }
            }

            // Analytics is attempted before cleanup, while the thread-local BT context can still
            // be read from the inflight thread.
            reportStallTxnToAnalytics(tm, inflightInfo, transactionContext);

            tm.cleanup(transactionContext, inflightInfo);
            notifyObservers(transactionContext);
        }

        private void reportStallTxnToAnalytics(TransactionMonitor transactionMonitor, InflightTransactionInfo inflightInfo,
            ICurrentTransactionContext transactionContext)
        {
            if (transactionMonitor.getThreadLocalManager() != null)
            {
                // Reads another thread's BT context; it is used only if that thread still carries
                // this same transaction.
                IBTContext ctx = transactionMonitor.getThreadLocalManager().unsafeExtractBTContext(inflightInfo.getThread());
                // Reference comparison, so a thread that has moved on to another transaction
                // produces no analytics report.
                if (ctx != null && ctx.getCurrentTransaction() == transactionContext)
                {
                    transactionContext.setRequestExperience(RequestUserExperience.STALL);
                    transactionMonitor.reportToAnalytics(ctx, transactionContext);
                }
            }
        }

        // extending classes can override this method to perform
        protected internal virtual void notifyObservers(ICurrentTransactionContext staleContext)
        {
            if (observer != null)
            {
                observer.onStaleContext(staleContext);
            }
        }

        // made virtual so that this call can be faked or throw an exception for testing
        public virtual ThresholdCompareResult isStalled(AgentBusinessTransaction agentBT, int timeElapsed)
        {
            var dataHolder = agentBT.getPerformanceDataHolder();
            if (dataHolder.isAggregatorsInitialized())
            {
                var stallConfiguration = agentBT.getPerformanceDataHolder().getStallConfiguration();
                if (logger.IsDebugEnabled) { logger.Debug($"stall config:{agentBT} {stallConfiguration}"); }

                // A positive absolute time forces the multiplier to 300 on the shared config
                // object, so later calls for this BT also see 300.
                if (stallConfiguration != null && stallConfiguration.getAbsoluteTimeInSecs() > 0)
                {
                    if (logger.IsTraceEnabled) { logger.Trace("stall config changed to 300 std dev. Looks like we are using an older controller"); }
                    stallConfiguration.setBtSLAViolationMultiplier(300);
                }
                if (stallConfiguration != null && stallConfiguration.getBtSLAViolationMultiplier() > 0)
                {
                    // The cast assumes the response-time aggregator is an
                    // AdvancedAverageMetricAggregator.
                    var rtAggregator = (AdvancedAverageMetricAggregator)dataHolder.getResponseTimeAggregator();
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"hasDataForMins {rtAggregator.hasDataForMins()}");
                    }
                    //wait for a reasonable about of time before marking as a stall -
                    //all our moving calculations are based on data that is collected per minute
                    if (rtAggregator.hasDataForMins() > 2)
                    {
                        float stallThreshold = calculateStallThreshold(stallConfiguration, rtAggregator);
                        if (logger.IsDebugEnabled) { logger.Debug($"stall threshold:{stallThreshold} time elapsed: {timeElapsed}"); }

                        //detect the stall= mark as stalled,
                        //if it violates X times average,
                        // mark as abandoned
                        if (timeElapsed > 6f * stallThreshold)
                        {
                            if (logger.IsDebugEnabled) { logger.Debug("abandoned"); }
                            var summary = "Request running for too long it violated 6 times the stall threshold: " + stallThreshold + " std dev: " + rtAggregator.getMovingStdDev() + " avg: " + rtAggregator.getMovingAverage();
                            var currentMinuteThresholds = createCurrentMinuteThresholds(agentBT, (int)stallThreshold, summary);
                            return new ThresholdCompareResult(ThresholdCompareResult.Result.ABANDONED, summary, currentMinuteThresholds);
                        }
                        else if (timeElapsed > stallThreshold)
                        {
                            if (logger.IsDebugEnabled) { logger.Debug("stalled"); }
                            var summary = "Stall threshold violated " + stallThreshold + " std dev: " + rtAggregator.getMovingStdDev() + " avg: " + rtAggregator.getMovingAverage();
                            var currentMinuteThresholds = createCurrentMinuteThresholds(agentBT, (int)stallThreshold, summary);
                            return new ThresholdCompareResult(ThresholdCompareResult.Result.STALL, summary, currentMinuteThresholds);
                        }
                        else
                        {
                            logger.Trace($"The elapsed time {timeElapsed} does not violate stall threshold {stallThreshold}");
                        }
                        // Data was sufficient and no threshold was crossed, so the hard limit is
                        // deliberately not applied.
                        return null;
                    }
                }
            }
            // For example, with the default limit, a request at 1,800,000 ms or more is abandoned
            // and the message reports "30 min".
            if (timeElapsed >= noPerfDataHardAbandonLimit)
            {
                var msg = "Insufficient performance data to calculate stall threshold, but request has passed " + noPerfDataHardAbandonLimit/60000 + " min limit.";
                if (logger.IsDebugEnabled) { logger.Debug($"{msg} {agentBT}"); }
                return new ThresholdCompareResult(ThresholdCompareResult.Result.ABANDONED, msg,
                    createCurrentMinuteThresholds(agentBT, noPerfDataHardAbandonLimit, msg));
            }
            return null;
        }


        /// <summary>
        /// Returns average + stdDev × multiplier, unless the deviation is large. For example,
        /// average 100, stdDev 80 and multiplier 3 give 340. Since 80 &gt; 50, the multiplier is
        /// raised to 50, giving 5000, which is not smaller, so 340 is returned.
        /// </summary>
        public virtual float calculateStallThreshold(StallConfiguration stallConfiguration, AdvancedAverageMetricAggregator aggregator)
        {
            var debug = logger.IsDebugEnabled;
            var thresholdMultiplier = stallConfiguration.getBtSLAViolationMultiplier();
            float movingStdDev = aggregator.getMovingStdDev();
            float movingAverage = aggregator.getMovingAverage();
            float deviationBasedStallThreshold = movingAverage + (movingStdDev * thresholdMultiplier);

            if (debug)
            {
                logger.Debug($"moving std dev:{movingStdDev} moving avg.:{movingAverage} deviation threshold: {deviationBasedStallThreshold}");
            }
            //this measure is under question - please think twice before turning on
            if (movingStdDev > movingAverage / 2)
            {
                //don't allow a really low BT_SLA_VIOLATION_MULTIPLIER
                //we want to make sure we are not flagging lots of false
                //positives.
                //if something is a violation, it has to be 50 times the BT avg
                if (thresholdMultiplier < 50)
                {
                    thresholdMultiplier = 50;
                }
                var movingAverageBasedThreshold = movingAverage * thresholdMultiplier;
                if (debug) { logger.Debug($"movingAverageBasedThreshold:{movingAverageBasedThreshold}, deviationBasedStallThreshold:{deviationBasedStallThreshold}"); }

                // For example, average 100, stdDev 200 and multiplier 50 give a deviation
                // threshold of 10,100 and an average threshold of 5000, so 5000 is returned.
                if (movingAverageBasedThreshold < deviationBasedStallThreshold)
                {
                    return movingAverageBasedThreshold;
                }
            }

            return deviationBasedStallThreshold;
        }

        protected internal virtual BTCurrentMinuteThresholds createCurrentMinuteThresholds(AgentBusinessTransaction agentBT,
            int stallThreshold, string message)
        {
            BTCurrentMinuteThresholds metricHolder;
            // The stall message is set on a deepCopy of the calculator's cached thresholds, or on
            // a new empty holder when none is cached.
            var cachedThresholds = thresholdCalculator.getCurrentMinuteThreshold(agentBT);
            if (cachedThresholds == null)
            {
                metricHolder = new BTCurrentMinuteThresholds();
            }
            else
            {
                metricHolder = cachedThresholds.deepCopy();
            }
            metricHolder.setStallMessage(message);
            return metricHolder;
        }

        /**
         * Kick start the snapshot collection.
         */

        private void startSnapshot(ICurrentTransactionContext context, ICurrentRequestContext requestContext,
            AgentBusinessTransaction agentBT, int timeElapsed, string message)
        {
            // The message is set before the start attempt and cleared if no snapshot got enabled,
            // so it stays only on contexts that received an inflight snapshot.
            context.setSlowInflightRequestMessage(message);
            TransactionMonitoringService.getTransactionMonitor().startSnapshotIfNeeded(context, null, RootNode.ROOT_NODE);
            if (context.isSnapshotEnabled())
            {
                if (logger.IsDebugEnabled) { logger.Debug($"Inflight Snapshot initiated for {agentBT.getDisplayName()} : {message}"); }
                Snapshot snapshot = context.getSnapshot();
                // Marks the snapshot as starting late, offset by the elapsed milliseconds from the
                // request start.
                snapshot.setDelayedSnapshot(true);
                snapshot.setOffsetFromStart(timeElapsed);
            }
            else
            {
                context.setSlowInflightRequestMessage(null);
            }
        }


        public virtual void run()
        {
            // Nothing is checked while the channel is unregistered or the agent is disabled.
            if (!configChannel.isRegisteredAndAgentEnabled())
            {
                return;
            }
            // Any exception ends only the current pass and is logged as a warning, not thrown to
            // the caller.
            try
            {
                checkForStalls();
            }
            catch (Exception e)
            {
                logger.Warn(e, "Error while checking for stalls");
            }
        }
    }
}
