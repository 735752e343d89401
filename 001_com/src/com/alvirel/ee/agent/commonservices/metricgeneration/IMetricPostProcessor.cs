/*
 * Takes a MetricsForTimeslice and returns one, so post-processors can be chained.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
namespace com.alvirel.ee.agent.commonservices.metricgeneration
{
    public interface IMetricPostProcessor
    {
        MetricsForTimeslice process(MetricsForTimeslice metrics);
    }
}
