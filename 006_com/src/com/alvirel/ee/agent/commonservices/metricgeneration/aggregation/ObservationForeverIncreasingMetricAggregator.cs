/*
 * Turns a counter that only grows into per-interval deltas. Each reported value is compared with
 * the previous one under a lock, and aggregate sends the latest delta as sum, current, min and max
 * with count 1. After construction or resetReportedIntervals, the first report only seeds the
 * baseline. A drop below the baseline is taken as a counter reset and zeroes the delta.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    using RawMetricValue = com.alvirel.ee.controller.api.dto.RawMetricValue;
    using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
    using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
    using MetricAggregatorType = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType;


    internal sealed class ObservationForeverIncreasingMetricAggregator : AMetricAggregator
    {
        /// <summary>
        /// Difference between the two most recent reports. Aggregate does not clear it, so the same
        /// delta is sent again until a new report replaces it.
        /// </summary>
        private long deltaValue;
        private long lastReportedValue;
        private bool firstTime = true;
        private readonly IAgentAtomicLong lastAggregatedValue = new AgentAtomicLongImpl(0);
        private readonly object aggregatorLock = new object();

        public override MetricAggregatorType? getType()
        {
            return MetricAggregatorType.OBSERVATION_FOREVERINCREASING;
        }

        protected internal override void _report(long value)
        {
            lock (aggregatorLock)
            {
                if (firstTime)
                {
                    firstTime = false;
                    lastReportedValue = value; // init the last reported value with value
                    return;
                }
                // Example: reports 100, 150, 40 give a delta of 50 after the second. Then 40 is
                // below 150, so the baseline becomes 40 and the delta 0.
                if (value < lastReportedValue)
                {
                    lastReportedValue = value; // reset counter
                    deltaValue = 0;
                    setAsUnchanged();
                    return;
                }
                deltaValue = value - lastReportedValue;
                lastReportedValue = value;
                setAsChanged();
            }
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
            long currentDelta;
            // Taking the same lock as _report makes the delta and the change flag be read and
            // cleared as one step against a concurrent report.
            lock (aggregatorLock)
            {
                setAsUnchanged();
                currentDelta = deltaValue;
            }
            lastAggregatedValue.set(currentDelta);
            RawMetricValue rawMetricValue = new RawMetricValue();
            rawMetricValue.setSum(currentDelta);
            rawMetricValue.setCurrent(currentDelta);
            rawMetricValue.setMax(currentDelta);
            rawMetricValue.setMin(currentDelta);
            rawMetricValue.setCount(1);

            return rawMetricValue;
        }

        public override void resetReportedIntervals()
        {
            // The next report becomes a fresh baseline instead of producing a delta against the
            // old one.
            firstTime = true;
            base.resetReportedIntervals();
        }
    }

}
