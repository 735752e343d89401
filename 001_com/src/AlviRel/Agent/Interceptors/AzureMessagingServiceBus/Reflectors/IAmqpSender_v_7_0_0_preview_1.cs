/*
 * Gives a typed view of the Azure Service Bus AMQP sender for the 7.0.0-preview.1 package, whose
 * only send path here is a whole batch. The real sender and batch types exist only at runtime, so
 * the batch is passed as Object.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// The NuGet range [7.0.0-preview.1,7.0.0-preview.2) includes preview.1 and excludes preview.2,
    /// so this shape matches that single preview.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.1,7.0.0-preview.2)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0", MaximumNotSupportedVersion = "7.1.0")]
    public interface IAmqpSender_v_7_0_0_preview_1
    {
        /// <summary>
        /// The batch is typed Object, and the RuntimeType attribute names its real type,
        /// ServiceBusMessageBatch, in the Service Bus assembly.
        /// </summary>
        public Task SendBatchAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus")] Object messageBatch, CancellationToken cancellationToken);
    }
}
