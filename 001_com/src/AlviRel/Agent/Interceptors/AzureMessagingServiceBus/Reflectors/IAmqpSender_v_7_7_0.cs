/*
 * Gives a typed view of the AMQP sender from 7.7.0 on, with no upper bound. Compared with the
 * preview.4 shape, message lists become IReadOnlyCollection and scheduling returns
 * IReadOnlyList<long>. An interceptor holding one of these shapes therefore cannot pass arguments
 * built for the other.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// [7.7.0,) is open-ended, so every later package version falls in this shape's range.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.7.0,)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.7.0")]
    public interface IAmqpSender_v_7_7_0
    {
        public Task SendBatchAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus")] Object messageBatch, CancellationToken cancellationToken);
        /// <summary>
        /// Messages go in as IReadOnlyCollection&lt;Object&gt;, mapped to the library's read-only
        /// collection of ServiceBusMessage.
        /// </summary>
        public Task SendAsync([RuntimeType("System.Collections.Generic.IReadOnlyCollection<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")]IReadOnlyCollection<Object> messages, CancellationToken cancellationToken);
        /// <summary>
        /// Returns IReadOnlyList&lt;long&gt; here, whereas the preview.4 shape returns long[];
        /// cancelling still takes long[].
        /// </summary>
        public Task<IReadOnlyList<long>> ScheduleMessagesAsync([RuntimeType("System.Collections.Generic.IReadOnlyCollection<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")]IReadOnlyCollection<Object> messages, CancellationToken cancellationToken);
        public Task CancelScheduledMessagesAsync(long[] sequenceNumbers, CancellationToken cancellationToken);
    }
}
