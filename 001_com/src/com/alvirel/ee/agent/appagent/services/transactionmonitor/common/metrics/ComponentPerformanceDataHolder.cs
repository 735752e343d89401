/*
 * Caches this node's component-level aggregators, keyed by counter type and async activity id, and
 * per-destination exit-call holders, in two concurrent maps filled on first use. The component id
 * is read from the config channel whenever an entry is created, so entries built later use the
 * current id. Entries are created by get, build, then putIfAbsent, so concurrent first callers end
 * up sharing one cached instance. The instance built by a losing caller is dropped.
 * onTransactionMonitorHotDisable empties both maps and unregisters their contents, so later calls
 * build everything anew.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// The metrics of this node's component (BTM|Application Summary|Component:id, per async
    /// thread activity "Th" when a request continues a forked thread): load, errors, sockets,
    /// slow/stalled calls, its exit calls per destination and the times spent on resources and
    /// thread pools.
    /// </summary>
    public class ComponentPerformanceDataHolder : IResourceMetricAggregatorFactory
    {
        private readonly IMetricReporterFactory aggregatorFactory;
        private readonly IConfigManager configManager;
        /// <summary>
        /// Keyed by counter type name, a bar, and the async activity id.
        /// </summary>
        private readonly ADConcurrentHashMap<string, IMetricAggregator> reporters = new ADConcurrentHashMap<string, IMetricAggregator>();
        /// <summary>
        /// Keyed by the async activity id, destination, exit type, subtype and custom exit point
        /// id, joined by bars.
        /// </summary>
        private readonly ADConcurrentHashMap<string, GeneralPerformanceDataHolder> exitCallHolders = new ADConcurrentHashMap<string, GeneralPerformanceDataHolder>();

        public ComponentPerformanceDataHolder(IMetricReporterFactory aggregatorFactory, IConfigManager configManager)
        {
            this.aggregatorFactory = aggregatorFactory;
            this.configManager = configManager;
        }

        private long getComponentId()
        {
            // Read on each creation, not cached, so new aggregators follow the configured
            // component id.
            return configManager.getIConfigChannel().getComponentID();
        }

        public virtual IMetricAggregator safeGetMetricAggregator(ComponentPerformanceCounter counter)
        {
            // The counter supplies a main identifier and further identifiers, and both are handed
            // to the factory together.
            return aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier(), counter.generateOtherMetricIdentifiers());
        }

        private IMetricAggregator getReporter(string asyncActivityAddId, BTPerformanceCounterType type)
        {
            // The enum's name is concatenated, so CALLS_PER_MIN with id "5" gives
            // "CALLS_PER_MIN|5". A null id gives "CALLS_PER_MIN|", the component-wide entry.
            string key = type + "|" + asyncActivityAddId;
            IMetricAggregator reporter = reporters.get(key);
            if (reporter == null)
            {
                reporter = safeGetMetricAggregator(new ComponentPerformanceCounter(getComponentId(), asyncActivityAddId, type));
                // If another thread stored an aggregator first, that one is returned and this one
                // is discarded. Every caller then reports into the same cached aggregator.
                IMetricAggregator existing = reporters.putIfAbsent(key, reporter);
                if (existing != null)
                {
                    reporter = existing;
                }
            }
            return reporter;
        }

        public virtual IMetricAggregator getCallsPerMinReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.CALLS_PER_MIN);
        }

        public virtual IMetricAggregator getResponseTimeReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME);
        }

        public virtual IMetricAggregator getErrorsPerMinReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.ERRORS_PER_MIN);
        }

        public virtual IMetricAggregator getInfrastructureErrorsPerMinReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.INFRASTRUCTURE_ERRORS_PER_MIN);
        }

        /// <summary>
        /// Null while heap allocations are not counted.
        /// </summary>
        public virtual IMetricAggregator getHeapAllocationsReporter(string asyncActivityAddId)
        {
            // While AHeapCounter is disabled, nothing is created or cached, so enabling it later
            // creates the entry on the next call.
            return AHeapCounter.currentHeapCounter.isEnabled() ? getReporter(asyncActivityAddId, BTPerformanceCounterType.HEAP_ALLOCATIONS) : null;
        }

        public virtual IMetricAggregator getNumberOfStallCallsReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.NUMBER_OF_STALLS);
        }

        public virtual IMetricAggregator getNumberOfSlowCallsReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.TRANSACTIONS_VIOLATING_WARNING_SLA);
        }

        public virtual IMetricAggregator getNumberOfVerySlowCallsReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.TRANSACTIONS_VIOLATING_CRITICAL_SLA);
        }

        public virtual IMetricAggregator getSocketReadReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_READ_COUNT);
        }

        public virtual IMetricAggregator getSocketReadBytesReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_READ_BYTES);
        }

        public virtual IMetricAggregator getSocketReadTimeReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_READ_TIME);
        }

        public virtual IMetricAggregator getSocketWriteReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_WRITE_COUNT);
        }

        public virtual IMetricAggregator getSocketWriteBytesReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_WRITE_BYTES);
        }

        public virtual IMetricAggregator getSocketWriteTimeReporter(string asyncActivityAddId)
        {
            return getReporter(asyncActivityAddId, BTPerformanceCounterType.SOCKET_WRITE_TIME);
        }

        public virtual IMetricAggregator getAsyncProcessingTimeReporter()
        {
            // A null async activity id keys the component-wide entry, which the thread-pool and
            // resource increments below also use.
            return getReporter(null, BTPerformanceCounterType.AVERAGE_ASYNC_PROCESSING_TIME);
        }

        public virtual IMetricAggregator getMessagesPerMinReporter()
        {
            return getReporter(null, BTPerformanceCounterType.END_TO_END_MESSAGES_RATE);
        }

        public virtual IMetricAggregator getEndToEndTimeReporter()
        {
            return getReporter(null, BTPerformanceCounterType.AVERAGE_END_TO_END_LATENCY);
        }

        public virtual void incrementTimeWaitingForThreadPool(long timeTaken)
        {
            // The aggregator is fetched or created and reported to in one step, so these counters
            // exist from their first increment on.
            getReporter(null, BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_THREAD_POOL).report(timeTaken);
        }

        public virtual void incrementTimeRunningOnThreadPool(long timeTaken)
        {
            getReporter(null, BTPerformanceCounterType.TIME_SPENT_RUNNING_ON_THREAD_POOL).report(timeTaken);
        }

        public virtual void incrementTimeWaitingForResource(long timeTaken)
        {
            getReporter(null, BTPerformanceCounterType.TIME_SPENT_WAITING_FOR_RESOURCE).report(timeTaken);
        }

        public virtual void incrementTimeSpentOwningResourceAggregator(long timeTaken)
        {
            getReporter(null, BTPerformanceCounterType.TIME_SPENT_OWNING_RESOURCE).report(timeTaken);
        }

        /// <summary>
        /// The counters of the component's calls to one destination (per exit type or subtype, or
        /// per custom exit point), created on first use.
        /// </summary>
        public virtual GeneralPerformanceDataHolder getRegisteredExitCallPerfDataHolder(string asyncActivityAddId, string toCompId, TransactionExitPointType? exitType, string exitPointSubtype, string customExitPointId, bool isElapsedTimeInNanos, AExitComponent exitComponent)
        {
            // Null parts concatenate as nothing. The OOTB custom path adds a subtype and an id, so
            // its key always differs from a plain call's key to the same destination.
            string key = asyncActivityAddId + "|" + toCompId + "|" + exitType + "|" + exitPointSubtype + "|" + customExitPointId;
            GeneralPerformanceDataHolder holder = exitCallHolders.get(key);
            if (holder == null)
            {
                long componentId = getComponentId();
                IMetricAggregator responseTime = safeGetMetricAggregator(new ComponentExitCallPerformanceCounter(componentId, asyncActivityAddId, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, exitType, exitPointSubtype, toCompId, customExitPointId, exitComponent));
                IMetricAggregator callsPerMin = safeGetMetricAggregator(new ComponentExitCallPerformanceCounter(componentId, asyncActivityAddId, BTPerformanceCounterType.CALLS_PER_MIN, exitType, exitPointSubtype, toCompId, customExitPointId, exitComponent));
                IMetricAggregator errorsPerMin = safeGetMetricAggregator(new ComponentExitCallPerformanceCounter(componentId, asyncActivityAddId, BTPerformanceCounterType.ERRORS_PER_MIN, exitType, exitPointSubtype, toCompId, customExitPointId, exitComponent));
                // Heap allocations get a creator rather than an aggregator. The holder builds its
                // heap aggregator from it on demand.
                IHeapAllocationsAggregatorCreator heapCreator = new ComponentExitCallPerformanceCounterHeapCreator(this).withAsyncActivityAddId(asyncActivityAddId).withExitType(exitType).withExitPointSubtype(exitPointSubtype).withToComponent(toCompId).withComponentIsAForeignAppId(exitComponent);
                holder = new GeneralPerformanceDataHolder(responseTime, callsPerMin, errorsPerMin, heapCreator, null);
                GeneralPerformanceDataHolder existing = exitCallHolders.putIfAbsent(key, holder);
                if (existing != null)
                {
                    holder = existing;
                }
            }
            // A holder created for millisecond calls gets its nanosecond aggregator on the first
            // nanosecond report, even when the holder came from the cache.
            if (isElapsedTimeInNanos && holder.getAvgResponseTimeInNanosAggregator() == null)
            {
                holder.setAvgResponseTimeInNanosAggregator(safeGetMetricAggregator(new ComponentExitCallPerformanceCounter(getComponentId(), asyncActivityAddId, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, exitType, exitPointSubtype, toCompId, customExitPointId, exitComponent)));
            }
            return holder;
        }

        public virtual void reportRegisteredExitCallData(ICurrentTransactionContext context, string asyncActivityAddId, string toCompId, TransactionExitPointType? exitType, string exitPointSubtype, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, ISocketUsageReporter socketUsageReporter, AExitComponent exitComponent, long numHeapAllocations)
        {
            // No custom exit point id, so plain registered calls share one holder per activity,
            // destination, type and subtype.
            GeneralPerformanceDataHolder holder = getRegisteredExitCallPerfDataHolder(asyncActivityAddId, toCompId, exitType, exitPointSubtype, null, isElapsedTimeInNanos, exitComponent);
            holder.reportMetrics(toReportARTAndErrorMetric, timeTaken, 1, isError ? 1 : 0, isElapsedTimeInNanos, timeTaken, timeTaken, socketUsageReporter);
            if (numHeapAllocations > 0 && holder.getNumHeapAllocationsAggregator() != null)
            {
                holder.getNumHeapAllocationsAggregator().report(numHeapAllocations);
            }
        }

        public virtual void reportOOTBCustomRegisteredExitCallData(ICurrentTransactionContext context, string asyncActivityAddId, string toCompId, TransactionExitPointType? exitType, string exitPointName, bool toReportARTAndErrorMetric, int timeTaken, bool isError, bool isElapsedTimeInNanos, ISocketUsageReporter socketUsageReporter, AExitComponent exitComponent)
        {
            // The subtype is the exit type's own name, and exitPointName becomes the custom exit
            // point id. Heap allocations are not reported on this path.
            string exitPointSubtype = EnumHelper.getName<TransactionExitPointType>((int)exitType, exitType);
            GeneralPerformanceDataHolder holder = getRegisteredExitCallPerfDataHolder(asyncActivityAddId, toCompId, exitType, exitPointSubtype, exitPointName, isElapsedTimeInNanos, exitComponent);
            holder.reportMetrics(toReportARTAndErrorMetric, timeTaken, 1, isError ? 1 : 0, isElapsedTimeInNanos, timeTaken, timeTaken, socketUsageReporter);
        }

        /// <summary>
        /// The time an exit call spent on a resource, under the exit call's destination.
        /// </summary>
        public virtual void reportResourceMetric(IResource resource, string metricType, string toCompId, TransactionExitPointType? exitPointType, string asyncActivityAddId, AExitComponent exitComponent, string customExitPointId, string exitPointSubtype, long time)
        {
            // Elapsed time is passed as not in nanoseconds, so resource reports never attach the
            // nanosecond aggregator.
            GeneralPerformanceDataHolder holder = getRegisteredExitCallPerfDataHolder(asyncActivityAddId, toCompId, exitPointType, exitPointSubtype, customExitPointId, false, exitComponent);
            // Passes this holder as the factory, so the resource aggregator is created by
            // createAggregator below under the exit call's path.
            holder.reportResourceMetric(resource, metricType, toCompId, exitPointType, asyncActivityAddId, time, this);
        }

        public virtual IMetricAggregator createAggregator(IResource resource, string metricType, string toCompId, TransactionExitPointType? exitPointType, string asyncActivityAddId)
        {
            CategoryNav categoryNav = new CategoryNav("BTM");
            categoryNav.addMetricLink("Application Summary");
            categoryNav.addMetricLink("Component", System.Convert.ToString(getComponentId()));
            // The Th and Exit Call links are added only when an async activity or exit type is
            // present. Component-wide paths go straight from Component to To.
            if (asyncActivityAddId != null)
            {
                categoryNav.addMetricLink("Th", asyncActivityAddId);
            }
            if (exitPointType.HasValue)
            {
                categoryNav.addMetricLink("Exit Call", EnumHelper.getName<TransactionExitPointType>((int)exitPointType, exitPointType));
            }
            categoryNav.addMetricLink("To", toCompId);
            categoryNav.addMetricLink("Resource", resource.getName());
            return aggregatorFactory.safeGetAggregator(new AgentRawMetricIdentifier(new PerformanceCounter(categoryNav, metricType).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.REGULAR_COUNTER));
        }

        /// <summary>
        /// Transaction monitoring turned off: the component's aggregators are unregistered and
        /// created anew when reported to again.
        /// </summary>
        public virtual void onTransactionMonitorHotDisable()
        {
            // The keys are copied first so entries can be removed while iterating. Each entry is
            // removed before it is unregistered, so no later call gets an unregistered aggregator
            // back from the map.
            foreach (string key in new List<string>(reporters.Keys))
            {
                IMetricAggregator reporter = reporters.remove(key);
                if (reporter != null)
                {
                    aggregatorFactory.unregisterAggregator(reporter);
                }
            }
            foreach (string key in new List<string>(exitCallHolders.Keys))
            {
                GeneralPerformanceDataHolder holder = exitCallHolders.remove(key);
                if (holder != null)
                {
                    // The holder unregisters its own aggregators through the factory; new holders
                    // are created on the next exit call.
                    holder.unregisterAggregators(aggregatorFactory);
                }
            }
        }
    }
}
