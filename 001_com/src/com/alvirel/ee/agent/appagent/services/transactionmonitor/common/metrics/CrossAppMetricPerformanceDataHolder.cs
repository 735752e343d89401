namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;

	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using IMetricReporterFactory = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Is a global map of IMetricAggregator "performance counters" for cross app (or intra app) data.
	/// In other words: Stores aggregators based on the backend type, component id and metric type.
	/// (i.e. discerns between, response/error/calls for a specific component and exit point type).
	/// In our Agent, "performance counters" aggregate a performance metric over count that has a constant identifier.
	/// This allows us to report small metric lines rather than the performance counter's multiple outputs
	/// (like mean/sum).
	/// </summary>
	public class CrossAppMetricPerformanceDataHolder : IBTDataLifecycleListener
	{
		/// <summary>
		/// Keeps the average response time, calls and errors aggregators for one exit component,
		/// exit type and subtype.
		/// </summary>
		private readonly IMetricReporterFactory aggregatorFactory;
		private readonly ADConcurrentHashMap<CrossAppPerformanceCounter, IMetricAggregator> crossAppPerformanceData = new ADConcurrentHashMap<CrossAppPerformanceCounter, IMetricAggregator>();
		private readonly TransactionExitPointType? type;
		private readonly string exitPointSubtype;
		private readonly AExitComponent exitComponent;

		internal CrossAppMetricPerformanceDataHolder(IMetricReporterFactory aggregatorFactory, TransactionExitPointType? type, string exitPointSubtype, AExitComponent exitComponent)
		{
			this.aggregatorFactory = aggregatorFactory;
			this.exitComponent = exitComponent;
			this.type = type;
			this.exitPointSubtype = exitPointSubtype;
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			crossAppPerformanceData.clear();
			// Clearing the holder together with the map makes the next getPerformanceDataHolder
			// rebuild it from new aggregators, rather than keep the ones the map no longer holds.
			perfDataHolder = null;
		}

		public virtual void onTransactionMonitorHotEnable()
		{
		}

		private volatile GeneralPerformanceDataHolder perfDataHolder;

		/// <summary>
		/// Double-checked creation on a volatile field. The holder is built at most once until the
		/// next hot-disable.
		/// </summary>
		internal virtual GeneralPerformanceDataHolder getPerformanceDataHolder()
		{
			if (perfDataHolder == null)
			{
				lock (this)
				{
					if (perfDataHolder == null)
					{
						perfDataHolder = createCrossAppDataHolder();
					}
				}
			}
			return perfDataHolder;
		}

		private GeneralPerformanceDataHolder createCrossAppDataHolder()
		{
			IMetricAggregator avgResponse = safeGetMetricAggregator(new CrossAppPerformanceCounter(exitComponent, type, exitPointSubtype, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME));
			IMetricAggregator calls = safeGetMetricAggregator(new CrossAppPerformanceCounter(exitComponent, type, exitPointSubtype, BTPerformanceCounterType.CALLS_PER_MIN));
			IMetricAggregator errors = safeGetMetricAggregator(new CrossAppPerformanceCounter(exitComponent, type, exitPointSubtype, BTPerformanceCounterType.ERRORS_PER_MIN));
			return new GeneralPerformanceDataHolder(avgResponse, calls, errors);
		}

		/// <summary>
		/// Returns the cached aggregator for an equal counter, or fetches one from the factory and
		/// caches it.
		/// </summary>
		private IMetricAggregator safeGetMetricAggregator(CrossAppPerformanceCounter counter)
		{
			IMetricAggregator aggregator = crossAppPerformanceData.get(counter);
			if (aggregator == null)
			{
				aggregator = aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
				// This plain put is called only under the lock in getPerformanceDataHolder, so no
				// second thread races on it.
				crossAppPerformanceData.put(counter, aggregator);
			}
			else
			{
				// The passed counter duplicates the cached key and is not stored, so it is marked
				// recyclable.
				counter.setCanRecycle(true);
			}
			return aggregator;
		}
	}
}
