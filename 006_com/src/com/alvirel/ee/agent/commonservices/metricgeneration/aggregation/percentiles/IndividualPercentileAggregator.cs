/*
 * Adapts one slot of a shared APercentileAlgorithm to the IMetricAggregator and IMetricReporter
 * interfaces, so each percentile can be collected as its own metric. It keeps only its index and a
 * changed flag. aggregate clears the flag and delegates to the algorithm's cached
 * aggregate(index), and last-value queries go to the same slot. Values cannot be reported through
 * it: every report overload ends in InvalidOperationException, so data must enter through the
 * algorithm's report.
 */
using System;
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
    using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
    using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;
    using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
    using IMetricListener = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricListener;
    using IMetricReporter = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporter;

    internal class IndividualPercentileAggregator : IMetricAggregator, IMetricReporter
    {
        private readonly APercentileAlgorithm algorithm;
        private readonly int index;

        private bool changed = false;

        /// <summary>
        /// The percentile argument is not kept. Only the index selects the slot.
        /// </summary>
        public IndividualPercentileAggregator(double percentile, int index, APercentileAlgorithm algorithm)
        {
            this.algorithm = algorithm;
            this.index = index;
        }

        public virtual RawMetricValue aggregate()
        {
            // Clearing happens before delegating. The algorithm's setChanged sets the flag again
            // when the next interval's first value arrives.
            this.setAsUnchanged();
            return algorithm.aggregate(this.index);
        }

        public virtual bool isChanged()
        {
            return this.changed;
        }

        public virtual long getLastAggregatedValue()
        {
            return algorithm.getLastAggregatedValue(this.index);
        }

        public virtual void resetLastAggregateValue()
        {
            algorithm.resetLastAggregatedValue(this.index);
        }

        public virtual void flushMetricsForCurrentThread()
        {
            // no-op
        }

        public virtual void setMetricListener(IMetricListener metricListener)
        {
            // no-op
        }

        public virtual void report(long value)
        {
            throw new InvalidOperationException("The aggregator cannot be reported on. Use APercentileMetricAggregator");
        }

        public virtual void report(long value, long count, long min, long max)
        {
            // This overload and the two that follow forward to the single-argument report, so each
            // of them throws.
            this.report(value);
        }

        public virtual void report(long value, bool backgroundOK)
        {
            this.report(value);
        }

        public virtual void reportBypassBackgroundProcessing(long value)
        {
            this.report(value);
        }

        public virtual MetricAggregatorType? getType()
        {
            return MetricAggregatorType.PERCENTILE;
        }

        /// <summary>
        /// APercentileAlgorithm.setChanged calls this for every slot at once.
        /// </summary>
        public virtual void setChanged()
        {
            if (!this.changed)
            {
                this.changed = true;
            }
        }

        public virtual void setAsUnchanged()
        {
            if (this.changed)
            {
                this.changed = false;
            }
        }
    }
}
