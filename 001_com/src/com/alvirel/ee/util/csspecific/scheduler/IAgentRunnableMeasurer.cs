/*
 * Measures runnables: start wall-clock and CPU times, in nanoseconds, are read first and then
 * passed back with the runnable on completion.
 */
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.csspecific.scheduler
{
    public interface IAgentRunnableMeasurer
    {
        bool isMeasurementStarted(IAgentRunnable runnable);
        long getStartTimeInNanos();
        long getStartCPUTimeInNanos();
        void onAgentRunnableComplete(long startTime, long startCPUTime, IAgentRunnable runnable);
    }
}
