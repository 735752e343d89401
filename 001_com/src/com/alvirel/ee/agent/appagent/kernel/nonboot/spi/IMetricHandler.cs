/*
 * Declares metric reporting on top of IDataLifecycleListener: the MetricGenerationService,
 * per-metric reporters, an aggregator factory and direct report calls. These range from average,
 * sum and observation shortcuts to fully specified aggregation and rollup.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
    public interface IMetricHandler : IDataLifecycleListener
    {
        MetricGenerationService getMetricService();

        /// <summary>
        /// All five type arguments are nullable, so null is legal for each. This is the only member
        /// taking a hole-handling type.
        /// </summary>
        IMetricReporter getMetricReporter(string metricName, MetricAggregatorType? aggregatorType, MetricTimeRollupType? timeRollupType, MetricClusterRollupType? clusterRollupType, MetricHoleHandlingType? metricHoleHandlingType);

        void reportAverageMetric(string metricName, long metricValue); 
        void reportSumMetric(string metricName, long metricValue); 
        void reportMetric(string metricName, long metricValue, MetricAggregatorType? aggregator, MetricTimeRollupType? timeRollup, MetricClusterRollupType? clusterRollup);
 
        void reportObservationMetric(string metricName, long metricValue);
        /// <summary>
        /// Overload that also carries count, minimum and maximum alongside the value, plus the same
        /// three nullable rollup types.
        /// </summary>
        void reportMetric(string metricName, long metricValue, long count, long minValue, long maxValue, MetricAggregatorType? aggregatorType, MetricTimeRollupType? timeRollup, MetricClusterRollupType? clusterRollup);
        IMetricReporterFactory getAggregatorFactory();
    }
}
