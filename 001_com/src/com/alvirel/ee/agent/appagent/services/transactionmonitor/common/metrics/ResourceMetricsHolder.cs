namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System;
	using AlviRel.Log;
	using AlviRel.Utils.Collections;
	using IResource = com.alvirel.ee.agent.appagent.services.resources.spi.IResource;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
	using EnumHelper = com.alvirel.ee.util.enums.EnumHelper;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// This class holds all the metrics configured for resources. It has mapping from Resource and the Metric Type
	/// to the corresponding time aggregator
	/// 
	/// All the methods are reentrant. Only map reporterFilter operations are thread safe. Aggregators themselves may not
	/// be thread safe
	/// </summary>
	public class ResourceMetricsHolder
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm." + typeof(ResourceMetricsHolder).Name);

		private readonly ConcurrentMap<IResource, ConcurrentMap<string, IMetricAggregator>> mapOfResourceNameToTimeAggregators;

		public ResourceMetricsHolder()
		{
			mapOfResourceNameToTimeAggregators = new ADConcurrentHashMap<IResource, ConcurrentMap<string, IMetricAggregator>>();
		}

		/// <summary>
		/// Reports time spent to the time aggregator for the metricType for the corresonding resource
		/// </summary>
		/// <param name="resource">
		///            the resource for which the time is being reported </param>
		/// <param name="metricType">
		///            the type of metric for which the reporting is being done. e.g. EXECUTION_TIME, ERROR, RESPONSE_CODE </param>
		/// <param name="time">
		///            the time in milliseconds of the resource usage </param>
		internal virtual void reportResourceMetric(IResource resource, string metricType, string compId, TransactionExitPointType? exitPointType, string asyncActivityAddId, long time, IResourceMetricAggregatorFactory metricAggregatorFactory)
		{
			// The trace message is built only when tracing is enabled, so the formatting cost is
			// skipped otherwise; resource.ToString() here throws on a null resource before any map
			// lookup.
			if (logger.IsTraceEnabled)
			{
				logger.Trace(string.Format("reportResourceMetric() called for resource=\"{0}\" metricType=\"{1}\" exitPointType={2} time={3:D}", resource.ToString(), metricType != null ? metricType : "null", exitPointType.HasValue ? EnumHelper.getName<TransactionExitPointType>((int)exitPointType.Value, exitPointType) : "null", time));
			}
			ConcurrentMap<string, IMetricAggregator> mapOfMetricNameToTimeAggregator = mapOfResourceNameToTimeAggregators.@get(resource);

			// Two threads can both miss on the same resource; putIfAbsent lets only one inner map
			// win and the loser adopts it, so no reports are split across two maps.
			if (mapOfMetricNameToTimeAggregator == null)
			{
				mapOfMetricNameToTimeAggregator = new ADConcurrentHashMap<string, IMetricAggregator>();
				ConcurrentMap<string, IMetricAggregator> returnedAggregator = mapOfResourceNameToTimeAggregators.putIfAbsent(resource, mapOfMetricNameToTimeAggregator);
				if (returnedAggregator != null)
				{
					mapOfMetricNameToTimeAggregator = returnedAggregator;
				}
			}
			// Failures from the factory or the aggregator are logged, not thrown, so a metric
			// fault never reaches the monitored call.
			try
			{
				IMetricAggregator timeAggregator = mapOfMetricNameToTimeAggregator.@get(metricType);
				if (timeAggregator == null)
				{
					// The factory may run more than once under contention; only the aggregator
					// that putIfAbsent stores is kept, and the extra one is dropped without ever
					// being reported to.
					timeAggregator = metricAggregatorFactory.createAggregator(resource, metricType, compId, exitPointType, asyncActivityAddId);
					IMetricAggregator exists = mapOfMetricNameToTimeAggregator.putIfAbsent(metricType, timeAggregator);
					if (exists != null)
					{
						timeAggregator = exists;
					}
				}
				// The aggregator is looked up by metric type alone within the resource, so the
				// first call's compId, exit point and async id fix the aggregator for every later
				// call with that pair.
				timeAggregator.report(time);
			}
			catch (Exception e)
			{
				logger.Error(e, $"\"{e.ToString()}\" caught attempting to report resource metric \"{metricType}\" for resource \"{resource.getName()}\"");
			}
		}
	}

}
