/*
 * Declares creation of network metrics for a GeneralPerformanceDataHolder.
 */
namespace  com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public interface INetworkMetricAggregatorCreator {
		void createNetworkMetrics(GeneralPerformanceDataHolder perfDataHolder);
	}
}
