/*
 * Keeps one node's metric aggregators for a single business transaction and hands them to the code
 * that reports requests, exit calls and resource times. The core counters are built together in
 * initAggregators for the caller chain of the first request. While the BT id is still 0 they are
 * created unattached; otherwise they are looked up under an identifier built from that id.
 * registerBTCounters later swaps each unattached aggregator for the one the factory registers
 * under the new id. Changes to the core map, the init flag and the percentile aggregator are
 * serialized on the coreAggregators lock, while readers use volatile fields and Interlocked reads.
 * Exit calls, resource times and the analytics, content-length and percentile metrics are only
 * produced once the BT is registered.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// The metrics of one business transaction on this node (BTM|BTs|BT:id|Component:id): load,
    /// response time with its moving average, errors, slow, very slow and stalled calls, sockets,
    /// content length, percentiles, end-to-end latency, its exit calls and resource times; and
    /// the BT's thresholds (SLA, request thresholds, stall configuration).
    /// A BT the controller has not registered yet collects into aggregators of its own, which are
    /// registered under its id once it has one.
    /// </summary>
    public class BTPerformanceDataHolder : IResourceMetricAggregatorFactory
    {
        /// <summary>
        /// Used only as the logger handed to each PercentileAggregator this holder builds.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.BTPerformanceDataHolder");

        /// <summary>
        /// The window of the response time moving average when the thresholds name none.
        /// </summary>
        internal const int DEFAULT_MOVING_AVERAGE_MINUTES = 30;

        /// <summary>
        /// The counters built in initAggregators and re-registered in registerBTCounters. A type
        /// added here gets both behaviours and is read through getCoreAggregator. The other types
        /// (heap, end-to-end latency, content length, analytics) are built on demand through
        /// safeGetMetricAggregator instead.
        /// </summary>
        private static readonly BTPerformanceCounterType[] CORE_COUNTERS =
        {
            BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME,
            BTPerformanceCounterType.CALLS_PER_MIN,
            BTPerformanceCounterType.ERRORS_PER_MIN,
            BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA,
            BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA,
            BTPerformanceCounterType.NUMBER_OF_STALLS,
            BTPerformanceCounterType.NORMAL_ART,
            BTPerformanceCounterType.SOCKET_READ_COUNT,
            BTPerformanceCounterType.SOCKET_READ_TIME,
            BTPerformanceCounterType.SOCKET_READ_BYTES,
            BTPerformanceCounterType.SOCKET_WRITE_COUNT,
            BTPerformanceCounterType.SOCKET_WRITE_TIME,
            BTPerformanceCounterType.SOCKET_WRITE_BYTES
        };

        /// <summary>
        /// Fixed for the holder's lifetime and used in every counter it builds, unlike
        /// ComponentPerformanceDataHolder, which rereads its id from configuration.
        /// </summary>
        private readonly long componentId;
        private readonly IMetricReporterFactory aggregatorFactory;
        private readonly PercentileMethodProperty percentileMethodProperty;
        /// <summary>
        /// Built on the same factory as the core aggregators, so its metrics are created and
        /// registered through the same reporter factory.
        /// </summary>
        private readonly BTErrorADDMetricDataHolder btErrorADDMetricDataHolder;
        /// <summary>
        /// Receives this holder at construction. unregisterAggregators tells it to unregister its
        /// exit-call aggregators too.
        /// </summary>
        private readonly BTExitCallDataHolder btExitCallDataHolder;
        /// <summary>
        /// Used only while the BT is registered. This holder is passed as its
        /// IResourceMetricAggregatorFactory, so resource aggregators come from createAggregator
        /// below.
        /// </summary>
        private readonly ResourceMetricsHolder resourceMetricsHolder = new ResourceMetricsHolder();

        /// <summary>
        /// Holds one aggregator per CORE_COUNTERS type once initialized, and is empty before that
        /// or after purge or unregisterAggregators. The map also serves as the lock for every
        /// lifecycle change in this class.
        /// </summary>
        private readonly Dictionary<BTPerformanceCounterType, IMetricAggregator> coreAggregators = new Dictionary<BTPerformanceCounterType, IMetricAggregator>();
        /// <summary>
        /// Volatile because getHeapAllocationsAggregator reads it without taking the lock.
        /// </summary>
        private volatile bool aggregatorsInitialized;
        /// <summary>
        /// The chain passed to the first initAggregators call. registerBTCounters and the heap and
        /// analytics counters reuse it, so it is null until initialization.
        /// </summary>
        private volatile IList<ComponentLink> callerChain;
        /// <summary>
        /// 0 means the controller has not registered the BT. It is read and written through
        /// Interlocked because 64-bit reads and writes are not guaranteed atomic on 32-bit
        /// platforms.
        /// </summary>
        private long btID;

        /// <summary>
        /// Set lazily on first use. Null again after purge (heap only) or unregisterAggregators.
        /// </summary>
        private volatile IMetricAggregator heapAllocationsAggregator;
        /// <summary>
        /// Captured by the first safeGetMetricAggregator call for AVERAGE_END_TO_END_LATENCY_TIME.
        /// The moving-average window applies to it as well as to the response time.
        /// </summary>
        private volatile IMetricAggregator eteLatencyTimeAggregator;
        private volatile IMetricAggregator numETETransactionsAggregator;
        /// <summary>
        /// Built lazily by getPercentileAggregatorFoResponseTime and dropped by
        /// resetPercentileAggregator. Creation and reset happen under the coreAggregators lock.
        /// </summary>
        private volatile PercentileAggregator percentileAggregator;

        /// <summary>
        /// SLA and stall configuration are only stored and returned here. Request thresholds, by
        /// contrast, also drive the moving-average window and the percentiles.
        /// </summary>
        private volatile SLA sla;
        private volatile BTRequestThresholds requestThreshold;
        private volatile StallConfiguration stallConfiguration;

        /// <summary>
        /// Starts with id 0, so the BT counts as unregistered until registerBTCounters supplies a
        /// positive id.
        /// </summary>
        public BTPerformanceDataHolder(long componentId, IMetricReporterFactory aggregatorFactory, PercentileMethodProperty percentileMethodProperty) : this(componentId, aggregatorFactory, 0L, percentileMethodProperty)
        {
        }

        /// <summary>
        /// A positive btID makes the BT registered from the start, so initAggregators looks up
        /// registered metrics directly.
        /// </summary>
        public BTPerformanceDataHolder(long componentId, IMetricReporterFactory aggregatorFactory, long btID, PercentileMethodProperty percentileMethodProperty)
        {
            this.componentId = componentId;
            this.aggregatorFactory = aggregatorFactory;
            this.btID = btID;
            this.percentileMethodProperty = percentileMethodProperty;
            btErrorADDMetricDataHolder = new BTErrorADDMetricDataHolder(aggregatorFactory);
            btExitCallDataHolder = new BTExitCallDataHolder(this);
        }

        public virtual long getBtID()
        {
            return System.Threading.Interlocked.Read(ref btID);
        }

        private bool isRegistered()
        {
            // Only positive ids count as registered; 0 or a negative id behaves as unregistered
            // everywhere in this class.
            return getBtID() > 0;
        }

        public virtual bool isAggregatorsInitialized()
        {
            return aggregatorsInitialized;
        }

        /// <summary>
        /// Creates the BT's aggregators for the caller chain its requests arrive on: registered
        /// metrics for a registered BT, aggregators of its own for one not registered yet.
        /// </summary>
        public virtual void initAggregators(IList<ComponentLink> callerChain)
        {
            // Serializes this call with registration, purge and unregistration, so the map is
            // never filled twice or read half-built by registerBTCounters.
            lock (coreAggregators)
            {
                // Later calls are ignored even with a different chain: the first chain is the one
                // all BT counters use.
                if (aggregatorsInitialized)
                {
                    return;
                }
                this.callerChain = callerChain;
                foreach (BTPerformanceCounterType type in CORE_COUNTERS)
                {
                    BTPerformanceCounter counter = new BTPerformanceCounter(componentId, type, callerChain);
                    // For example, with id 42 each counter's identifier is generated for BT 42 and
                    // fetched from the factory. With id 0 an unattached aggregator of the
                    // counter's aggregator type is created and is not reported until registration.
                    coreAggregators[type] = isRegistered() ? aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier(getBtID())) : aggregatorFactory.createAggregator(counter.getAggregatorType());
                }
                // Thresholds may have been set before initialization, when no response-time
                // aggregator existed, so the window is applied now.
                applyMovingAverageDuration();
                // Set last so that a thread seeing true through the volatile read also sees
                // callerChain and the filled map.
                aggregatorsInitialized = true;
            }
        }

        /// <summary>
        /// The controller registered the BT: what it collected so far is registered under its id
        /// and reported from now on.
        /// </summary>
        public virtual void registerBTCounters(long btID)
        {
            lock (coreAggregators)
            {
                // Stored before the init check, so a BT registered before its first request gets
                // registered aggregators when initAggregators later runs.
                System.Threading.Interlocked.Exchange(ref this.btID, btID);
                if (!aggregatorsInitialized)
                {
                    return;
                }
                foreach (BTPerformanceCounterType type in CORE_COUNTERS)
                {
                    BTPerformanceCounter counter = new BTPerformanceCounter(componentId, type, callerChain);
                    // The aggregator collected so far is handed to the factory under the new
                    // identifier. A null result leaves the existing one in the map.
                    IMetricAggregator registered = aggregatorFactory.registerAggregator(counter.generateMetricIdentifier(btID), coreAggregators[type]);
                    if (registered != null)
                    {
                        coreAggregators[type] = registered;
                    }
                }
                // The registered aggregators may differ from the configured ones, so the window is
                // applied to them again.
                applyMovingAverageDuration();
            }
        }

        /// <summary>
        /// Drops what an unregistered BT collected (it was counted as overflow).
        /// </summary>
        public virtual void purge()
        {
            // Nothing is handed to the factory here, unlike unregisterAggregators. The map and
            // flag are cleared so the next initAggregators builds afresh, and the heap aggregator
            // is rebuilt on demand.
            lock (coreAggregators)
            {
                coreAggregators.Clear();
                aggregatorsInitialized = false;
                heapAllocationsAggregator = null;
            }
        }

        /// <summary>
        /// The BT is gone (excluded or deleted): its metrics are no longer reported.
        /// </summary>
        public virtual void unregisterAggregators()
        {
            // After this, the core getters return null and the moving-average readers return 0
            // until initAggregators runs again.
            lock (coreAggregators)
            {
                foreach (IMetricAggregator aggregator in coreAggregators.Values)
                {
                    aggregatorFactory.unregisterAggregator(aggregator);
                }
                coreAggregators.Clear();
                aggregatorsInitialized = false;
                unregister(heapAllocationsAggregator);
                unregister(eteLatencyTimeAggregator);
                unregister(numETETransactionsAggregator);
                heapAllocationsAggregator = null;
                eteLatencyTimeAggregator = null;
                numETETransactionsAggregator = null;
            }
            // Exit-call and percentile cleanup run outside this lock; resetPercentileAggregator
            // takes the lock on its own.
            btExitCallDataHolder.unregisterAggregators(aggregatorFactory);
            resetPercentileAggregator();
        }

        /// <summary>
        /// Tolerates null because the heap and latency aggregators may never have been created.
        /// </summary>
        private void unregister(IMetricAggregator aggregator)
        {
            if (aggregator != null)
            {
                aggregatorFactory.unregisterAggregator(aggregator);
            }
        }

        private IMetricAggregator getCoreAggregator(BTPerformanceCounterType type)
        {
            lock (coreAggregators)
            {
                IMetricAggregator aggregator;
                // Null before initialization or after purge or unregistration. lastMinute and the
                // moving-average readers turn that null into 0.
                return coreAggregators.TryGetValue(type, out aggregator) ? aggregator : null;
            }
        }

        private void applyMovingAverageDuration()
        {
            // Either aggregator may be null or of another type, and is then skipped. Both always
            // get the same window from getMovingAverageMinutes.
            AdvancedAverageMetricAggregator responseTime = getCoreAggregator(BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME) as AdvancedAverageMetricAggregator;
            if (responseTime != null)
            {
                responseTime.setMovingAverageDuration(getMovingAverageMinutes());
            }
            AdvancedAverageMetricAggregator eteLatency = eteLatencyTimeAggregator as AdvancedAverageMetricAggregator;
            if (eteLatency != null)
            {
                eteLatency.setMovingAverageDuration(getMovingAverageMinutes());
            }
        }

        /// <summary>
        /// For example, a starting-node slow threshold with 15 evaluation minutes gives 15. Missing
        /// thresholds, no slow threshold, or a value of 0 or below give
        /// DEFAULT_MOVING_AVERAGE_MINUTES, which is 30.
        /// </summary>
        private int getMovingAverageMinutes()
        {
            BTRequestThresholds thresholds = requestThreshold;
            RequestThreshold slow = thresholds != null ? thresholds.getStartingNodeSlowThreshold() : null;
            int minutes = slow != null ? slow.getPercentageThresholdEvaluationMinutes() : 0;
            return minutes > 0 ? minutes : DEFAULT_MOVING_AVERAGE_MINUTES;
        }

        /// <summary>
        /// The aggregator of a BT counter: registered under the BT's id, or one of its own while
        /// the BT has none. The end-to-end latency aggregators are kept for the latency reports
        /// that follow.
        /// </summary>
        public virtual IMetricAggregator safeGetMetricAggregator(BTPerformanceCounter counter)
        {
            // For an unregistered BT this creates a new unattached aggregator on every call. Only
            // the latency aggregators below are kept.
            IMetricAggregator aggregator = isRegistered() ? aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier(getBtID())) : aggregatorFactory.createAggregator(counter.getAggregatorType());
            BTPerformanceCounterType? type = counter.getType();
            // Only the first aggregator of each latency type is kept. If the first call came
            // before registration, later calls return registered aggregators while the field still
            // holds the unattached one.
            if (type == BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY_TIME && eteLatencyTimeAggregator == null)
            {
                eteLatencyTimeAggregator = aggregator;
                // The latency aggregator did not exist when the window was last applied, so it
                // gets the window now.
                applyMovingAverageDuration();
            }
            else if (type == BTPerformanceCounterType.NUM_END_TO_END_COUNT && numETETransactionsAggregator == null)
            {
                numETETransactionsAggregator = aggregator;
            }
            return aggregator;
        }

        /// <summary>
        /// Passes the identifier straight to the factory, whatever the BT's registration state.
        /// </summary>
        public virtual IMetricAggregator safeGetMetricAggregator(AgentRawMetricIdentifier metricIdentifier)
        {
            return aggregatorFactory.safeGetAggregator(metricIdentifier);
        }

        /// <summary>
        /// These getters return null before initAggregators and after purge or
        /// unregisterAggregators, so callers must check for null before reporting.
        /// </summary>
        public virtual IMetricAggregator getResponseTimeAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.ADVANCED_AVERAGE_RESPONSE_TIME);
        }

        public virtual IMetricAggregator getCallsPerMinAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.CALLS_PER_MIN);
        }

        public virtual IMetricAggregator getErrorsPerMinAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.ERRORS_PER_MIN);
        }

        public virtual IMetricAggregator getSlowRequestsAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA);
        }

        public virtual IMetricAggregator getExtremelySlowRequestsAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA);
        }

        public virtual IMetricAggregator getStallRequestsAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.NUMBER_OF_STALLS);
        }

        public virtual IMetricAggregator getNormalResponseTimeAggregator()
        {
            return getCoreAggregator(BTPerformanceCounterType.NORMAL_ART);
        }

        public virtual IMetricAggregator getNumSocketReadsReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_READ_COUNT);
        }

        public virtual IMetricAggregator getSocketReadTimeReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_READ_TIME);
        }

        public virtual IMetricAggregator geNumSocketBytesReadReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_READ_BYTES);
        }

        public virtual IMetricAggregator getNumSocketWritesReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_WRITE_COUNT);
        }

        public virtual IMetricAggregator getSocketWriteTimeReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_WRITE_TIME);
        }

        public virtual IMetricAggregator getNumSocketBytesWrittenReporter()
        {
            return getCoreAggregator(BTPerformanceCounterType.SOCKET_WRITE_BYTES);
        }

        /// <summary>
        /// Null while heap allocations are not counted or the BT has no aggregators yet.
        /// </summary>
        public virtual IMetricAggregator getHeapAllocationsAggregator()
        {
            // Built once per initialization, through safeGetMetricAggregator, so an unregistered
            // BT gets an unattached aggregator here. It stays null while AHeapCounter is disabled.
            if (heapAllocationsAggregator == null && aggregatorsInitialized && AHeapCounter.currentHeapCounter.isEnabled())
            {
                heapAllocationsAggregator = safeGetMetricAggregator(new BTPerformanceCounter(componentId, BTPerformanceCounterType.HEAP_ALLOCATIONS, callerChain));
            }
            return heapAllocationsAggregator;
        }

        /// <summary>
        /// Time the analytics collectors spent on this BT; null while the BT is not registered.
        /// </summary>
        public virtual IMetricAggregator getTimeSpentCapturingAnalyticsStackTraceAggregator()
        {
            // A new counter is built on each call, and the factory resolves it by its generated
            // identifier.
            return isRegistered() ? safeGetMetricAggregator(new BTPerformanceCounter(componentId, BTPerformanceCounterType.TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE, callerChain)) : null;
        }

        public virtual IMetricAggregator getTimeSpentCollectingAnalyticsAutoDataAggregator()
        {
            return isRegistered() ? safeGetMetricAggregator(new BTPerformanceCounter(componentId, BTPerformanceCounterType.TIME_SPENT_COLLECTING_ANALYTICS_AUTO_DATA, callerChain)) : null;
        }

        /// <summary>
        /// The average request size of requests arriving on the caller chain; null while the BT
        /// is not registered.
        /// </summary>
        public virtual IMetricAggregator getContentLengthAggregator(IList<ComponentLink> callerChain)
        {
            // Uses the callerChain parameter, not the chain stored by initAggregators, so each
            // incoming chain gets its own content-length metric.
            return isRegistered() ? safeGetMetricAggregator(new BTPerformanceCounter(componentId, BTPerformanceCounterType.CONTENT_LENGTH, callerChain)) : null;
        }

        public virtual IMetricAggregator getETELatencyTimeAggregator()
        {
            return eteLatencyTimeAggregator;
        }

        public virtual IMetricAggregator getNumETETransactionsAggregator()
        {
            return numETETransactionsAggregator;
        }

        public virtual BTErrorADDMetricDataHolder getBtErrorADDMetricDataHolder()
        {
            return btErrorADDMetricDataHolder;
        }

        public virtual PercentileMethodProperty getPercentileMethodProperty()
        {
            return percentileMethodProperty;
        }

        /// <summary>
        /// The percentiles of the response time the BT's request thresholds ask for; null while
        /// they ask for none or the BT is not registered.
        /// </summary>
        public virtual PercentileAggregator getPercentileAggregatorFoResponseTime()
        {
            // The fast path reads the volatile field without locking. It is rebuilt only after
            // resetPercentileAggregator has cleared it.
            PercentileAggregator aggregator = percentileAggregator;
            if (aggregator != null)
            {
                return aggregator;
            }
            BTRequestThresholds thresholds = requestThreshold;
            PercentileConfiguration configuration = thresholds != null ? thresholds.getPercentileConfig() : null;
            // Three conditions yield null with nothing cached: no thresholds or no percentile
            // configuration, a disabled configuration, or an unregistered BT.
            if (configuration == null || !configuration.isEnabled() || !isRegistered())
            {
                return null;
            }
            // Checked again under the lock so concurrent first callers share one aggregator. The
            // BT id and percentile method are fixed when it is built.
            lock (coreAggregators)
            {
                if (percentileAggregator == null)
                {
                    percentileAggregator = new PercentileAggregator(logger, configuration, percentileMethodProperty.getPercentileMethod(), aggregatorFactory, getBtID());
                }
                return percentileAggregator;
            }
        }

        /// <summary>
        /// The percentile method or configuration changed: the percentile metrics are
        /// unregistered and built again on the next report.
        /// </summary>
        public virtual void resetPercentileAggregator()
        {
            PercentileAggregator aggregator;
            // The field is swapped under the lock and the old aggregator's metrics are
            // unregistered outside it. The next percentile request then builds a new aggregator
            // from the current configuration.
            lock (coreAggregators)
            {
                aggregator = percentileAggregator;
                percentileAggregator = null;
            }
            if (aggregator != null)
            {
                aggregator.unregisterMetrics();
            }
        }

        public virtual void setSla(SLA sla)
        {
            this.sla = sla;
        }

        public virtual SLA getSla()
        {
            return sla;
        }

        public virtual void setRequestThreshold(BTRequestThresholds requestThreshold)
        {
            // Stored before the next two calls because both read requestThreshold. One recomputes
            // the window; the other forces the percentiles to rebuild from the new configuration.
            this.requestThreshold = requestThreshold;
            applyMovingAverageDuration();
            resetPercentileAggregator();
        }

        public virtual BTRequestThresholds getRequestThreshold()
        {
            return requestThreshold;
        }

        public virtual void setStallConfiguration(StallConfiguration stallConfiguration)
        {
            this.stallConfiguration = stallConfiguration;
        }

        public virtual StallConfiguration getStallConfiguration()
        {
            return stallConfiguration;
        }

        private AdvancedAverageMetricAggregator getAdvancedResponseTimeAggregator()
        {
            // Null when the core map is empty or the response-time aggregator is not an
            // AdvancedAverageMetricAggregator. The readers below then report not ready, or 0.
            return getResponseTimeAggregator() as AdvancedAverageMetricAggregator;
        }

        public virtual bool isMovingAvgForResponseTimeAvailable()
        {
            AdvancedAverageMetricAggregator aggregator = getAdvancedResponseTimeAggregator();
            return aggregator != null && aggregator.isMovingAverageReady();
        }

        public virtual float getMovingAverageForResponseTime()
        {
            AdvancedAverageMetricAggregator aggregator = getAdvancedResponseTimeAggregator();
            return aggregator != null ? aggregator.getMovingAverage() : 0f;
        }

        public virtual float getMovingStdDevForResponseTime()
        {
            AdvancedAverageMetricAggregator aggregator = getAdvancedResponseTimeAggregator();
            return aggregator != null ? aggregator.getMovingStdDev() : 0f;
        }

        public virtual int getMinutesDataAvailableSoFar()
        {
            AdvancedAverageMetricAggregator aggregator = getAdvancedResponseTimeAggregator();
            return aggregator != null ? aggregator.hasDataForMins() : 0;
        }

        public virtual bool isMovingAvgForETELatencyTimeAvailable()
        {
            // Null until a latency counter has been requested through safeGetMetricAggregator, so
            // these latency readers return false or 0 until then.
            AdvancedAverageMetricAggregator aggregator = eteLatencyTimeAggregator as AdvancedAverageMetricAggregator;
            return aggregator != null && aggregator.isMovingAverageReady();
        }

        public virtual float getMovingAverageForETELatencyTime()
        {
            AdvancedAverageMetricAggregator aggregator = eteLatencyTimeAggregator as AdvancedAverageMetricAggregator;
            return aggregator != null ? aggregator.getMovingAverage() : 0f;
        }

        public virtual float getMovingStdDevForETELatencyTimeTime()
        {
            AdvancedAverageMetricAggregator aggregator = eteLatencyTimeAggregator as AdvancedAverageMetricAggregator;
            return aggregator != null ? aggregator.getMovingStdDev() : 0f;
        }

        public virtual int getMinutesDataAvailableSoFarForETELatencyTime()
        {
            AdvancedAverageMetricAggregator aggregator = eteLatencyTimeAggregator as AdvancedAverageMetricAggregator;
            return aggregator != null ? aggregator.hasDataForMins() : 0;
        }

        private static long lastMinute(IMetricAggregator aggregator)
        {
            // A missing aggregator reads as 0, so last-minute values before initialization look
            // like a quiet minute.
            return aggregator != null ? aggregator.getLastAggregatedValue() : 0L;
        }

        public virtual int getAverageResponseTimeForLastMinute()
        {
            // The long last value is narrowed to int.
            return (int) lastMinute(getResponseTimeAggregator());
        }

        public virtual int getAverageETELatencyTimeForLastMinute()
        {
            return (int) lastMinute(eteLatencyTimeAggregator);
        }

        public virtual long getTotalCallsForLastMinute()
        {
            return lastMinute(getCallsPerMinAggregator());
        }

        public virtual long getTotalErrorsForLastMinute()
        {
            return lastMinute(getErrorsPerMinAggregator());
        }

        public virtual long getSlowRequestsForLastMinute()
        {
            return lastMinute(getSlowRequestsAggregator());
        }

        public virtual long getExtremelySlowRequestsForLastMinute()
        {
            return lastMinute(getExtremelySlowRequestsAggregator());
        }

        public virtual long getTotalStallsForLastMinute()
        {
            return lastMinute(getStallRequestsAggregator());
        }

        /// <summary>
        /// An exit call to a registered destination (a tier, backend or application id).
        /// </summary>
        public virtual void reportRegisteredExitCallData(ICurrentTransactionContext context, string toCompId, TransactionExitPointType? exitType, string exitPointName, IList<ComponentLink> callerChain, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, CurrentExitCall exitCall, AExitComponent exitComponent, long heapAllocationsInExit)
        {
            // Exit calls of an unregistered BT are dropped entirely, not buffered for after
            // registration.
            if (!isRegistered())
            {
                return;
            }
            GeneralPerformanceDataHolder holder = btExitCallDataHolder.getRegisteredExitCallPerfDataHolder(toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentId);
            reportExitCall(holder, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, exitCall, heapAllocationsInExit);
        }

        /// <summary>
        /// An exit call to a backend the controller has not registered yet.
        /// </summary>
        public virtual void reportUnregisteredExitCallData(ICurrentTransactionContext context, ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, string exitPointName, IList<ComponentLink> callerChain, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, CurrentExitCall exitCall, AExitComponent exitComponent, long heapAllocationsInExit)
        {
            if (!isRegistered())
            {
                return;
            }
            GeneralPerformanceDataHolder holder = btExitCallDataHolder.getUnregisteredExitCallPerfDataHolder(exitCallInfo, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentId);
            reportExitCall(holder, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, exitCall, heapAllocationsInExit);
        }

        /// <summary>
        /// An out-of-the-box custom exit point call, named by its custom exit point identifier.
        /// </summary>
        public virtual void reportOOTBCustomRegisteredExitCallData(ICurrentTransactionContext context, string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string customExitPointIdentifier, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, CurrentExitCall exitCall, AExitComponent exitComponent, long heapAllocationsInExit)
        {
            // The custom exit point identifier takes the exitPointName position, so it names the
            // exit-call metrics.
            reportRegisteredExitCallData(context, toCompId, exitType, customExitPointIdentifier, callerChain, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, exitCall, exitComponent, heapAllocationsInExit);
        }

        public virtual void reportOOTBCustomUnregisteredExitCallData(ICurrentTransactionContext context, ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string customExitPointIdentifier, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, CurrentExitCall exitCall, AExitComponent exitComponent, long heapAllocationsInExit)
        {
            reportUnregisteredExitCallData(context, exitCallInfo, exitType, customExitPointIdentifier, callerChain, toReportARTAndErrorMetric, timeTaken, isError, isElapsedTimeInNanos, exitCall, exitComponent, heapAllocationsInExit);
        }

        private static void reportExitCall(GeneralPerformanceDataHolder holder, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, CurrentExitCall exitCall, long heapAllocationsInExit)
        {
            // Each report counts one call, with an error count of 1 or 0. timeTaken is passed in
            // three argument positions.
            holder.reportMetrics(toReportARTAndErrorMetric, timeTaken, 1, isError ? 1 : 0, isElapsedTimeInNanos, timeTaken, timeTaken, exitCall);
            // Heap allocations are reported only when positive and when the holder has a heap
            // aggregator.
            if (heapAllocationsInExit > 0)
            {
                IMetricAggregator heap = holder.getNumHeapAllocationsAggregator();
                if (heap != null)
                {
                    heap.report(heapAllocationsInExit);
                }
            }
        }

        /// <summary>
        /// Time the BT's request spent on a resource (held, waited for), per metric type.
        /// </summary>
        public virtual void reportResourceData(string componentIdString, IResource resource, string metricName, IList<ComponentLink> callerChain, long time, ICurrentTransactionContext ctc)
        {
            // Passes this holder as the factory, so the resource metric is created by
            // createAggregator below. Exit type and async activity are null for BT-level
            // resources.
            if (isRegistered())
            {
                resourceMetricsHolder.reportResourceMetric(resource, metricName, componentIdString, null, null, time, this);
            }
        }

        public virtual void incrementTimeRunningOnThreadPool(string componentIdString, IThreadPoolResource threadPool, IList<ComponentLink> callerChain, long totalTime, ICurrentTransactionContext ctc)
        {
            reportResourceData(componentIdString, threadPool, BTPerformanceCounterTypeHelper.getID(BTPerformanceCounterType.TIME_SPENT_RUNNING_ON_THREAD_POOL), callerChain, totalTime, ctc);
            // The thread pool is told the BT's time even while unregistered, under id 0, whereas
            // reportResourceData reports nothing then.
            threadPool.incrementTimeBTRunningOn(getBtID(), totalTime);
        }

        public virtual IMetricAggregator createAggregator(IResource resource, string metricType, string toCompId, TransactionExitPointType? exitPointType, string asyncActivityAddId)
        {
            // Builds the path BTM, BTs, BT with the current id, Component with toCompId, then
            // Resource with the resource name. The metric is averaged over time and collective
            // across the cluster.
            CategoryNav categoryNav = new CategoryNav("BTM");
            categoryNav.addMetricLink("BTs");
            categoryNav.addMetricLink("BT", Convert.ToString(getBtID()));
            categoryNav.addMetricLink("Component", toCompId);
            categoryNav.addMetricLink("Resource", resource.getName());
            return aggregatorFactory.safeGetAggregator(new AgentRawMetricIdentifier(new PerformanceCounter(categoryNav, metricType).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER));
        }
    }
}
