/*
 * Lists info point counters: call and error rates and counts, response time, CPU.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics {
	public enum InfoPointPerformanceCounterType {
		CALLS_PER_MIN,
		NUMBER_OF_CALLS,
		AVERAGE_RESPONSE_TIME,
		ERRORS_PER_MIN,
		NUMBER_OF_ERRORS,
		AVERAGE_CPU_USED
	}
}
