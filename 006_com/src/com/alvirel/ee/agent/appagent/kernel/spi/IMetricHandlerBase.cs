using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using yn = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;
using ya = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporter;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// Simple API provided to the boot strap components and now the AppAgent services to report metrics.
	/// 
	/// Metrics reported are reporting into a single Agent Service that then passes it onto the Controller.
	/// </summary>
	public interface IMetricHandlerBase
	{

		/// <summary>
		/// Every type argument is nullable, so the aggregator, either rollup and hole handling may
		/// each be left unset.
		/// </summary>
		ya getMetricReporter(String metricName, yn? aggregatorType, com.alvirel.ee.controller.api.constants.MetricTimeRollupType? timeRollupType, com.alvirel.ee.controller.api.constants.MetricClusterRollupType? clusterRollupType, com.alvirel.ee.controller.api.constants.MetricHoleHandlingType? metricHoleHandlingType);

		void reportAverageMetric(String metricName, long metricValue);

		void reportSumMetric(String metricName, long metricValue);

		/// <summary>
		/// Typed counterpart of IMetricAndEventReporter.reportMetric, which takes these values as
		/// strings.
		/// </summary>
		void reportMetric(String metricName, long metricValue, yn? aggregator, com.alvirel.ee.controller.api.constants.MetricTimeRollupType? timeRollup, com.alvirel.ee.controller.api.constants.MetricClusterRollupType? clusterRollup);

		/// <summary>
		/// Report an observed metric with the given name and the observed value. </summary>
		/// <param name="metricName">  The metric to set </param>
		/// <param name="metricValue">  The metric value to set </param>
		void reportObservationMetric(String metricName, long metricValue);

		com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.IMetricAggregatorFactory getAggregatorFactory();
	}
}
