/*
 * Computes response-time percentiles for one business transaction and publishes each percentile as
 * its own registered metric. The constructor picks a percentile algorithm from the configured
 * method, then registers one aggregator per configured percentile with the reporter factory. Each
 * one is taken from the algorithm by position, so the order of the configured values links each
 * metric identifier to its slot in the algorithm. Samples passed to report feed the shared
 * algorithm, and unregisterMetrics removes every identifier this instance registered. Synchronized
 * methods lock on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.metrics.boot;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public class PercentileAggregator
    {
        private readonly ILogger loggerForPercentileDebug;
        private readonly IMetricReporterFactory aggregatorFactory;
        private readonly PercentileMethod? percentileMethod;
        private readonly PercentileConfiguration configuration;
        /// <summary>
        /// Single algorithm instance shared by report and by all per-percentile aggregators
        /// registered from it.
        /// </summary>
        private readonly APercentileAlgorithm aggregatorDelegate;
        private readonly long btId;

        /// <summary>
        /// Maps each registered metric identifier to the aggregator the factory returned, so
        /// unregisterMetrics knows which identifiers to remove.
        /// </summary>
        private ADHashMap<AgentRawMetricIdentifier, IMetricAggregator> registeredAggregators;

        public PercentileAggregator(ILogger loggerForPercentileDebug, PercentileConfiguration configuration, PercentileMethod? percentileMethod, IMetricReporterFactory aggregatorFactory, long btId)
        {
            this.loggerForPercentileDebug = loggerForPercentileDebug;
            this.configuration = configuration;
            this.aggregatorFactory = aggregatorFactory;
            this.percentileMethod = percentileMethod;
            this.btId = btId;
            // configure must run before registerMetrics, because registration asks
            // aggregatorDelegate for its per-percentile aggregators.
            aggregatorDelegate = configure();
            registerMetrics();
        }

        /// <summary>
        /// Feeds one sample to the shared algorithm, which updates every percentile at once.
        /// </summary>
        public virtual void report(long number)
        {
            aggregatorDelegate?.report(number);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private APercentileAlgorithm configure()
        {
            float[] percentVals = configuration.getPercentileValues();
            // Scales each configured percentile into a fraction in place, for example 95 becomes
            // 0.95f and 99.9 becomes about 0.999f.
            for (int r = 0; r < percentVals.Length; r++)
            {
                percentVals[r] = percentVals[r] / 100.0f;
            }
            // Only the two listed methods are accepted; a null method or any other value falls
            // through to the exception.
            if (percentileMethod == PercentileMethod.METHOD_1_EXTENDED_PSQUARE_ALGORITHM)
            {
                return new ExtendedPSquareAlgorithm(StringOperations.toDoubleArray(percentVals), loggerForPercentileDebug);
            }
            else if (PercentileMethod.METHOD_2_QUANTILE_DIGEST_ALGORITHM == percentileMethod)
            {
                return new QuantileDigestAlgorithm(StringOperations.toDoubleArray(percentVals), loggerForPercentileDebug);
            }
            else
            {
                throw new ArgumentException("Percentile method: " + percentileMethod.ToString() + " unrecognized");
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void registerMetrics()
        {
            registeredAggregators = new ADHashMap<AgentRawMetricIdentifier, IMetricAggregator>();
            for (int i = 0; i < configuration.getPercentileValues().Length; i++)
            {
                float percentile = configuration.getPercentileValues()[i];
                // The component ID comes from the transaction monitor's config channel, and the
                // percentile value becomes part of the identifier generated for this btId.
                AgentRawMetricIdentifier metricIdentifier = new CustomBTPerformanceCounter(TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentID(), BTPerformanceCounterType.PERCENTILE_RESPONSE_TIME, percentile).generateMetricIdentifier(btId);
                // Index i selects the algorithm's aggregator for the same position in the
                // configured percentile list.
                IMetricAggregator metric = aggregatorFactory.registerAggregator(metricIdentifier, aggregatorDelegate.getIndividualPercentileAggregator(i));
                registeredAggregators.put(metricIdentifier, metric);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public virtual void unregisterMetrics()
        {
            if (registeredAggregators != null)
            {
                foreach (AgentRawMetricIdentifier metric in registeredAggregators.Keys)
                {
                    // Unregisters by identifier only; the map itself is left unchanged.
                    aggregatorFactory.unregisterAggregator(metric);
                }
            }
        }

        /// <summary>
        /// Performance counter that adds a percentile to the counter built by the base class.
        /// </summary>
        class CustomBTPerformanceCounter : BTPerformanceCounter
        {
            private readonly float percentile;

            public CustomBTPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType, float percentile) : base(reportingComponentID, counterType)
            {
                this.percentile = percentile;
            }

            internal protected override PerformanceCounter createPerformanceCounter(CategoryNav metricPrefix)
            {
                // Multiplies the stored percentile by 100 and rounds it to an integer, so 0.95f
                // gives 95 and 0.5f gives 50.
                return new PerformanceCounter(metricPrefix, BTPerformanceCounterTypeHelper.getID(type), (int)Math.Round(percentile * 100.0f));
            }
        }

    }
}
