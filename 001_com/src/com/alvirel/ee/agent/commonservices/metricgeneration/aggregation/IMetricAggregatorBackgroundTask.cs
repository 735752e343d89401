/*
 * Background work for metric aggregation: process takes an elapsed time and the target
 * IMetricAggregator, and two flush methods cover either the current thread or all caches.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation
{
    public interface IMetricAggregatorBackgroundTask
    {
        void process(long timeTaken, IMetricAggregator metricAggregator);
        void flushForCurrentThread();
        void flushAllCaches();
    }
}
