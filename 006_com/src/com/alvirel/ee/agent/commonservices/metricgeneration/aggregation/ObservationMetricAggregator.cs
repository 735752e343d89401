/*
 * Acts as a gauge that keeps only the latest reported value. Each report overwrites it and marks
 * the aggregator changed. Aggregate sends that value as sum, current, min and max with count 1 and
 * does not clear it, so the same value repeats until the next report.
 */
using AlviRel.Log;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
    using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
    using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
    using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;

    internal sealed class ObservationMetricAggregator : AMetricAggregator
    {
        private readonly IAgentAtomicLong value = new AgentAtomicLongImpl(0);
        private readonly IAgentAtomicLong lastAggregatedValue = new AgentAtomicLongImpl(0);

        public override MetricAggregatorType? getType()
        {
            return MetricAggregatorType.OBSERVATION;
        }

        protected internal override void _report(long value)
        {
            // The value is stored after the change flag is set, so a change is never recorded
            // without a pending value behind it.
            setAsChanged();
            this.value.set(value);
        }

        public override long getLastAggregatedValue()
        {
            return lastAggregatedValue.get();
        }

        public override void resetLastAggregateValue()
        {
            lastAggregatedValue.set(0);
        }

        public override RawMetricValue aggregate()
        {
            setAsUnchanged();
            long v = value.get();
            // Records what was sent. getLastAggregatedValue returns it until
            // resetLastAggregateValue sets it back to 0.
            lastAggregatedValue.set(v);

            RawMetricValue rawMetricValue = new RawMetricValue();
            rawMetricValue.setSum(v);
            rawMetricValue.setCurrent(v);
            rawMetricValue.setMax(v);
            rawMetricValue.setMin(v);
            rawMetricValue.setCount(1);

            return rawMetricValue;
        }
    }
}
