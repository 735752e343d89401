using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.util.spi
{
    /// <summary>
    /// The agent scheduler under the name the app-agent services use; a task may also be scheduled
    /// by the kind of work it is instead of a time unit.
    /// </summary>
    public interface IScheduler : IAgentScheduledExecutorService
    {
        IAgentScheduledFuture schedule(IAgentRunnable command, long delay, ScheduledTaskType type);
    }
}
