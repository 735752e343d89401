/*
 * Describes the receiver for previews 1 to 3, where completing a received message is done by
 * CompleteAsync. From preview.4 the same call is CompleteMessageAsync, which a separate shape
 * describes.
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
    /// [7.0.0-preview.1,7.0.0-preview.4) stops just before the CompleteMessageAsync shape's range
    /// begins.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.1,7.0.0-preview.4)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusReceiver, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0", MaximumNotSupportedVersion = "7.1.0")]
    public interface IServiceBusReceiver_v_7_0_0_preview_1
    {
        /// <summary>
        /// The message is typed Object and mapped at runtime to ServiceBusReceivedMessage.
        /// </summary>
        public Task CompleteAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusReceivedMessage, Azure.Messaging.ServiceBus")] Object message, CancellationToken cancellationToken);
    }
}
