/*
 * Reports agent metrics into a MetricGenerationService. It turns a metric name and its rollup
 * settings into an AgentRawMetricIdentifier and fetches the matching reporter from the service's
 * reporter factory. The average, sum and observation helpers fix the aggregator, time rollup and
 * cluster rollup for common cases and all funnel into reportMetric, which turns reporter type
 * mismatches and metric overflow into logged warnings. hotDisable and hotEnable pass straight
 * through to the same service, which getMetricService also exposes.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.kernel.controller.metrics
{
    public class MetricHandler : IMetricHandler, IDataLifecycleListener
    {
        private readonly MetricGenerationService metricService;

        public MetricHandler(MetricGenerationService metricGenerationService)
        {
            metricService = metricGenerationService;
        }

        public virtual IMetricReporterFactory getAggregatorFactory()
        {
            return metricService.getMetricReporterFactory();
        }

        public virtual IMetricReporter getMetricReporter(string metricName, MetricAggregatorType? aggregatorType,
            MetricTimeRollupType? timeRollupType, MetricClusterRollupType? clusterRollupType,
            MetricHoleHandlingType? metricHoleHandlingType)
        {
            // This public variant lets the caller choose the hole-handling type, unlike the
            // private overload used by the report methods.
            AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier(metricName, aggregatorType,
                timeRollupType, clusterRollupType, metricHoleHandlingType);
            return metricService.getMetricReporterFactory().safeGetAggregator(metricIdentifier);
        }

        public virtual MetricGenerationService getMetricService()
        {
            return metricService;
        }

        public virtual void reportAverageMetric(string metricName, long metricValue)
        {
            // Uses AVERAGE aggregation with AVERAGE time rollup and INDIVIDUAL cluster rollup; of
            // the three helpers, only this one uses INDIVIDUAL.
            MetricAggregatorType? aggregatorType = MetricAggregatorType.AVERAGE;
            MetricTimeRollupType? timeRollup = MetricTimeRollupType.AVERAGE;
            MetricClusterRollupType? clusterRollup =
                MetricClusterRollupType.INDIVIDUAL;

            reportMetric(metricName, metricValue, aggregatorType, timeRollup, clusterRollup);
        }

        public virtual void reportSumMetric(string metricName,
            long metricValue)
        {
            // Uses SUM for both aggregation and time rollup, with COLLECTIVE cluster rollup.
            MetricAggregatorType? aggregatorType = MetricAggregatorType.SUM;
            MetricTimeRollupType? timeRollup = MetricTimeRollupType.SUM;
            MetricClusterRollupType? clusterRollup =
                MetricClusterRollupType.COLLECTIVE;

            reportMetric(metricName, metricValue, aggregatorType, timeRollup, clusterRollup);
        }

        public virtual void reportObservationMetric(string metricName,
            long metricValue)
        {
            // Uses OBSERVATION aggregation with CURRENT time rollup; this is the only helper whose
            // time rollup differs from its aggregator type.
            MetricAggregatorType? aggregatorType = MetricAggregatorType.OBSERVATION;
            MetricTimeRollupType? timeRollup = MetricTimeRollupType.CURRENT;
            MetricClusterRollupType? clusterRollup =
                MetricClusterRollupType.COLLECTIVE;
            reportMetric(metricName, metricValue, aggregatorType, timeRollup, clusterRollup);
        }

        /// <summary>
        /// Reports a value together with its count, min and max in one call. Reporter lookup and
        /// exception handling are the same as in the single-value overload below.
        /// </summary>
        public virtual void reportMetric(string metricName, long metricValue, long count, long minValue, long maxValue,
            MetricAggregatorType? aggregatorType, MetricTimeRollupType? timeRollup,
            MetricClusterRollupType? clusterRollup)
        {
            // don't want to make callers having to catch agent exceptions, though those
            // exceptions are desirable.
            try
            {
                IMetricReporter reporter =
                    getMetricReporter(metricName, aggregatorType, timeRollup, clusterRollup);
                // The guard avoids building the interpolated string when debug logging is off.
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Reporting Metric Name [{metricName}] Value [{metricValue}]");
                }
                reporter.report(metricValue, count, minValue, maxValue);
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, $"Metric Reporter type mismatch for metric [{metricName}]");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, $"Metric Size exceeded, could not create reporter for [{metricName}]");
            }
        }

        public virtual void reportMetric(string metricName, long metricValue, MetricAggregatorType? aggregatorType,
            MetricTimeRollupType? timeRollup, MetricClusterRollupType? clusterRollup)
        {
            // don't want to make callers having to catch agent exceptions, though those
            // exceptions are desirable.
            try
            {
                IMetricReporter reporter =
                    getMetricReporter(metricName, aggregatorType, timeRollup, clusterRollup);
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Reporting Metric Name [{metricName}] Value [{metricValue}]");
                }
                // If the lookup throws one of the two caught exceptions, report is never called
                // and the value is lost after the warning. Any other exception reaches the caller.
                reporter.report(metricValue);
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, $"Metric Reporter type mismatch for metric [{metricName}]");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, $"Metric Size exceeded, could not create reporter for [{metricName}]");
            }
        }

        private IMetricReporter getMetricReporter(string metricName, MetricAggregatorType? aggregatorType,
            MetricTimeRollupType? timeRollup, MetricClusterRollupType? clusterRollup)
        {
            // Every report method goes through here, so their hole handling is always
            // REGULAR_COUNTER.
            AgentRawMetricIdentifier metricIdentifier = new AgentRawMetricIdentifier(metricName, aggregatorType,
                timeRollup, clusterRollup, MetricHoleHandlingType.REGULAR_COUNTER);
            return getAggregatorFactory().safeGetAggregator(metricIdentifier);
        }

        public virtual void hotDisable()
        {
            // Only delegates to the service; this class keeps no enabled or disabled state of its
            // own.
            metricService.hotDisable();
        }

        public virtual void hotEnable()
        {
            metricService.hotEnable();
        }

        /// <summary>
        /// Static and shared by all instances; although declared last, it is initialised before its
        /// first use.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.METRICS.MetricHandler");
    }
}
