/*
 * Counts agent internal errors into an "Internal Errors per Minute" metric under the Agent /
 * Internal Errors path. The aggregator factory is taken once in the constructor; the aggregator
 * itself is created on the first increment and kept.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller.metrics;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.metrics.boot;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class InternalErrorMetricHolder
	{
		internal static ILogger logger = new LazyLogger("com.alvirel.tm.error.InternalErrorMetricHolder");
		private volatile IMetricAggregator epmInternalErrorsAggregator = null;
		private readonly IMetricReporterFactory metricAggregatorFactory;

		internal InternalErrorMetricHolder(MetricGenerationServiceFactory metricGenerationServiceFactory)
		{
			metricAggregatorFactory = metricGenerationServiceFactory.getMetricGenerationService().getMetricAggregatorFactory();
		}

		internal virtual void incrementInternalErrorCount(long incrementValue)
		{
			// If creation fails, this increment is dropped and the next call tries again, since
			// the field stays null.
			if (epmInternalErrorsAggregator == null)
			{
				epmInternalErrorsAggregator = getEPMMetricAggregator("Internal Errors per Minute");
				if (epmInternalErrorsAggregator == null)
				{
					return;
				}
			}
			epmInternalErrorsAggregator.report(incrementValue);
		}

		private IMetricAggregator getEPMMetricAggregator(string metricName)
		{
			CategoryNav categoryNav = new CategoryNav("Agent");
			categoryNav.addMetricLink("Internal Errors");
			// Reported values are summed, time rollups averaged, cluster rollups collective, and
			// holes handled as a rate counter.
			AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier((new PerformanceCounter(categoryNav, metricName)).getStringRepresentation(), MetricAggregatorType.SUM, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, MetricHoleHandlingType.RATE_COUNTER);
			try
			{
				return metricAggregatorFactory.safeGetAggregator(metricIdentifier);
			}
			catch (Exception ex)
			{
				logger.Warn(ex, "Failed to create metric aggregator for internal error count");
			}
			return null;
		}
	}
}
