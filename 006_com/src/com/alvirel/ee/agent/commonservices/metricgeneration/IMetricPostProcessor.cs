/*
 * Transforms one timeslice of metrics into another of the same type, so processors can be chained.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration
{
    using MetricsForTimeslice = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice;

    public interface IMetricPostProcessor
	{
		MetricsForTimeslice process(MetricsForTimeslice metrics);
	}

}
