/*
 * Callback that receives single long values; IMetricAggregator.setMetricListener attaches one.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot
{
	public interface IMetricListener
	{
		void report(long value);
	}
}
