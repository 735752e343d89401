using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// Runnable that sends an AgentEventData object through our EventGeneration service,
    /// rescheduling itself until the service is available or the retry limit is reached.
    /// </summary>
    internal class ErrorSender : IAgentRunnable
    {
        /// <summary>
        /// Ten attempts in total, counting the first run. retryCount is incremented before the
        /// check, so at most nine retries happen, about 90 seconds after the first attempt.
        /// </summary>
        private const int RETRY_LIMIT = 10;
        private const long RETRY_DELAY = 10L;
        private readonly int retryLimit;
        private int retryCount;
        private readonly long retryDelay;
        private readonly AgentEventData @event;
        private readonly IAgentScheduledExecutorService scheduler;

        private ErrorSender(int retryLimit, long retryDelay, AgentEventData @event, IAgentScheduledExecutorService scheduler)
        {
            this.retryLimit = retryLimit;
            this.retryDelay = retryDelay;
            this.@event = @event;
            this.scheduler = scheduler;
        }

        internal ErrorSender(AgentEventData @event, IAgentScheduledExecutorService scheduler)
            : this(RETRY_LIMIT, RETRY_DELAY, @event, scheduler)
        {
        }

        public virtual void run()
        {
            attemptToSend();
        }

        /// <summary>
        /// Sends the event if the event service is available, otherwise schedules a retry.
        /// </summary>
        private void attemptToSend()
        {
            bool sent = false;

            // A missing injector and a missing event service both count as not ready and lead to a
            // retry.
            ServiceComponent injector = LifeCycleManager.getInjector();
            if (injector != null)
            {
                IEventGenerationService service = injector.getEventHandler().getEventService();
                if (service != null)
                {
                    // If this throws, sent stays false but no retry is scheduled, and the
                    // exception goes to the caller of run().
                    service.addApplicationEvent(@event);
                    sent = true;
                }
            }

            // After the tenth failed attempt the event is dropped without any log entry.
            if (!sent && ++retryCount < retryLimit)
            {
                // The same instance is rescheduled, so retryCount carries across attempts.
                scheduler.schedule(this, retryDelay, AgentTimeUnit.SECONDS);
            }
        }
    }
}
