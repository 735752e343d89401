/*
 * Lists how a custom info point counter aggregates values: sum or average.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public enum CustomInfoPointPerformanceCounterType {
		SUM,
		AVERAGE
	}
}
