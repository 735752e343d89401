/*
 * Registry of metric aggregators keyed by AgentRawMetricIdentifier. New aggregators are created
 * from a nullable MetricAggregatorType. They are registered and unregistered by identifier, and
 * derived aggregators have their own register and unregister pair. Lookups use getAggregator or
 * safeGetAggregator, which has an overload that also takes duplicateNames identifiers.
 * clearAllAggregators and getRegisteredMetrics work on the whole set.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.appagent.kernel.spi;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
    public interface IMetricReporterFactory
    {
        IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier);
        IMetricAggregator safeGetAggregator(AgentRawMetricIdentifier metricIdentifier, AgentRawMetricIdentifier[] duplicateNames);
        IMetricAggregator createAggregator(MetricAggregatorType? type);
        /// <summary>
        /// Registration returns an IMetricAggregator rather than void, so the caller gets an
        /// aggregator back.
        /// </summary>
        IMetricAggregator registerAggregator(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator);
        void unregisterAggregator(AgentRawMetricIdentifier metricIdentifier);
        /// <summary>
        /// This overload unregisters by aggregator instance, for callers that do not have the
        /// identifier.
        /// </summary>
        void unregisterAggregator(IMetricAggregator aggregator);
        IMetricAggregator registerDerivedAggregator(AgentRawMetricIdentifier metricIdentifier, IMetricAggregator metricAggregator);
        IMetricAggregator unregisterDerivedAggregator(AgentRawMetricIdentifier metricIdentifier);
        IMetricAggregator getAggregator(AgentRawMetricIdentifier metricIdentifier);
        void clearAllAggregators();
        AgentRawMetricIdentifier[] getRegisteredMetrics();
    }
}
