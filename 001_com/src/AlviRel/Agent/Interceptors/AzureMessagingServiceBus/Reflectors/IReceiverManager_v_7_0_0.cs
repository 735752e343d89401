/*
 * Describes the receiver manager for packages [7.0.0-preview.3,7.2.0-beta.2), where the endpoint
 * and entity path are read from the manager's own fields rather than through its Processor.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// The package range ends at 7.2.0-beta.2, where the 7.2.0 shape's range begins; the
    /// RuntimeTarget upper bound is given separately as 7.2.1.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.0.0-preview.3,7.2.0-beta.2)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ReceiverManager, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.0.0", MaximumNotSupportedVersion = "7.2.1")]
    public interface IReceiverManager_v_7_0_0 : IReceiverManager
    {
        /// <summary>
        /// The path reads the _connection member, then ServiceEndpoint on it; ReflectionOverride
        /// marks this as replacing the IReceiverManager property.
        /// </summary>
        [ReflectionProperty("_connection", "ServiceEndpoint")]
        [ReflectionOverride(typeof(IReceiverManager))]
        public new Uri ServiceEndpoint { get; }
        /// <summary>
        /// Single-step path to the _entityPath member.
        /// </summary>
        [ReflectionProperty("_entityPath")]
        [ReflectionOverride(typeof(IReceiverManager))]
        public new string EntityPath { get; }
    }
}
