/*
 * Extends IMetricReporterFactory with aggregateAll and purge. aggregateAll takes a maximum
 * inactive count and a logger and returns RawMetrics. purge takes a single metric identifier.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    public interface IMetricAggregatorFactory : IMetricReporterFactory
    {
        RawMetrics aggregateAll(int maxInactiveAllowed, AlviRel.Log.ILogger logger);
        void purge(AgentRawMetricIdentifier unregisteredMetricIdentifier);
    }
}
