/*
 * A metric with the same observation, average, individual and regular-counter settings as
 * AMetric's defaults. It has no Fetch override, so Update reports nothing for it, and values reach
 * it only through direct report calls.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;

namespace AlviRel.Coordinator.MachineAgent.Metric.IIS
{
    internal class IISMetric : AMetric
    {
        public IISMetric(string rawName, int priority)
            : base(rawName, priority,
                MetricAggregatorType.OBSERVATION,
                MetricTimeRollupType.AVERAGE,
                MetricClusterRollupType.INDIVIDUAL,
                MetricHoleHandlingType.REGULAR_COUNTER)
        {
        }
    }
}
