/*
 * Lazily creates and caches one metric aggregator per application-wide counter type, each
 * registered with the reporter factory under both an application identifier and a per-component
 * identifier. The typed getters all funnel into one cache lookup, while diagnostic-data
 * aggregators skip the cache and go straight to the factory. Resource times go through a
 * ResourceMetricsHolder, which is handed this object as its aggregator factory and calls back into
 * createAggregator to build per-component, per-resource averages. Hot disable empties the cache,
 * unregisters each cached aggregator and swaps in a fresh resource holder, so later getter calls
 * register new aggregators.
 */
using System;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// The application-wide metrics of this node (BTM|Application Summary), each also reported
    /// under the node's component; the application diagnostic data metrics and the application's
    /// resource times.
    /// </summary>
    public class ApplicationPerformanceDataHolder : IBTDataLifecycleListener, IResourceMetricAggregatorFactory
    {
        private readonly IMetricReporterFactory aggregatorFactory;
        private readonly IConfigurationChannel configChannel;
        /// <summary>
        /// Cache keyed by counter type. Only getReporter adds to it and only
        /// onTransactionMonitorHotDisable empties it.
        /// </summary>
        private readonly ADConcurrentHashMap<BTPerformanceCounterType, IMetricAggregator> reporters = new ADConcurrentHashMap<BTPerformanceCounterType, IMetricAggregator>();
        /// <summary>
        /// Volatile so that threads reporting resource times see the holder swapped in by hot
        /// disable.
        /// </summary>
        private volatile ResourceMetricsHolder resourceMetricsHolder = new ResourceMetricsHolder();

        public ApplicationPerformanceDataHolder(IMetricReporterFactory aggregatorFactory, IConfigurationChannel configChannel)
        {
            this.aggregatorFactory = aggregatorFactory;
            this.configChannel = configChannel;
        }

        /// <summary>
        /// Check-then-create runs without a lock, so two threads may both build an aggregator for
        /// the same type. putIfAbsent keeps whichever was stored first, and the other thread adopts
        /// that one, so every caller for a given type ends up with the same cached instance.
        /// </summary>
        private IMetricAggregator getReporter(BTPerformanceCounterType type)
        {
            IMetricAggregator reporter = reporters.get(type);
            if (reporter == null)
            {
                ApplicationPerformanceCounter counter = new ApplicationPerformanceCounter(type);
                // The component ID is read only when the aggregator is first created. A cached
                // aggregator keeps the ID it was built with until hot disable clears the cache.
                reporter = aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier(), counter.generateComponenetMetricIdentifier(configChannel.getComponentID()));
                IMetricAggregator existing = reporters.putIfAbsent(type, reporter);
                if (existing != null)
                {
                    reporter = existing;
                }
            }
            return reporter;
        }

        public virtual IMetricAggregator getCallsPerMinReporter()
        {
            return getReporter(BTPerformanceCounterType.CALLS_PER_MIN);
        }

        public virtual IMetricAggregator getResponseTimeReporter()
        {
            return getReporter(BTPerformanceCounterType.AVERAGE_RESPONSE_TIME);
        }

        public virtual IMetricAggregator getErrorsPerMinReporter()
        {
            return getReporter(BTPerformanceCounterType.ERRORS_PER_MIN);
        }

        public virtual IMetricAggregator getInfrastructureErrorsPerMinReporter()
        {
            return getReporter(BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN);
        }

        /// <summary>
        /// Null while heap allocations are not counted.
        /// </summary>
        public virtual IMetricAggregator getHeapAllocationsReporter()
        {
            // The heap counter is checked on every call. While it is disabled, no HEAP_ALLOCATIONS
            // aggregator is created or cached, and callers must handle the null result.
            return AHeapCounter.currentHeapCounter.isEnabled() ? getReporter(BTPerformanceCounterType.HEAP_ALLOCATIONS) : null;
        }

        public virtual IMetricAggregator getNumSocketReadsReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_READ_COUNT);
        }

        public virtual IMetricAggregator getSocketReadTimeReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_READ_TIME);
        }

        public virtual IMetricAggregator getNumSocketBytesReadReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_READ_BYTES);
        }

        public virtual IMetricAggregator getNumSocketWritesReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_WRITE_COUNT);
        }

        public virtual IMetricAggregator getSocketWriteTimeReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_WRITE_TIME);
        }

        public virtual IMetricAggregator getNumSocketBytesWrittenReporter()
        {
            return getReporter(BTPerformanceCounterType.SOCKET_WRITE_BYTES);
        }

        public virtual IMetricAggregator getWarningScorecardReporter()
        {
            return getReporter(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA);
        }

        public virtual IMetricAggregator getCriticalScorecardReporter()
        {
            return getReporter(BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA);
        }

        public virtual IMetricAggregator getStallReporter()
        {
            return getReporter(BTPerformanceCounterType.NUMBER_OF_STALLS);
        }

        public virtual IMetricAggregator getMessagesPerMinReporter()
        {
            return getReporter(BTPerformanceCounterType.END_TO_END_MESSAGES_RATE);
        }

        public virtual IMetricAggregator getEndToEndTimeReporter()
        {
            return getReporter(BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY);
        }

        public virtual IMetricAggregator getNoOfSlowMessagesReporter()
        {
            return getReporter(BTPerformanceCounterType.NUMBER_OF_SLOW_END_TO_END_MESSAGES);
        }

        public virtual IMetricAggregator getNormalResponseTimeReporter()
        {
            return getReporter(BTPerformanceCounterType.NORMAL_ART);
        }

        public virtual IMetricAggregator getHttpErrorsPerMinuteReporter()
        {
            return getReporter(BTPerformanceCounterType.HTTP_ERRORS_PER_MIN);
        }

        public virtual IMetricAggregator getErrorPageRedirectsPerMinuteReporter()
        {
            return getReporter(BTPerformanceCounterType.ERROR_PAGE_REDIRECTS_PER_MIN);
        }

        public virtual IMetricAggregator getExceptionsPerMinuteReporter()
        {
            return getReporter(BTPerformanceCounterType.EXCEPTIONS_PER_MIN);
        }

        /// <summary>
        /// Nothing is cached here, and each call asks the factory by the counter's metric
        /// identifier. A later unregisterADDAggregator with a counter that yields the same
        /// identifier removes the same aggregator.
        /// </summary>
        public virtual IMetricAggregator getADDAggregator(AppDiagnosticDataPerformanceCounter counter)
        {
            return aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
        }

        public virtual void unregisterADDAggregator(AppDiagnosticDataPerformanceCounter counter)
        {
            aggregatorFactory.unregisterAggregator(counter.generateMetricIdentifier());
        }

        /// <summary>
        /// Time spent on a resource (held, waited for) under BTM|Application Summary|Component|Resource.
        /// </summary>
        public virtual void incrementResource(IResource resource, string toCompId, string metricType, long timeTaken)
        {
            // The exit point type and async activity ID are passed as null. Passing this as the
            // factory makes the holder build any aggregator it lacks through createAggregator
            // below.
            resourceMetricsHolder.reportResourceMetric(resource, metricType, toCompId, null, null, timeTaken, this);
        }

        public virtual void incrementTimeWaitingForThreadPool(IThreadPoolResource resource, string componentId, long timeTaken)
        {
            // Thread pool waiting and running times take the same resource path, with the metric
            // type set to the string ID of the matching counter type.
            incrementResource(resource, componentId, BTPerformanceCounterTypeHelper.getID(BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_THREAD_POOL), timeTaken);
        }

        public virtual void incrementTimeRunningOnThreadPool(IThreadPoolResource resource, string componentId, long timeTaken)
        {
            incrementResource(resource, componentId, BTPerformanceCounterTypeHelper.getID(BTPerformanceCounterType.TIME_SPENT_RUNNING_ON_THREAD_POOL), timeTaken);
        }

        public virtual IMetricAggregator createAggregator(IResource resource, string metricType, string toCompId, TransactionExitPointType? exitPointType, string asyncActivityAddId)
        {
            // Builds the category path BTM|Application
            // Summary|Component|toCompId|Resource|resource name, with the metric type as the leaf.
            // The exitPointType and asyncActivityAddId arguments play no part in the identifier.
            // For example, component C and resource R give one aggregator per metric type under
            // Component C, Resource R, averaged over time and rolled up collectively across the
            // cluster.
            CategoryNav categoryNav = new CategoryNav("BTM");
            categoryNav.addMetricLink("Application Summary");
            categoryNav.addMetricLink("Component", toCompId);
            categoryNav.addMetricLink("Resource", resource.getName());
            return aggregatorFactory.safeGetAggregator(new AgentRawMetricIdentifier(new PerformanceCounter(categoryNav, metricType).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER));
        }

        /// <summary>
        /// Transaction monitoring turned off: the reporters are unregistered and created anew
        /// when reported to again.
        /// </summary>
        public virtual void onTransactionMonitorHotDisable()
        {
            // Iterates over a copy of the keys so that removing entries does not change the
            // collection being walked. remove can return null if another thread has already taken
            // that entry, which the check below covers.
            foreach (BTPerformanceCounterType type in new System.Collections.Generic.List<BTPerformanceCounterType>(reporters.Keys))
            {
                IMetricAggregator reporter = reporters.remove(type);
                if (reporter != null)
                {
                    // Each removed aggregator is unregistered individually. A getter called after
                    // this point creates and registers a new one.
                    aggregatorFactory.unregisterAggregator(reporter);
                }
            }
            // Replacing the holder starts resource metrics from an empty state. Reports already
            // inside incrementResource may still finish on the old holder.
            resourceMetricsHolder = new ResourceMetricsHolder();
        }

        /// <summary>
        /// Nothing to do here, because the getters recreate aggregators lazily on their next call
        /// after a disable.
        /// </summary>
        public virtual void onTransactionMonitorHotEnable()
        {
        }
    }
}
