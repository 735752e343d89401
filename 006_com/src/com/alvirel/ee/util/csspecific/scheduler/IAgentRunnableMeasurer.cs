/*
 * Measures runnables: it supplies start wall and CPU times in nanoseconds, and on completion it is
 * handed those times back with the runnable.
 */
namespace com.alvirel.ee.util.csspecific.scheduler
{
	using IAgentRunnable = alvirel.ee.util.csspecific.threads.IAgentRunnable;

	public interface IAgentRunnableMeasurer
	{
		bool isMeasurementStarted(IAgentRunnable runnable);

		long getStartTimeInNanos();

		long getStartCPUTimeInNanos();

		void onAgentRunnableComplete(long startTime, long startCPUTime, IAgentRunnable runnable);
	}

}
