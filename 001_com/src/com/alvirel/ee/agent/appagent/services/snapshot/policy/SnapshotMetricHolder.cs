/*
 * Creates three metric aggregators for snapshot segment trimming (trimmed count, total count and
 * time) under the "Agent" category with the "Agent Channels" link, all built through the handler's
 * aggregator factory. The report methods send values to whichever aggregators exist and always log
 * a trace line. If creating the aggregators fails, those fields stay null and reporting just logs.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
    /// <summary>
    /// This class handles reporting of metrics related to the snapshot service.
    /// These metrics relate to segment trimming (expired segments).
    /// </summary>
    public class SnapshotMetricHolder
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.SnapshotMetricHolder");

        private const string RSD_TRIM_COUNT = "RSD Trim Count";

        private const string RSD_TOTAL_COUNT = "RSD Total Count";

        private const string RSD_TRIM_MICROS = "RSD Trim Microseconds";

        private readonly IMetricHandler metricHandler;

        private IMetricAggregator timeMetricAggregator;

        private IMetricAggregator trimCountMetricAggregator;

        private IMetricAggregator totalCountMetricAggregator;

        public SnapshotMetricHolder(IMetricHandler metricHandler)
        {
            this.metricHandler = metricHandler;

            // Any exception during creation is logged and swallowed; aggregators created before
            // the failure are kept and later ones remain null.
            try
            {
                CategoryNav metricPrefix = new CategoryNav("Agent");
                metricPrefix.addMetricLink("Agent Channels");
                IMetricReporterFactory reporterFactory = metricHandler.getAggregatorFactory();
                trimCountMetricAggregator = createMetricAggregator(RSD_TRIM_COUNT, metricPrefix, reporterFactory);
                totalCountMetricAggregator = createMetricAggregator(RSD_TOTAL_COUNT, metricPrefix, reporterFactory);
                timeMetricAggregator = createMetricAggregator(RSD_TRIM_MICROS, metricPrefix, reporterFactory);
                logger.Info("Created metric aggregators");
            }
            catch (Exception e)
            {
                logger.Warn(e, "Failed to create metric aggregators");
            }
        }

        private IMetricAggregator createMetricAggregator(string metricName, CategoryNav metricPrefix, IMetricReporterFactory reporterFactory)
        {
            // Each metric averages its values both per aggregation and per time rollup, is kept
            // per node rather than rolled up across the cluster, and handles gaps as a rate
            // counter.
            AgentRawMetricIdentifier identifier = new AgentRawMetricIdentifier(new PerformanceCounter(metricPrefix, metricName).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.RATE_COUNTER);
            return reporterFactory.safeGetAggregator(identifier);
        }

        /// <summary>
        /// Null checks let reporting proceed when aggregator creation failed or the factory
        /// returned null.
        /// </summary>
        public virtual void reportTrimmingStats(int nTrimmed, int nTotal)
        {
            if (trimCountMetricAggregator != null)
            {
                trimCountMetricAggregator.report(nTrimmed);
            }
            if (totalCountMetricAggregator != null)
            {
                totalCountMetricAggregator.report(nTotal);
            }
            logger.Trace($"Reporting having trimmed {nTrimmed} segments out of {nTotal}");
        }

        public virtual void reportTrimmingTime(int timeNanos)
        {
            // Integer division truncates: 2,500,999 ns is reported as 2,500 microseconds.
            int microseconds = timeNanos / 1000;
            if (timeMetricAggregator != null)
            {
                timeMetricAggregator.report(microseconds);
            }
            logger.Trace($"Reporting having spent {microseconds} microseconds on segment trimming");
        }

    }

}
