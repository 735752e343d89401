/*
 * Adds aggregation to IMetricReporter. It reports values with or without a backgroundOK flag, or
 * past background processing entirely, and aggregate yields a RawMetricValue. It also tracks a
 * changed flag and the last aggregated value, flushes metrics for the current thread and accepts
 * an IMetricListener.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot
{
    public interface IMetricAggregator : IMetricReporter
    {
        RawMetricValue aggregate();

        bool isChanged();

        void report(long value);

        void report(long value, bool backgroundOK);

        void reportBypassBackgroundProcessing(long value);

        long getLastAggregatedValue();

        void resetLastAggregateValue();

        void flushMetricsForCurrentThread();

        void setMetricListener(IMetricListener metricListener);
    }
}
