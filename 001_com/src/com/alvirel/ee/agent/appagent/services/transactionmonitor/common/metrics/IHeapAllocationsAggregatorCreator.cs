/*
 * Declares a factory returning an IMetricAggregator for heap allocations.
 */
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;

namespace  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public interface IHeapAllocationsAggregatorCreator {
		IMetricAggregator createAggregator();
	}
}
