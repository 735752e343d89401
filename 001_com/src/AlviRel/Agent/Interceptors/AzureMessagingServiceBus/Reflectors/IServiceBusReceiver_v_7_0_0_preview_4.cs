/*
 * Describes the receiver from preview.4 on, with CompleteMessageAsync for completing a received
 * message.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// The open-ended [7.0.0-preview.4,) continues from the preview.1 shape's range; this
    /// RuntimeTarget has a minimum but no upper bound.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.4,)")]

    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusReceiver, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0")]
    public interface IServiceBusReceiver_v_7_0_0_preview_4
    {
        /// <summary>
        /// Has the same parameters as CompleteAsync in the earlier shape and differs only in name.
        /// </summary>
        public Task CompleteMessageAsync([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusReceivedMessage, Azure.Messaging.ServiceBus")] Object message, CancellationToken cancellationToken);
    }
}
