/*
 * Settings for sending runtime events: batch flush size and interval, retransmission queue size,
 * and whether stacks are included.
 */
using System;

namespace AlviRel.Agent.Services
{
    public interface IEventProcessingPolicy
    {
        int EventBatchFlushSize { get; }
        TimeSpan EventBatchFlushInterval { get; }
        int EventRetransmissionQueueSize { get; }
        bool EventProvideStack { get; }
    }
}
