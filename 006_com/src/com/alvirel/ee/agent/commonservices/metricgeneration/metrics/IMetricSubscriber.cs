/*
 * Receives metrics from the generation service. Through IDataLifecycleListener it also has
 * hotDisable and hotEnable. registerMetrics takes the unregistered list together with an
 * aggregator factory and returns a list. publish sends a single timeslice, and isInitialized
 * reports whether the subscriber is ready.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

namespace com.alvirel.ee.agent.commonservices.metricgeneration.metrics
{
	using IDataLifecycleListener = com.alvirel.ee.agent.appagent.kernel.spi.IDataLifecycleListener;

	public interface IMetricSubscriber : IDataLifecycleListener
	{

		System.Collections.Generic.IList<AgentRawMetricData> registerMetrics(System.Collections.Generic.IList<AgentRawMetricData> unregisteredMetrics, IMetricAggregatorFactory aggregatorFactory);

		void publish(MetricsForTimeslice metrics);

        bool isInitialized();

    }

}
