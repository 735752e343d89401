/*
 * Gives a typed view of the AMQP sender from preview.4 up to the 7.0.0 release, adding scheduling
 * and cancelling of scheduled messages to batch and list sends. Its package range picks up exactly
 * where the preview.2 shape's range ends.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// [7.0.0-preview.4,7.0.0) excludes the 7.0.0 release itself, and the RuntimeTarget bounds
    /// carry no prerelease label.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.4,7.0.0)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0", MaximumNotSupportedVersion = "7.1.0")]
    public interface IAmqpSender_v_7_0_0_preview_4
    {
        public Task SendBatchAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus")] Object messageBatch, CancellationToken cancellationToken);
        public Task SendAsync([RuntimeType("System.Collections.Generic.IList<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")]IList<Object> messages, CancellationToken cancellationToken);
        /// <summary>
        /// The long[] result is the same type that CancelScheduledMessagesAsync below accepts.
        /// </summary>
        public Task<long[]> ScheduleMessagesAsync([RuntimeType("System.Collections.Generic.IList<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")]IList<Object> messages, CancellationToken cancellationToken);
        /// <summary>
        /// Takes plain long values, so unlike the other members it needs no RuntimeType mapping.
        /// </summary>
        public Task CancelScheduledMessagesAsync(long[] sequenceNumbers, CancellationToken cancellationToken);
    }
}
