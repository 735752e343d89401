/*
 * Classifies business-transaction timings as normal, slow or extremely slow against
 * per-transaction thresholds. A scheduled pass rebuilds those thresholds every minute for each
 * registered transaction. The pass computes two sets of thresholds: response-time thresholds keyed
 * by unique segment id, and end-to-end latency thresholds keyed by transaction id. Each threshold
 * is either static or derived from a moving average, and the derived ones use a standard deviation
 * or a percentage rule. Callers later look up the stored thresholds through the evaluate methods.
 * Both the scheduled pass and runtime property updates read the shared slow delta, so a changed
 * delta only affects thresholds built by the next pass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Concurrent;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// Acts as a scheduled runnable, as the property listener registered under this id, and as the
    /// threshold service; the maps below are its only cached state and are replaced entry by entry
    /// on each pass.
    /// </summary>
    [NodePropertyListener(id = "BTThresholdCalculator")]
    public class BTThresholdCalculator : com.alvirel.ee.util.csspecific.threads.IAgentRunnable, IBTThresholdCalculator
    {
        /// <summary>
        /// Assigned once in the constructor through the overridable createLogger, so a subclass can
        /// supply its own logger.
        /// </summary>
        private readonly ILogger logger = null;
        /// <summary>
        /// Baseline delta in ms added to the moving average for standard-deviation thresholds; it
        /// is atomic because property updates and the scheduled pass can touch it on different
        /// threads.
        /// </summary>
        private readonly IAgentAtomicInteger slowDeltaFromAverage;

        /// <summary>
        /// The extremely-slow delta is this multiple of the slow delta; with the default 200 ms it
        /// is 600 ms.
        /// </summary>
        private const int VERY_SLOW_MULTIPLIER = 3;
        public const int DEFAULT_SLOW_REQUEST_DEVIATION = 200;
        public const int DEFAULT_MINIMUM_CALCULATION_THRESHOLD = 35;

        //value of this should set correctly if there are pre-defined thresholds in the system
        private readonly ADInteger minCalculationThreshold;
        /// <summary>
        /// Returned with every BELOW_THRESHOLD result that is short-circuited by the minimum
        /// calculation threshold.
        /// </summary>
        private readonly string minCalculationThresholdMessage;

        /// <summary>
        /// Response-time thresholds keyed by unique segment id, bounded at 10000 entries with a
        /// policy that warns when the bound is exceeded.
        /// </summary>
        internal readonly ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> btThresholds = new BoundedConcurrentHashMap<long?, BTCurrentMinuteThresholds>(10000, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, "TransactionMonitoringService", "BTThresholds-limit");
        /// <summary>
        /// Read by evaluateEUMThreshold with the same rules as the other maps; this class only
        /// reads it.
        /// </summary>
        private readonly ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> eumBTThresholds = new ADConcurrentHashMap<long?, BTCurrentMinuteThresholds>();
        /// <summary>
        /// End-to-end latency thresholds, keyed by bt.getId() rather than by unique segment id.
        /// </summary>
        internal readonly ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> eteLatencyThresholds = new ADConcurrentHashMap<long?, BTCurrentMinuteThresholds>();

        /// <summary>
        /// Takes its collaborators directly so a caller can inject the delta, the minimum threshold
        /// and the scheduler; a null scheduler means no periodic recalculation is started.
        /// </summary>
        public BTThresholdCalculator(IAgentAtomicInteger slowDelta, ADInteger minCalThreshold, IAgentScheduledExecutorService agentGlobalScheduler, HeapOptimisationConfiguration heapOptimisationConfiguration)
        {
            // Called from the constructor, so an override must not depend on subclass fields that
            // are not yet initialised.
            this.logger = createLogger();
            this.slowDeltaFromAverage = slowDelta;
            this.minCalculationThreshold = minCalThreshold;
            //This is the message for all BTs.
            this.minCalculationThresholdMessage = "All transactions under " + minCalculationThreshold.get() + " ms are normal.";
            if (agentGlobalScheduler != null)
            {
                // The first pass runs 30 seconds after construction and the following passes run
                // every 60 seconds, which matches the per-minute shape of the stored thresholds.
                agentGlobalScheduler.scheduleAtFixedRate(this, 30, 60, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
            }
            // Registers the response-time map with the heap optimisation configuration, giving it
            // a bound of 10000 and a silent-fail policy for that mode.
            heapOptimisationConfiguration.registerObserver(new AgentHeapOptimisedModeObserver<long?, BTCurrentMinuteThresholds>(btThresholds, 10000,
                BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "BTThresholdCalculator.btThresholds"));
        }

        /// <summary>
        /// Uses the defaults of 200 ms for the slow delta and 35 ms for the minimum calculation
        /// threshold, and takes the global scheduler from the scheduler manager.
        /// </summary>
        public BTThresholdCalculator(IAgentSchedulerManager schedulerManager, IConfigManager configManager, HeapOptimisationConfiguration heapOptimisationConfiguration) : this(new AgentAtomicIntegerImpl(BTThresholdCalculator.DEFAULT_SLOW_REQUEST_DEVIATION), new ADInteger(DEFAULT_MINIMUM_CALCULATION_THRESHOLD), schedulerManager.getAgentGlobalScheduler(), heapOptimisationConfiguration)
        {
            // Registration lets node-property changes reach methods annotated with NodeProperty,
            // such as updateSlowDelta.
            configManager.registerConfigPropertyChangeListener(this);
        }

        protected internal virtual ILogger createLogger()
        {
            return new LazyLogger("com.alvirel.tm.BTThresholdCalculator");
        }

        /// <summary>
        /// Swaps the delta atomically and logs the old and new values; thresholds that are already
        /// stored stay unchanged until the next scheduled pass recalculates them.
        /// </summary>
        [NodeProperty(key = "slow-request-deviation", defaultValue = DEFAULT_SLOW_REQUEST_DEVIATION, description = "This node property changes the slow request deviation")]
        public virtual void updateSlowDelta(int value)
        {
            int oldSlowDelta = slowDeltaFromAverage.getAndSet(value);
            logger.Info($"slow delta changed from {oldSlowDelta:D} to {value:D}");
        }

        /// <summary>
        /// Returns null until a pass has stored thresholds for this transaction's segment id.
        /// </summary>
        public virtual BTCurrentMinuteThresholds getCurrentMinuteThreshold(AgentBusinessTransaction businessTransaction)
        {
            return (btThresholds.get(businessTransaction.getUniqueSegmentId()));
        }

        /// <summary>
        /// Applies the same evaluation rules as the other evaluate methods, using the EUM map keyed
        /// by the given id.
        /// </summary>
        public virtual ThresholdCompareResult evaluateEUMThreshold(long btId, int timeTaken)
        {
            return evaluateThreshold(btId, timeTaken, eumBTThresholds);
        }

        /// <summary>
        /// Keys the response-time lookup by unique segment id, which matches how the scheduled pass
        /// stores response-time thresholds.
        /// </summary>
        public virtual ThresholdCompareResult evaluateThreshold(AgentBusinessTransaction agentBT, int timeTaken)
        {
            return evaluateThreshold(agentBT.getUniqueSegmentId(), timeTaken, btThresholds);
        }

        /// <summary>
        /// Keys the lookup by getId(), which matches how end-to-end latency thresholds are stored.
        /// </summary>
        public virtual ThresholdCompareResult evaluateETELatencyThreshold(AgentBusinessTransaction transaction, int timeTaken)
        {
            return evaluateThreshold(transaction.getId(), timeTaken, eteLatencyThresholds);
        }

        /// <summary>
        /// Checks run in a fixed order. A missing entry gives THRESHOLDS_UNAVAILABLE. A time below
        /// the minimum (35 ms by default) is normal even if the thresholds are zero. A zero
        /// threshold on either side gives THRESHOLDS_UNAVAILABLE. After that come the very-slow
        /// check, then the slow check. Both comparisons are strict. With slow 300 and very slow
        /// 700, a time of 700 is SLOW, 701 is EXTREMELY_SLOW, and 300 is BELOW_THRESHOLD.
        /// </summary>
        protected internal virtual ThresholdCompareResult evaluateThreshold(long btId, int timeTaken, ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> thresholdMap)
        {
            BTCurrentMinuteThresholds currentMinuteThresholds = thresholdMap.get(btId);
            if (currentMinuteThresholds == null)
            {
                return ThresholdCompareResult.THRESHOLDS_UNAVAILABLE;
            }
            else if (timeTaken < minCalculationThreshold.get())
            {
                return new ThresholdCompareResult(ThresholdCompareResult.Result.BELOW_THRESHOLD, minCalculationThresholdMessage, currentMinuteThresholds);
            }
            else if (currentMinuteThresholds.getVerySlowThreshold() == 0 || currentMinuteThresholds.getSlowThreshold() == 0)
            {
                return ThresholdCompareResult.THRESHOLDS_UNAVAILABLE;
            }
            else if (currentMinuteThresholds.getVerySlowThreshold() < timeTaken)
            {
                return new ThresholdCompareResult(ThresholdCompareResult.Result.EXTREMELY_SLOW, currentMinuteThresholds.getVerySlowMessage(), currentMinuteThresholds);
            }
            else if (currentMinuteThresholds.getSlowThreshold() < timeTaken)
            {
                return new ThresholdCompareResult(ThresholdCompareResult.Result.SLOW, currentMinuteThresholds.getSlowMessage(), currentMinuteThresholds);
            }
            // Uses an empty message, unlike the minimum-threshold case above, and still carries
            // the thresholds for the caller.
            return new ThresholdCompareResult(ThresholdCompareResult.Result.BELOW_THRESHOLD, "", currentMinuteThresholds);
        }

        /// <summary>
        /// Returns the live map that the scheduled pass writes into, so callers see updates as they
        /// happen.
        /// </summary>
        public virtual ADConcurrentHashMap<long?, BTCurrentMinuteThresholds> getCalculatedThresholds()
        {
            return btThresholds;
        }

        /// <summary>
        /// Exceptions from a whole pass are logged here rather than passed to the scheduler; errors
        /// for a single transaction are already handled inside safeCalculateThresholds_Internal.
        /// </summary>
        public virtual void run()
        {
            try
            {
                _calculateThresholds();
            }
            catch (Exception e)
            {
                this.logger.Error(e, "Error calculating thresholds");
            }
        }

        private void _calculateThresholds()
        {
            // Reads the registry on every pass, so transactions registered since the previous run
            // are included.
            var allBTsFromRegistry = TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry().getAllBusinessTransactions();
            foreach (AgentBusinessTransaction bt in allBTsFromRegistry)
            {
                //Find thresholds for Response Times.
                AMovingAverageObtainer movingAverageObtainer = new ResponseTimeMovingAverageObtainer(bt.getPerformanceDataHolder());
                // A null result means nothing is stored for this transaction on this pass, and the
                // entry from any earlier pass is kept.
                BTCurrentMinuteThresholds currentMinuteThresholds = safeCalculateThresholds_Internal(bt, movingAverageObtainer);
                if (currentMinuteThresholds != null)
                {
                    // store the callerChain here since it may change for a particular transactionId in the bt registry.. will be used in node level cpu capture setting
                    currentMinuteThresholds.setTransactionId(bt.getId(), bt.getCallerChain());
                    // Replaces the previous minute's entry for this segment id.
                    btThresholds.put(bt.getUniqueSegmentId(), currentMinuteThresholds);
                    // Runs only when response-time thresholds were produced, and reuses the same
                    // obtainer to decide whether the moving average is available.
                    setupBTCPUCaptureFlag(bt, movingAverageObtainer);
                }

                //Find thresholds for ETE Latency Times.
                movingAverageObtainer = new ETELatencyTimeMovingAverageObtainer(bt.getPerformanceDataHolder());
                // Uses the same calculation with the latency obtainer, so static and derived rules
                // apply identically to latency.
                currentMinuteThresholds = safeCalculateThresholds_Internal(bt, movingAverageObtainer);
                if (currentMinuteThresholds != null)
                {
                    eteLatencyThresholds.put(bt.getId(), currentMinuteThresholds);
                }
            }

            // Dumps both maps only when debug logging is on, so the cost of building the strings
            // is avoided otherwise.
            if (logger.IsDebugEnabled)
            {
                foreach ( long? uniqueSegmentId in btThresholds.getAllKeys())
                {
                    BTCurrentMinuteThresholds thresholds = btThresholds.get(uniqueSegmentId);
                    logger.Debug($"Response time thresholds: Transaction:{uniqueSegmentId}/{thresholds.getTransactionId()} caller chain [{stringValueOf(thresholds.getCallerChain())}] [{thresholds}] moving avg: {thresholds.getMovingAverage()}");
                }
                foreach ( long? id in eteLatencyThresholds.getAllKeys())
                {
                    BTCurrentMinuteThresholds thresholds = eteLatencyThresholds.get(id);
                    logger.Debug($"End-to-end latency thresholds: Transaction:{id} [{thresholds}] moving avg: {thresholds.getMovingAverage()}");
                }
            }
        }

        /// <summary>
        /// Formats each link as from.exitType.to and joins the links with "; ". Two links 1 to 2
        /// over X and 2 to 3 over Y give "1.X.2; 2.Y.3". A null or empty chain prints
        /// "originating".
        /// </summary>
        private string stringValueOf(IList<ComponentLink> callerChain)
        {
            if (callerChain == null || callerChain.Count == 0)
            {
                return "originating";
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < callerChain.Count; i++)
            {
                ComponentLink link = callerChain[i];
                sb.Append(link.getFromComponentID()).Append(".").Append(link.getExitPointType()).Append(".").Append(link.getToComponentID());
                if (i != callerChain.Count - 1)
                {
                    sb.Append("; ");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Chooses the moving average, truncated to an int, when it is available, and otherwise the
        /// last minute's average. It compares that value with the monitor's minimum ART and changes
        /// the flag only when its current value disagrees. An ART equal to the minimum enables
        /// capture.
        /// </summary>
        private void setupBTCPUCaptureFlag(AgentBusinessTransaction bt, AMovingAverageObtainer movingAverageObtainer)
        {
            int ART;
            if (movingAverageObtainer.isMovingAverageAvailable())
            {
                ART = (int)bt.getPerformanceDataHolder().getMovingAverageForResponseTime();
            }
            else
            {
                ART = bt.getPerformanceDataHolder().getAverageResponseTimeForLastMinute();
            }
            if (ART < TransactionMonitoringService.getTransactionMonitor().getMinARTToCaptureBTCPU())
            {
                if (bt.isCPUTimeCaptureEnabled())
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"{bt} ART [{ART}] is < CPU Time Capture threshold [{TransactionMonitoringService.getTransactionMonitor().getMinARTToCaptureBTCPU()}]. Disabling CPU Time Capture for the BT.");
                    }
                    bt.setCPUTimeCaptureEnabled(false);
                }
            }
            else if (!bt.isCPUTimeCaptureEnabled())
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"{bt} ART [{ART}] is >= CPU Time Capture threshold [{TransactionMonitoringService.getTransactionMonitor().getMinARTToCaptureBTCPU()}]. Enabling CPU Time Capture for the BT.");
                }
                bt.setCPUTimeCaptureEnabled(true);
            }
        }

        /// <summary>
        /// Recalculates only response-time thresholds for one transaction. Unlike the scheduled
        /// pass, it sets no transaction id or caller chain and leaves the CPU capture flag alone.
        /// </summary>
        public virtual void calculateThresholds(AgentBusinessTransaction bt)
        {
            AMovingAverageObtainer movingAverageObtainer = new ResponseTimeMovingAverageObtainer(bt.getPerformanceDataHolder());
            calculateThresholds(bt, movingAverageObtainer);
        }

        /// <summary>
        /// Stores the result under the unique segment id only when a result was produced.
        /// </summary>
        private void calculateThresholds(AgentBusinessTransaction bt, AMovingAverageObtainer movingAverageObtainer)
        {
            BTCurrentMinuteThresholds currentMinuteThresholds = safeCalculateThresholds_Internal(bt, movingAverageObtainer);
            if (currentMinuteThresholds != null)
            {
                btThresholds.put(bt.getUniqueSegmentId(), currentMinuteThresholds);
            }
        }

        /// <summary>
        /// Computes response-time thresholds without storing them, for callers that need the values
        /// directly.
        /// </summary>
        public virtual BTCurrentMinuteThresholds safeCalculateThresholds_Internal(AgentBusinessTransaction bt)
        {
            return safeCalculateThresholds_Internal(bt, new ResponseTimeMovingAverageObtainer(bt.getPerformanceDataHolder()));
        }

        /// <summary>
        /// A failure for one transaction is logged as a warning and turned into null, so the
        /// scheduled loop continues with the next transaction.
        /// </summary>
        private BTCurrentMinuteThresholds safeCalculateThresholds_Internal(AgentBusinessTransaction bt, AMovingAverageObtainer movingAverageObtainer)
        {
            BTCurrentMinuteThresholds currentMinuteThresholds = null;
            try
            {
                currentMinuteThresholds = calculateThresholds_Internal(bt, movingAverageObtainer);
            }
            catch (Exception t)
            {
                logger.Warn(t, $"Failed to calculate thresholds for BT + {bt.getId()}");
            }
            return currentMinuteThresholds;
        }

        /// <summary>
        /// Returns null when the transaction is not ready or when the obtainer's aggregator is
        /// missing. When both sides are static, the moving-average paths are skipped completely.
        /// Static values are applied after any derived ones and can create the result object
        /// themselves. One side can therefore be derived and the other static, and a null from a
        /// derived path does not prevent the static side from being stored.
        /// </summary>
        private BTCurrentMinuteThresholds calculateThresholds_Internal(AgentBusinessTransaction bt, AMovingAverageObtainer movingAverageObtainer)
        {
            BTCurrentMinuteThresholds currentMinuteThresholds = null;
            if (!canCalculateThresholds(bt) || !movingAverageObtainer.isMovingAverageAggregatorAvailable())
                return null;

            RequestThreshold slowThreshold = getSlowThreshold(bt);
            RequestThreshold verySlowThreshold = getVerySlowThreshold(bt);

            // if MA is available, calculate the thresholds.
            if (verySlowThreshold.getEvaluationType() != ThresholdEvaluationType.STATIC || slowThreshold.getEvaluationType() != ThresholdEvaluationType.STATIC)
            {
                if (movingAverageObtainer.isMovingAverageAvailable())
                {
                    // A moving average is available here, so the standard-deviation rule can use
                    // the moving standard deviation.
                    currentMinuteThresholds = calculateIfMovingAvgForResponseTimeAvailable(slowThreshold, verySlowThreshold, movingAverageObtainer);
                }
                else
                {
                    // No full moving average exists yet, so this path falls back to delta-only or
                    // percentage rules and may return null when there is no data at all.
                    currentMinuteThresholds = calculateIfMovingAvgForResponseTimeNotAvailable(slowThreshold, verySlowThreshold, movingAverageObtainer);
                }
            }
            // Note: the threshold calculation methods need the moving average to calculate based on the evaluation type.
            // So set this at the end.
            if (slowThreshold.getEvaluationType() == ThresholdEvaluationType.STATIC)
            {
                if ( currentMinuteThresholds == null ){
                    currentMinuteThresholds = new BTCurrentMinuteThresholds();
                }
                // Static values come straight from configuration and do not depend on the moving
                // average.
                currentMinuteThresholds.setSlowThreshold(slowThreshold.getStaticThresholdInMillis());
                currentMinuteThresholds.setSlowMessage(getSummaryMessageForEvaluationType(slowThreshold));
                currentMinuteThresholds.setSlowThresholdForDisplay(getDetailMessageForStaticThreshold(slowThreshold.getStaticThresholdInMillis()));
            }
            if (verySlowThreshold.getEvaluationType() == ThresholdEvaluationType.STATIC)
            {
                if (currentMinuteThresholds == null)
                {
                    currentMinuteThresholds = new BTCurrentMinuteThresholds();
                }
                currentMinuteThresholds.setVerySlowThreshold(verySlowThreshold.getStaticThresholdInMillis());
                currentMinuteThresholds.setVerySlowMessage(getSummaryMessageForEvaluationType(verySlowThreshold));
                currentMinuteThresholds.setVerySlowThresholdForDisplay(getDetailMessageForStaticThreshold(verySlowThreshold.getStaticThresholdInMillis()));
            }

            // The result is null only when no derived path produced an object and neither side is
            // static.
            if (currentMinuteThresholds != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Thresholds for {bt.getDisplayName()}, {currentMinuteThresholds}");
                }
                return currentMinuteThresholds;
            }

            return null;
        }

        /// <summary>
        /// Overridable so that tests or subclasses can supply the extremely-slow configuration.
        /// </summary>
        protected internal virtual RequestThreshold getVerySlowThreshold(AgentBusinessTransaction bt)
        {
            return bt.getPerformanceDataHolder().getRequestThreshold().getStartingNodeExtremelySlowThreshold();
        }

        /// <summary>
        /// Overridable source of the slow configuration, kept symmetric with getVerySlowThreshold.
        /// </summary>
        protected internal virtual RequestThreshold getSlowThreshold(AgentBusinessTransaction bt)
        {
            return bt.getPerformanceDataHolder().getRequestThreshold().getStartingNodeSlowThreshold();
        }

        /// <summary>
        /// The checks must run in this order because each one after the first dereferences what the
        /// previous one verified. Only a null transaction or a null data holder is logged as an
        /// error, and the other cases return false quietly.
        /// </summary>
        protected internal virtual bool canCalculateThresholds(AgentBusinessTransaction bt)
        {
            if (bt == null)
            {
                logger.Error("bt is null!");
                return false;
            }

            if (bt.getPerformanceDataHolder() == null)
            {
                logger.Error($"performance dataholder for bt [{bt}] is null");
                return false;
            }

            // this can happen if there are multiple BiDi tiers or when a BT is reused. So just return, don't fire an error. Soon, the aggregators will be initialized.
            if (!bt.getPerformanceDataHolder().isAggregatorsInitialized())
            {
                return false;
            }

            // A missing request threshold is logged only at debug level, because thresholds cannot
            // be chosen without it.
            if (bt.getPerformanceDataHolder().getRequestThreshold() == null)
            {
                if (logger.IsDebugEnabled){
                    logger.Debug($"No data for :{bt.getDisplayName()}");
                }
                return false;
            }
            return true;
        }
        // The rule here is that the configured Standard Deviation or the Slow Delta Threshold whichever is greater is used.
        private BTCurrentMinuteThresholds calculateIfMovingAvgForResponseTimeNotAvailable(RequestThreshold slowThreshold, RequestThreshold verySlowThreshold, AMovingAverageObtainer movingAverageObtainer)
        {
            // If the moving average truncates to 0, the last minute's average replaces it, and if
            // that is also 0 no thresholds are produced. With an average of 100 ms and the default
            // delta of 200, the slow threshold is 300 ms and the very slow threshold is 100 + 600
            // = 700 ms.
            BTCurrentMinuteThresholds currentMinuteThresholds = new BTCurrentMinuteThresholds();
            float movingAverage = movingAverageObtainer.getMovingAverage();
            if ((int)movingAverage == 0)
            {
                int currentArt = movingAverageObtainer.getAverageForLastMinute();
                if (currentArt == 0)
                {
                    return null;
                }
                movingAverage = currentArt;
            }
            currentMinuteThresholds.setMovingAverage(movingAverage);
            // Used only for the display text, where it reports how many minutes the average
            // covers.
            int duration = movingAverageObtainer.getMinutesDataAvailableSoFar();
            if (slowThreshold.getEvaluationType() == ThresholdEvaluationType.STANDARD_DEVIATION)
            {
                // Only the slow delta is added on this path, because no moving standard deviation
                // is used here.
                int slowThresholdInMillis = (int)Math.Round(movingAverage + slowDeltaFromAverage.get());

                currentMinuteThresholds.setSlowThreshold(slowThresholdInMillis);
                currentMinuteThresholds.setSlowMessage(getSummaryMessageForEvaluationType(slowThreshold));
                currentMinuteThresholds.setSlowThresholdForDisplay(getDetailMessageForMovingAverageThreshold(slowThresholdInMillis, slowDeltaFromAverage.get(), duration, movingAverage));
            }
            else if (slowThreshold.getEvaluationType() == ThresholdEvaluationType.PERCENTAGE_DEVIATION)
            {
                // Passing null for the other side makes the helper fill in only the slow fields.
                populateForPercentageDeviation(currentMinuteThresholds, slowThreshold, null, movingAverage, movingAverageObtainer);
            }
            if (verySlowThreshold.getEvaluationType() == ThresholdEvaluationType.STANDARD_DEVIATION)
            {
                // Uses three times the slow delta, so the two thresholds keep their spacing when
                // the delta changes.
                int verySlowThresholdInMillis = (int)Math.Round((movingAverage + getVerySlowDeltaFromAverage()));

                currentMinuteThresholds.setVerySlowThreshold(verySlowThresholdInMillis);
                currentMinuteThresholds.setVerySlowMessage(getSummaryMessageForEvaluationType(verySlowThreshold));
                currentMinuteThresholds.setVerySlowThresholdForDisplay(getDetailMessageForMovingAverageThreshold(verySlowThresholdInMillis, getVerySlowDeltaFromAverage(), duration, movingAverage));
            }
            else if (verySlowThreshold.getEvaluationType() == ThresholdEvaluationType.PERCENTAGE_DEVIATION)
            {
                // Fills in only the very-slow fields, leaving the slow result computed above
                // untouched.
                populateForPercentageDeviation(currentMinuteThresholds, null, verySlowThreshold, movingAverage, movingAverageObtainer);
            }
            return currentMinuteThresholds;
        }

        // The rule here is: default is configured Std Deviation or SlowDelta, but if moving Std Dev is higher than both, then that is used instead
        private BTCurrentMinuteThresholds calculateIfMovingAvgForResponseTimeAvailable(RequestThreshold slowThreshold, RequestThreshold verySlowThreshold, AMovingAverageObtainer movingAverageObtainer)
        {
            // For each standard-deviation side, the threshold is the larger of average plus
            // multiplier times standard deviation and average plus delta. With an average of 100,
            // a standard deviation of 50 and a multiplier of 3, the first gives 250 and the second
            // gives 300, so 300 is used. A standard deviation of 100 would give 400 instead.
            float movingAverage = movingAverageObtainer.getMovingAverage();
            BTCurrentMinuteThresholds currentMinuteThresholds = new BTCurrentMinuteThresholds();

            float movingStdDev = movingAverageObtainer.getMovingStdDev();
            currentMinuteThresholds.setMovingAverage(movingAverage);
            if (slowThreshold.getEvaluationType() == ThresholdEvaluationType.STANDARD_DEVIATION)
            {
                float stdDevMultiple = (slowThreshold.getStandardDeviationThreshold() * movingStdDev);
                int slowThresholdInMillis = (int)Math.Round(movingAverage + stdDevMultiple);
                int slowThresholdFromAverage = (int)Math.Round(movingAverage + slowDeltaFromAverage.get());

                // The delta acts as a floor, which keeps a very low standard deviation from
                // producing a threshold close to the average.
                slowThresholdInMillis = Math.Max(slowThresholdInMillis, slowThresholdFromAverage);
                currentMinuteThresholds.setSlowThreshold(slowThresholdInMillis);
                currentMinuteThresholds.setSlowMessage(getSummaryMessageForEvaluationType(slowThreshold));
                // The minute count shown is the smaller of the configured evaluation window and
                // the data collected so far.
                int minutes = getBoundedThresholdEvaluationMinutes(slowThreshold, movingAverageObtainer);
                currentMinuteThresholds.setSlowThresholdForDisplay(getDetailMessageForStdDevThreshold(slowThreshold, slowThresholdInMillis, slowDeltaFromAverage.get(), minutes, movingAverage, movingStdDev));
            }
            else if (slowThreshold.getEvaluationType() == ThresholdEvaluationType.PERCENTAGE_DEVIATION)
            {
                populateForPercentageDeviation(currentMinuteThresholds, slowThreshold, null, movingAverage, movingAverageObtainer);
            }
            if (verySlowThreshold.getEvaluationType() == ThresholdEvaluationType.STANDARD_DEVIATION)
            {
                float stdDevMultiple = (verySlowThreshold.getStandardDeviationThreshold() * movingStdDev);
                int verySlowThresholdInMillis = (int)Math.Round(movingAverage + stdDevMultiple);
                // The floor here is three times the slow delta, which is 600 ms by default.
                int verySlowThresholdFromAverage = (int)Math.Round(movingAverage + getVerySlowDeltaFromAverage());

                verySlowThresholdInMillis = Math.Max(verySlowThresholdInMillis, verySlowThresholdFromAverage);
                currentMinuteThresholds.setVerySlowThreshold(verySlowThresholdInMillis);
                currentMinuteThresholds.setVerySlowMessage(getSummaryMessageForEvaluationType(verySlowThreshold));
                int minutes = getBoundedThresholdEvaluationMinutes(verySlowThreshold, movingAverageObtainer);
                currentMinuteThresholds.setVerySlowThresholdForDisplay(getDetailMessageForStdDevThreshold(verySlowThreshold, verySlowThresholdInMillis, getVerySlowDeltaFromAverage(), minutes, movingAverage, movingStdDev));
            }
            else if (verySlowThreshold.getEvaluationType() == ThresholdEvaluationType.PERCENTAGE_DEVIATION)
            {
                populateForPercentageDeviation(currentMinuteThresholds, null, verySlowThreshold, movingAverage, movingAverageObtainer);
            }
            return currentMinuteThresholds;
        }

        /// <summary>
        /// Derived on every call from the current atomic value, so a property update affects both
        /// thresholds.
        /// </summary>
        private int getVerySlowDeltaFromAverage()
        {
            return (slowDeltaFromAverage.get() * VERY_SLOW_MULTIPLIER);
        }

        /// <summary>
        /// Each non-null side gets average plus that percentage of the average, truncated rather
        /// than rounded. An average of 100 at 50% gives 150, and an average of 99.9 at 10% gives
        /// 109.89, stored as 109.
        /// </summary>
        private void populateForPercentageDeviation(BTCurrentMinuteThresholds currentMinuteThresholds, RequestThreshold slowThreshold, RequestThreshold verySlowThreshold, float movingAverage, AMovingAverageObtainer movingAverageObtainer)
        {
            if (slowThreshold != null)
            {
                int evaluationMinutes = getBoundedThresholdEvaluationMinutes(slowThreshold, movingAverageObtainer);
                float percentageDeviation = movingAverage * (slowThreshold.getPercentageThreshold() * 0.01f);

                currentMinuteThresholds.setSlowThreshold((int)(movingAverage + percentageDeviation));
                currentMinuteThresholds.setSlowMessage(getSummaryMessageForEvaluationType(slowThreshold));
                currentMinuteThresholds.setSlowThresholdForDisplay(getDetailMessageForPercentageThreshold(slowThreshold, evaluationMinutes, movingAverage));
            }
            if (verySlowThreshold != null)
            {
                int evaluationMinutes = getBoundedThresholdEvaluationMinutes(verySlowThreshold, movingAverageObtainer);
                float percentageDeviation = movingAverage * (verySlowThreshold.getPercentageThreshold() * 0.01f);
                currentMinuteThresholds.setVerySlowThreshold((int)(movingAverage + percentageDeviation));
                currentMinuteThresholds.setVerySlowMessage(getSummaryMessageForEvaluationType(verySlowThreshold));
                currentMinuteThresholds.setVerySlowThresholdForDisplay(getDetailMessageForPercentageThreshold(verySlowThreshold, evaluationMinutes, movingAverage));
            }
        }

        /// <summary>
        /// An evaluation type outside the three handled ones produces an empty message.
        /// </summary>
        public virtual string getSummaryMessageForEvaluationType(RequestThreshold threshold)
        {
            switch (threshold.getEvaluationType())
            {
                //static thresholds
                case ThresholdEvaluationType.STATIC:
                    return "Request was slower than static threshold (" + threshold.getStaticThresholdInMillis() + " ms).";
                case ThresholdEvaluationType.STANDARD_DEVIATION:
                    return "Request was slower than the Standard Deviation threshold: " + Convert.ToString(threshold.getStandardDeviationThreshold());
                case ThresholdEvaluationType.PERCENTAGE_DEVIATION:
                    return String.Format("Request was slower than the Percent Deviation threshold: {0:D}", Convert.ToInt32(threshold.getPercentageThreshold()));
            }

            return "";
        }

        /// <summary>
        /// Gives the bare value, so that 500 becomes "500 ms.".
        /// </summary>
        private string getDetailMessageForStaticThreshold(int thresholdValue)
        {
            return String.Format("{0:D} ms.", thresholdValue);
        }

        /// <summary>
        /// Pluralises "minute" only when the duration is not 1. A threshold of 300, a baseline of
        /// 200, one minute and an average of 100 start as "300 ms. Average response time [100.0]
        /// (minimum baseline: 200 ms) over last 1 minute.".
        /// </summary>
        private string getDetailMessageForMovingAverageThreshold(int thresholdValue, int baseline, int duration, float movingAverage)
        {
            return String.Format("{0:D} ms. Average response time [{1:F1}] (minimum baseline: {2:D} ms) over last {3:D} minute{4}. Standard deviation unavailable in first 30 minutes.", thresholdValue, movingAverage, baseline, duration, duration == 1 ? "" : "s");
        }

        /// <summary>
        /// Reports the threshold, the multiplier, the moving standard deviation, the average and
        /// the delta floor, with each float shown to one decimal place.
        /// </summary>
        private string getDetailMessageForStdDevThreshold(RequestThreshold threshold, int thresholdValue, int baseline, int duration, float movingAverage, float movingStdDev)
        {

            return String.Format("{0:D} ms. {1:F1}x of standard deviation [{2:F1} ms] for moving average [{3:F1} ms] (minimum baseline: {4:D} ms) for the last {5:D} minute{6}.", thresholdValue, threshold.getStandardDeviationThreshold(), movingStdDev, movingAverage, baseline, duration, duration == 1 ? "" : "s");
        }

        private string getDetailMessageForPercentageThreshold(RequestThreshold threshold, int duration, float movingAverage)
        {
            // Recomputes the threshold from the same inputs instead of receiving the stored value,
            // and truncates it to an int in the same way.
            float? thresholdValue = movingAverage + (movingAverage * threshold.getPercentageThreshold() / 100);
            return String.Format("{0:D} ms. {1:D}% above the moving average [{2:F1} ms] for the last {3:D} minute{4}.", (int)thresholdValue.Value, threshold.getPercentageThreshold(), movingAverage, duration, (duration == 1 ? "" : "s"));
        }

        /// <summary>
        /// Returns the smaller of the data minutes and the configured evaluation minutes: 12 and 30
        /// give 12, and 45 and 30 give 30.
        /// </summary>
        private int getBoundedThresholdEvaluationMinutes(RequestThreshold requestThresholds, AMovingAverageObtainer movingAverageObtainer)
        {
            int remainingMinutes = requestThresholds.getPercentageThresholdEvaluationMinutes();
            int boundedDuration = movingAverageObtainer.getMinutesDataAvailableSoFar();
            if (boundedDuration <= remainingMinutes)
            {
                return boundedDuration;
            }
            return remainingMinutes;
        }

        /// <summary>
        /// Lets a single calculation routine work on either response time or end-to-end latency by
        /// routing each statistic to the matching getters of the data holder.
        /// </summary>
        internal abstract class AMovingAverageObtainer
        {
            protected internal readonly BTPerformanceDataHolder performanceDataHolder;

            protected internal AMovingAverageObtainer(BTPerformanceDataHolder performanceDataHolder)
            {
                this.performanceDataHolder = performanceDataHolder;
            }

            /// <summary>
            /// Checked before anything else, because the threshold routine returns null when it is
            /// false.
            /// </summary>
            internal abstract bool isMovingAverageAggregatorAvailable();

            internal abstract bool isMovingAverageAvailable();

            internal abstract float getMovingAverage();

            internal abstract float getMovingStdDev();

            internal abstract int getMinutesDataAvailableSoFar();

            internal abstract int getAverageForLastMinute();
        }

        /// <summary>
        /// Maps every statistic to the response-time getters of the data holder.
        /// </summary>
        private class ResponseTimeMovingAverageObtainer : AMovingAverageObtainer
        {
            internal ResponseTimeMovingAverageObtainer(BTPerformanceDataHolder performanceDataHolder) : base(performanceDataHolder)
            {
            }

            internal override bool isMovingAverageAggregatorAvailable()
            {
                return performanceDataHolder.getResponseTimeAggregator() != null;
            }

            internal override bool isMovingAverageAvailable()
            {
                return performanceDataHolder.isMovingAvgForResponseTimeAvailable();
            }

            internal override float getMovingAverage()
            {
                return performanceDataHolder.getMovingAverageForResponseTime();
            }

            internal override float getMovingStdDev()
            {
                return performanceDataHolder.getMovingStdDevForResponseTime();
            }

            internal override int getMinutesDataAvailableSoFar()
            {
                return performanceDataHolder.getMinutesDataAvailableSoFar();
            }

            internal override int getAverageForLastMinute()
            {
                return performanceDataHolder.getAverageResponseTimeForLastMinute();
            }
        }

        /// <summary>
        /// Maps every statistic to the end-to-end latency getters of the data holder, including its
        /// own minutes-available count.
        /// </summary>
        private class ETELatencyTimeMovingAverageObtainer : AMovingAverageObtainer
        {
            internal ETELatencyTimeMovingAverageObtainer(BTPerformanceDataHolder performanceDataHolder) : base(performanceDataHolder)
            {
            }

            internal override bool isMovingAverageAggregatorAvailable()
            {
                return performanceDataHolder.getETELatencyTimeAggregator() != null;
            }

            internal override bool isMovingAverageAvailable()
            {
                return performanceDataHolder.isMovingAvgForETELatencyTimeAvailable();
            }

            internal override float getMovingAverage()
            {
                return performanceDataHolder.getMovingAverageForETELatencyTime();
            }

            internal override float getMovingStdDev()
            {
                return performanceDataHolder.getMovingStdDevForETELatencyTimeTime();
            }

            internal override int getMinutesDataAvailableSoFar()
            {
                return performanceDataHolder.getMinutesDataAvailableSoFarForETELatencyTime();
            }

            internal override int getAverageForLastMinute()
            {
                return performanceDataHolder.getAverageETELatencyTimeForLastMinute();
            }
        }
    }
}
