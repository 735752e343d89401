/*
 * Gives a typed view of the AMQP sender for Service Bus previews 2 and 3, which adds a per-message
 * SendAsync beside batch sending. Its package range starts where the preview.1 shape's range ends
 * and stops where the preview.4 shape's range begins.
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
    /// The range [7.0.0-preview.2,7.0.0-preview.4) covers preview.2 and preview.3 and stops before
    /// preview.4.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.2,7.0.0-preview.4)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpSender, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0", MaximumNotSupportedVersion = "7.1.0")]
    public interface IAmqpSender_v_7_0_0_preview_2
    {
        public Task SendBatchAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus")] Object messageBatch, CancellationToken cancellationToken);
        /// <summary>
        /// The RuntimeType string spells a generic IList of ServiceBusMessage, with the element's
        /// assembly in brackets, while the .NET signature carries IList&lt;Object&gt;.
        /// </summary>
        public Task SendAsync([RuntimeType("System.Collections.Generic.IList<[Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus]>")]IList<Object> messages, CancellationToken cancellationToken);
    }
}
