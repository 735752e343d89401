/*
 * Accumulates reported values into a running sum. On aggregate it takes and zeroes that sum in one
 * atomic step, so each aggregation sends only what arrived since the previous one, as a single
 * sample with count 1. getCurrentSum peeks at the pending total without consuming it.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
    using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
    using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
    using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;

    internal sealed class SumMetricAggregator : AMetricAggregator
    {
        private readonly IAgentAtomicLong sum = new AgentAtomicLongImpl(0);
        private readonly IAgentAtomicLong lastAggregatedValue = new AgentAtomicLongImpl(0);

        public override MetricAggregatorType? getType()
        {
            return MetricAggregatorType.SUM;
        }

        protected internal override void _report(long value)
        {
            setAsChanged();
            this.sum.addAndGet(value);
        }

        public long getCurrentSum()
        {
            return this.sum.get();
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
            // getAndSet(0) reads and clears in one step, so a report landing in between is not
            // lost and counts toward the next interval. Example: reports 3 and 4 send 7, and a
            // following aggregate with no reports sends 0.
            long sumToSend = this.sum.getAndSet(0);
            lastAggregatedValue.set(sumToSend);
            RawMetricValue rawMetricValue = new RawMetricValue();
            rawMetricValue.setSum(sumToSend);
            rawMetricValue.setCurrent(sumToSend);
            rawMetricValue.setMax(sumToSend);
            rawMetricValue.setMin(sumToSend);
            rawMetricValue.setCount(1);

            return rawMetricValue;
        }
    }
}
