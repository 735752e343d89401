/*
 * Copies the event-processing section of a parsed secure-app policy into a read-only object,
 * converting the flush time from milliseconds to a TimeSpan.
 */
using System;
using Newtonsoft.Json;

namespace AlviRel.Agent.Services.SecureApp
{
    internal class EventProcessingPolicy : IEventProcessingPolicy
    {
        /// <summary>
        /// Values are copied once, so later edits to the policy object are not seen here.
        /// </summary>
        public EventProcessingPolicy(SecureAppPolicy secureAppPolicy)
        {
            EventBatchFlushSize = secureAppPolicy.EventProcessingPolicy.EventBatchFlushSize;
            // For example, an event_batch_flush_time_msec of 5000 becomes a 5-second interval.
            EventBatchFlushInterval = TimeSpan.FromMilliseconds(secureAppPolicy.EventProcessingPolicy.EventBatchFlushTimeMsec);
            EventRetransmissionQueueSize = secureAppPolicy.EventProcessingPolicy.EventRetransmissionQueueSize;
            EventProvideStack = secureAppPolicy.EventProcessingPolicy.EventProvideStack;
        }

        public int EventBatchFlushSize { get; }
        public TimeSpan EventBatchFlushInterval { get; }
        public int EventRetransmissionQueueSize { get; }

        public bool EventProvideStack { get; }
    }
}
