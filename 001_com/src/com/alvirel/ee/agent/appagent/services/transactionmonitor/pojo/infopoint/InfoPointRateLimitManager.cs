/*
 * Rate limiter for info points, built on round-robin limiting. It starts with an invocation cache
 * of 10 and a suppression threshold of int.MaxValue invocations, and it runs on the agent's global
 * scheduler.
 */
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.appagent.services.bciengine;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public class InfoPointRateLimitManager : RoundRobinRateLimitManager
    {
        private const int DEFAULT_INVOCATION_CACHE_SIZE = 10;
        private const int DEFAULT_INVOCATIONS_TILL_SUPPRESSION = int.MaxValue;

        public InfoPointRateLimitManager(IAgentSchedulerManager schedulerManager) : base(DEFAULT_INVOCATION_CACHE_SIZE, DEFAULT_INVOCATIONS_TILL_SUPPRESSION)
        {
            setScheduler(schedulerManager.getAgentGlobalScheduler());
            // reset is called after setScheduler, so it runs with the global scheduler already in
            // place.
            reset();
        }

        public virtual void updateNumberOfInvocationsTillSuppression(int numberOfInvocationsTillSuppression)
        {
            setNumberOfInvocationsTillSuppression(numberOfInvocationsTillSuppression);
        }

        public virtual void updateReapingIntervalInSeconds(int reapingIntervalInSeconds)
        {
            setReapingIntervalInSeconds(reapingIntervalInSeconds);
            // A reset follows only when the inherited future field is set; otherwise the new
            // interval is just stored.
            if (future != null)
            {
                reset();
            }
        }
    }
}
