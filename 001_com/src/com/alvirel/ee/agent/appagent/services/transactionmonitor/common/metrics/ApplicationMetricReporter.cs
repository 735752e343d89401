/*
 * Takes transaction, error, socket, message, resource and diagnostic-data events and passes each
 * value to a reporter from one ApplicationPerformanceDataHolder, which the constructor builds from
 * the metric service's aggregator factory and the configuration channel. Per-transaction counters
 * skip continuing transactions and background tasks, so only the originating foreground part is
 * counted. Diagnostic-data values take a separate path: the enum is mapped to a type name, a
 * counter keyed by type name, ID and counter type is built, and the holder resolves it to an
 * aggregator, which is null when registration fails. Hot enable and disable events pass straight
 * through to the holder.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{

	public class ApplicationMetricReporter : IBTDataLifecycleListener
	{
		private const int NO_VALUE = 0;
		private const int INCREMENT_VALUE = 1;

		/// <summary>
		/// Every reporter and aggregator used here comes from this holder, and the class keeps no
		/// other state.
		/// </summary>
		private readonly ApplicationPerformanceDataHolder appDataHolder;

		public ApplicationMetricReporter(MetricHandler metricService, IConfigurationChannel configManager)
		{
			this.appDataHolder = new ApplicationPerformanceDataHolder(metricService.getAggregatorFactory(), configManager);
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			appDataHolder.onTransactionMonitorHotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			appDataHolder.onTransactionMonitorHotEnable();
		}

		public virtual void addToApplicationLoadOccurrence(int timeTaken, ICurrentTransactionContext context)
		{
			// Continuations and background tasks add no calls, response time, errors or socket
			// stats here.
			if (!context.isContinuingTransaction() && !context.isBackgroundTask())
			{
				// CALLS PER MIN
				appDataHolder.getCallsPerMinReporter().report(1, true);
				// RESPONSE TIME
				appDataHolder.getResponseTimeReporter().report(timeTaken, true);

				// An errored transaction adds one to errors per minute on top of its call and
				// response time.
				if (context.getDataHandler().hasError())
				{
					this.addToApplicationErrorOccurrence();
				}

				// The six socket values are reported only when the context says stats are
				// available, the same set that addSocketCounters reports.
				if (context.areStatsAvailable())
				{
					appDataHolder.getNumSocketReadsReporter().report(context.getNumSocketReads());
					appDataHolder.getSocketReadTimeReporter().report(context.getSocketReadTime());
					appDataHolder.getNumSocketBytesReadReporter().report(context.getSocketReadBytes());
					appDataHolder.getNumSocketWritesReporter().report(context.getNumSocketWrites());
					appDataHolder.getSocketWriteTimeReporter().report(context.getSocketWriteTime());
					appDataHolder.getNumSocketBytesWrittenReporter().report(context.getSocketWriteBytes());
				}
			}
		}

		public virtual void addToApplicationHeapAllocations(long numHeapAllocations, ICurrentTransactionContext context)
		{
			// The holder may return no heap allocations reporter, in which case the value is
			// dropped. The context argument is not read.
			if (appDataHolder.getHeapAllocationsReporter() != null)
			{
				appDataHolder.getHeapAllocationsReporter().report(numHeapAllocations);
			}
		}

		public virtual void addToInfrastructureErrorOccurrence(int count)
		{
			appDataHolder.getInfrastructureErrorsPerMinReporter().report(count);
		}

		public virtual void addToApplicationErrorOccurrence()
		{
			appDataHolder.getErrorsPerMinReporter().report(1);
		}

		/// <summary>
		/// Maps the enum to the path segment used in the counter. A null or any other value throws
		/// ArgumentException, so every public method that takes a type fails for it rather than
		/// reporting.
		/// </summary>
		private string getADDTypeName(ApplicationDiagnosticDataType? type)
		{
			if (ApplicationDiagnosticDataType.TRACKED_OBJECT.Equals(type))
			{
				return "Tracked Object";
			}
			else if (ApplicationDiagnosticDataType.MEMORY.Equals(type))
			{
				return "Memory";
			}
			else if (ApplicationDiagnosticDataType.COLLECTIONS.Equals(type))
			{
				return "Collection";
			}
			else
			{
				throw new System.ArgumentException("Unknown ADD Type " + type);
			}
		}

		/// <summary>
		/// Each report method pairs a type name with a fixed counter type. Values with the same
		/// type, ID and counter type produce equal counters and go through the same lookup.
		/// </summary>
		public virtual void reportCollectionSize(ApplicationDiagnosticDataType? type, long diagnosticDataID, long collectionSize)
		{
			reportADDValue(getADDTypeName(type), diagnosticDataID, collectionSize, BTPerformanceCounterType.COLLECTION_SIZE);
		}

		public virtual void reportDeepSize(ApplicationDiagnosticDataType? type, long diagnosticDataID, long size)
		{
			reportADDValue(getADDTypeName(type), diagnosticDataID, size, BTPerformanceCounterType.DEEP_SIZE);
		}

		public virtual void reportGrowthFactor(ApplicationDiagnosticDataType? type, long diagnosticDataID, long growthFactor)
		{
			reportADDValue(getADDTypeName(type), diagnosticDataID, growthFactor, BTPerformanceCounterType.GROWTH_FACTOR);
		}

		public virtual void reportShallowSize(ApplicationDiagnosticDataType? type, long diagnosticDataID, long size)
		{
			reportADDValue(getADDTypeName(type), diagnosticDataID, size, BTPerformanceCounterType.SHALLOW_SIZE);
		}

		/// <summary>
		/// Removal builds a counter from the same three values that were used when reporting.
		/// </summary>
		public virtual void unregisterShallowSizeADDAggregator(ApplicationDiagnosticDataType? type, long diagnosticDataID)
		{
			unregisterADDAggregator(getADDTypeName(type), diagnosticDataID, BTPerformanceCounterType.SHALLOW_SIZE);
		}

		public virtual void reportInstanceCount(ApplicationDiagnosticDataType? type, long diagnosticDataID, long count)
		{
			reportADDValue(getADDTypeName(type), diagnosticDataID, count, BTPerformanceCounterType.INSTANCE_COUNT);
		}

		public virtual void unregisterInstanceCountADDAggregator(ApplicationDiagnosticDataType? type, long diagnosticDataID)
		{
			unregisterADDAggregator(getADDTypeName(type), diagnosticDataID, BTPerformanceCounterType.INSTANCE_COUNT);
		}

		public virtual void reportError(long diagnosticDataID, int occurrence)
		{
			// Errors use the fixed type name "Error" instead of the enum mapping, so this call
			// never throws over the type.
			reportADDValue("Error", diagnosticDataID, occurrence, BTPerformanceCounterType.ERRORS_PER_MIN);
		}

		public virtual void addToWarningScorecardCounter(ICurrentTransactionContext context)
		{
			// Each scorecard and stall call adds one and applies the same continuation and
			// background exclusion as addToApplicationLoadOccurrence.
			if (context.isContinuingTransaction() || context.isBackgroundTask())
			{
				return;
			}
			appDataHolder.getWarningScorecardReporter().report(INCREMENT_VALUE);
		}

		public virtual void addToCriticalScorecardCounter(ICurrentTransactionContext context)
		{
			if (context.isContinuingTransaction() || context.isBackgroundTask())
			{
				return;
			}
			appDataHolder.getCriticalScorecardReporter().report(INCREMENT_VALUE);
		}

		public virtual void addToApplicationStalls(ICurrentTransactionContext context)
		{
			if (context.isContinuingTransaction() || context.isBackgroundTask())
			{
				return;
			}
			appDataHolder.getStallReporter().report(INCREMENT_VALUE);
		}

		public virtual void reportEndToEndMessageTime(long timeTaken)
		{
			// One message adds one to messages per minute and its time to end-to-end time, with no
			// transaction filter.
			appDataHolder.getMessagesPerMinReporter().report(INCREMENT_VALUE);
			appDataHolder.getEndToEndTimeReporter().report(timeTaken);
		}

		public virtual void addToSlowMessagesProcessed()
		{
			appDataHolder.getNoOfSlowMessagesReporter().report(INCREMENT_VALUE);
		}

		public virtual void addSocketCounters(ISocketUsageReporter socketUsageReporter)
		{
			// Reports the same six socket values as addToApplicationLoadOccurrence, but from a
			// standalone socket reporter and without the continuation or background check.
			if (socketUsageReporter.areStatsAvailable())
			{
				appDataHolder.getNumSocketReadsReporter().report(socketUsageReporter.getNumSocketReads());
				appDataHolder.getSocketReadTimeReporter().report(socketUsageReporter.getSocketReadTime());
				appDataHolder.getNumSocketBytesReadReporter().report(socketUsageReporter.getSocketReadBytes());
				appDataHolder.getNumSocketWritesReporter().report(socketUsageReporter.getNumSocketWrites());
				appDataHolder.getSocketWriteTimeReporter().report(socketUsageReporter.getSocketWriteTime());
				appDataHolder.getNumSocketBytesWrittenReporter().report(socketUsageReporter.getSocketWriteBytes());
			}
		}

		private void reportADDValue(string diagnosticDataType, long diagnosticDataID, long value, BTPerformanceCounterType? counterType)
		{
			IMetricAggregator aggregator = getADDAggregator(diagnosticDataType, diagnosticDataID, counterType);
			// A null aggregator comes from a logged type mismatch or overflow in getADDAggregator,
			// and the value is then silently dropped.
			if (aggregator != null)
			{
				aggregator.report(value);
			}
		}

		public virtual IMetricAggregator getDeepSizeAggregator(ApplicationDiagnosticDataType? type, long diagnosticDataID)
		{
			return getADDAggregator(getADDTypeName(type), diagnosticDataID, BTPerformanceCounterType.DEEP_SIZE);
		}

		public virtual IMetricAggregator getCollectionSizeAggregator(ApplicationDiagnosticDataType? type, long diagnosticDataID)
		{
			return getADDAggregator(getADDTypeName(type), diagnosticDataID, BTPerformanceCounterType.COLLECTION_SIZE);
		}

		public virtual IMetricAggregator getADDAggregator(string diagnosticDataType, long diagnosticDataID, BTPerformanceCounterType? counterType)
		{

			// Builds a new counter on every call and hands it to the holder. Counters from equal
			// type, name and ID values compare equal.
			AppDiagnosticDataPerformanceCounter counter = new AppDiagnosticDataPerformanceCounter(counterType, diagnosticDataType, diagnosticDataID);
			IMetricAggregator aggregator;
			try
			{
				// Only type mismatch and metric overflow are caught. Each is logged as a warning
				// and turned into null, so callers must check the result, and other exceptions
				// propagate.
				aggregator = appDataHolder.getADDAggregator(counter);
			}
			catch (MetricReporterTypeMismatchException ex)
			{
				logger.Warn($" In ApplicationMetricReporter.getDeepSizeAggregator :: Metric Reporter type mismatch for metric [{counter.ToString()}]{ex}");
				return null;
			}
			catch (MetricOverflowException ex)
			{
				logger.Warn($"In ApplicationMetricReporter.getDeepSizeAggregator :: Metric Size exceeded, could not create reporter for [{counter.ToString()}]{ex}");
				return null;
			}
			return aggregator;
		}

		/// <summary>
		/// This is required for unregistering shallowsize aggregator for jvm object types which are not found in the runtime, Previously it was added to reporter list forcing to report 0 values. Now we unregister it thereby not reporting any value at all.
		/// </summary>
		protected internal virtual void unregisterADDAggregator(string diagnosticDataType, long diagnosticDataID, BTPerformanceCounterType? counterType)
		{
			// Built exactly as in getADDAggregator, so it equals the counter used when the
			// aggregator was obtained.
			AppDiagnosticDataPerformanceCounter counter = new AppDiagnosticDataPerformanceCounter(counterType, diagnosticDataType, diagnosticDataID);
			appDataHolder.unregisterADDAggregator(counter);
		}

		public virtual void addToNormalAverageResponseTimeCounter(int timeTaken, ICurrentTransactionContext context)
		{
			// Uses the same filter as addToApplicationLoadOccurrence, so only originating
			// foreground transactions feed normal response time.
			if (context.isContinuingTransaction() || context.isBackgroundTask())
			{
				return;
			}

			appDataHolder.getNormalResponseTimeReporter().report(timeTaken, true);
		}

		public virtual void addToHttpErrorCount(int count)
		{
			appDataHolder.getHttpErrorsPerMinuteReporter().report(count);
		}

		public virtual void addToErrorPageCount(int count)
		{
			appDataHolder.getErrorPageRedirectsPerMinuteReporter().report(count);
		}

		public virtual void addToExceptionCount(int count)
		{
			appDataHolder.getExceptionsPerMinuteReporter().report(count);
		}

		public virtual void incrementResource(IResource resource, string toCompId, string metricType, long timeTaken)
		{
			appDataHolder.incrementResource(resource, toCompId, metricType, timeTaken);
		}

		/// <summary>
		/// This method should be added to all exit calls which need to be processed after transaction completion
		/// </summary>
		public virtual void updateResourceMetricsForTranEnd(ResourceUsageHolder resourceUsageHolder)
		{
			// Maps each resource to a map of metric type key to accumulated time.
			ADMap<IResource, ADMap<string, ADLong>> resourceToComponentIdToTime = resourceUsageHolder.getMapOfResourceUsage();

			// A null map means no usage was recorded, so there is nothing to report.
			if (resourceToComponentIdToTime == null)
			{
				return;
			}
			foreach (IResource resource in resourceToComponentIdToTime.Keys)
			{//Resource to ComponentID to ADLong(Time)
				ADMap<string, ADLong> componentIdToTimeMap = resourceToComponentIdToTime.get(resource);
				foreach (string metricTypeKey in componentIdToTimeMap.Keys)
				{
					ADLong time = componentIdToTimeMap.get(metricTypeKey);
					// Every entry is reported under this service's component ID instead of a
					// per-entry one. If the ADLong holds no value, .Value throws
					// InvalidOperationException.
					incrementResource(resource, TransactionMonitoringService.getComponentIDString(), metricTypeKey, time.get().Value);
				}
			}
		}

		/// <summary>
		/// This is generally added when this thread is going to wait for a free thread in the requested Threadpool
		/// </summary>
		public virtual void incrementTimeWaitingForThreadPool(IThreadPoolResource resource, string componentId, long timeTaken)
		{
			appDataHolder.incrementTimeWaitingForThreadPool(resource, componentId, timeTaken);
		}

		public virtual void incrementTimeRunningOnThreadPool(IThreadPoolResource resource, string componentId, long timeTaken)
		{
			appDataHolder.incrementTimeRunningOnThreadPool(resource, componentId, timeTaken);
		}

		/// <summary>
		/// Shared by all instances and used only for the two warnings in getADDAggregator.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.ApplicationMetricReporter");
	}
}
