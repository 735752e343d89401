/*
 * Two reflection views of Service Bus's AmqpSender. The first reads the service endpoint through
 * the private connection scope and the entity path from a field, with no version bounds. The
 * second exposes the send, schedule and cancel calls for versions 7.0.0 up to but not including
 * 7.7.0, with parameters whose runtime types are named by string.
 */
using System;
using System.Threading.Tasks;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections.Generic;
using System.Threading;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// Azure.Messaging.ServiceBus.Amqp.AmqpSender
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus")]
    public interface IAmqpSender
    {
        /// <summary>
        /// Two-step path: the _connectionScope field, then its ServiceEndpoint Uri.
        /// </summary>
        [ReflectionProperty("_connectionScope", "ServiceEndpoint")]
        Uri ServiceEndpoint { get; }

        [ReflectionProperty("_entityPath")]
        string EntityPath { get; }
    }

    /// <summary>
    /// Azure.Messaging.ServiceBus.Amqp.AmqpSender
    /// </summary>
    [NugetPackage(
        "Azure.Messaging.ServiceBus",
        Versions = "[7.0.0,7.7.0)")]
    [RuntimeTarget(
        "Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus",
        MinimumSupportedVersion = "7.0.0",
        MaximumNotSupportedVersion = "7.7.0")]
    public interface IAmqpSender_v_7_0_0
    {
        /// <summary>
        /// The argument must be a ServiceBusMessageBatch at runtime, even though it is typed as
        /// object here.
        /// </summary>
        Task SendBatchAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus")] object messageBatch, CancellationToken cancellationToken);
        /// <summary>
        /// The list holds ServiceBusMessage objects, matching the generic list type named in
        /// RuntimeType.
        /// </summary>
        Task SendAsync([RuntimeType("System.Collections.Generic.IReadOnlyList<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")] IReadOnlyList<object> messages, CancellationToken cancellationToken);
        /// <summary>
        /// Returns one sequence number for each scheduled message.
        /// </summary>
        Task<IReadOnlyList<long>> ScheduleMessagesAsync([RuntimeType("System.Collections.Generic.IReadOnlyList<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")] IReadOnlyList<object> messages, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the sequence numbers that scheduling returned.
        /// </summary>
        Task CancelScheduledMessagesAsync(long[] sequenceNumbers, CancellationToken cancellationToken);
    }
}
