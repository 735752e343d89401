/*
 * Extends the reporter factory with two operations: aggregateAll, which builds RawMetrics from
 * every aggregator while bounding inactivity by maxInactiveAllowed, and purge, which drops a
 * single identifier.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
	public interface IMetricAggregatorFactory : IMetricReporterFactory
	{

		RawMetrics aggregateAll(int maxInactiveAllowed, ILogger logger);

		void purge(AgentRawMetricIdentifier unregisteredMetricIdentifier);

	}

}
