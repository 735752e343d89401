/*
 * Sends agent events to the controller through ErrorSender and drops repeated summaries within a
 * reporting window. deDuplicateAndSendAgentEvent runs each summary through a shared Deduplicator
 * pool and builds an INFO agent event only for summaries the pool accepts. run clears that pool
 * and schedules this object again after 60 seconds, so a summary rejected in one window can be
 * sent again in the next. The constructor calls run, so the first window starts at construction.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.kernel {
    /// <summary>
    /// This class is the channel through which the agent sends error events to the controller. The messages are deduplicated for a minute
    /// before sending the messages
    /// </summary>
    
    public class AgentEventChannel : IAgentRunnable {
        private const int REPORTING_PERIOD_SECONDS = 60;
        private static AgentEventChannel channel;

        /// <summary>
        /// This static path skips deduplication entirely and always sends through the global
        /// scheduler.
        /// </summary>
        public static void sendAgentEvent(AgentEventData eventData) {
            sendAgentEvent(eventData, (IAgentScheduledExecutorService) AgentSchedulerManager.getAgentGlobalScheduler());
        }

        private readonly IAgentScheduledExecutorService scheduler;

        public AgentEventChannel(IAgentSchedulerManager schedulerManager)
            : this((IAgentScheduledExecutorService)schedulerManager.getAgentGlobalScheduler()) {
        }

        private readonly Deduplicator<String> pool = new Deduplicator<String>();

        protected internal AgentEventChannel(IAgentScheduledExecutorService scheduler) {
            this.scheduler = scheduler;
            run();
        }

        /// <summary>
        /// A null summary, or one the pool rejects in the current window, sends nothing.
        /// </summary>
        public virtual void deDuplicateAndSendAgentEvent(String summary) {
            var deduplicated = deDuplicate(summary);
            if (deduplicated == null) {
                return;
            }
            var eventData = new AgentEventData(ClockUtils.getCurrentTime()
                    , NotificationSeverity.INFO
                    , EventType.AGENT_EVENT, (ADMap<string, string>) null, deduplicated);
            sendAgentEventData(eventData);
        }

        protected internal virtual void sendAgentEventData(AgentEventData data) {
            sendAgentEvent(data, scheduler);
        }

        /// <summary>
        /// ErrorSender.run is called directly on the calling thread; the scheduler is only passed
        /// along to it.
        /// </summary>
        private static void sendAgentEvent(AgentEventData eventData, IAgentScheduledExecutorService scheduler) {
            new ErrorSender(eventData, scheduler).run();
        }

        /// <summary>
        /// Clearing before rescheduling opens a fresh 60-second window each time this runs.
        /// </summary>
        public virtual void run() {
            reset();
            scheduler.schedule(this, REPORTING_PERIOD_SECONDS, AgentTimeUnit.SECONDS);
        }

        protected internal virtual void reset() {
            pool.reset();
        }

        /// <summary>
        /// Returns the message unchanged when the pool accepts it, otherwise null, which callers
        /// treat as "do not send".
        /// </summary>
        protected internal virtual String deDuplicate(String message) {
            if(message == null) {
                return null;
            }
            if (!pool.deDuplicate(message)) {
                return null;
            }
            return message;
        }
    }
}
