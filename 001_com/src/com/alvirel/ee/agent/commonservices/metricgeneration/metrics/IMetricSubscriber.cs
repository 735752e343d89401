/*
 * Metric receiver that is also an IDataLifecycleListener. registerMetrics takes the unregistered
 * metrics and the aggregator factory and returns a list. publish takes one MetricsForTimeslice,
 * and isInitialized reports whether the receiver is initialized.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using System.Collections.Generic;
namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{
    public interface IMetricSubscriber : IDataLifecycleListener
    {
        IList<AgentRawMetricData> registerMetrics(IList<AgentRawMetricData> unregisteredMetrics, IMetricAggregatorFactory aggregatorFactory);

        void publish(MetricsForTimeslice metrics);

        bool isInitialized();
    }
}
