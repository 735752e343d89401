/*
 * Schedules agent runnables or callables to run once after a delay, or runnables to repeat at a
 * fixed rate or with a fixed delay between runs. Each call returns a future for checking or
 * cancelling the task. The service also offers orderly or immediate shutdown and a timed wait for
 * termination.
 */
namespace com.alvirel.ee.util.spi
{
	using IAgentCallable = alvirel.ee.util.csspecific.threads.IAgentCallable;
	using IAgentRunnable = alvirel.ee.util.csspecific.threads.IAgentRunnable;

	public interface IAgentScheduledExecutorService
	{
		IAgentScheduledFuture scheduleAtFixedRate(IAgentRunnable command, long initialDelay, long period, AgentTimeUnit? unit);
		IAgentScheduledFuture scheduleWithFixedDelay(IAgentRunnable command, long initialDelay, long delay, AgentTimeUnit? unit);
		IAgentScheduledFuture schedule(IAgentRunnable command, long delay, AgentTimeUnit? unit);
		IAgentScheduledFuture schedule(IAgentCallable command, long delay, AgentTimeUnit? unit);
        void shutdownNow();
        void shutdown();
        bool awaitTermination(long delay, AgentTimeUnit? unit);
	}
}
