  
/*
 * Kinds of counter kept per info point: call and error rates, totals, and averages.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public enum InfoPointPerformanceCounterType
	{
		CALLS_PER_MIN,
		NUMBER_OF_CALLS,
		AVERAGE_RESPONSE_TIME,
		ERRORS_PER_MIN,
		NUMBER_OF_ERRORS,
		AVERAGE_CPU_USED
	}
}
