/*
 * Reports a single value, or a pre-aggregated value with count, min and max; getType may return
 * null.
 */
namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi
{
    public interface IMetricReporter
    {
        void report(long value);
        void report(long value, long count, long min, long max);
        MetricAggregatorType? getType();
    }
}
