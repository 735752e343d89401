/*
 * Listener for single long values, using the same report(long) signature as IMetricReporter.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot
{
    public interface IMetricListener
    {
        void report(long value);
    }
}
