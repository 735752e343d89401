/*
 * Creates network metrics inside a supplied general performance data holder.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public interface INetworkMetricAggregatorCreator
	{
		void createNetworkMetrics(GeneralPerformanceDataHolder perfDataHolder);
	}
}
