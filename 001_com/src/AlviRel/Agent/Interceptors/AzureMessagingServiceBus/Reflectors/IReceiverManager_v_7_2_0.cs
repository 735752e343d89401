/*
 * Describes the receiver manager from 7.2.0-beta.2 on, where the endpoint and entity path are
 * reached through the manager's Processor instead of its own fields.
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
    /// The open-ended range [7.2.0-beta.2,) follows directly on the 7.0.0 shape's range.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "[7.2.0-beta.2,)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ReceiverManager, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.2.0")]
    public interface IReceiverManager_v_7_2_0 : IReceiverManager
    {
        /// <summary>
        /// Three-step path: Processor, then its Connection, then ServiceEndpoint.
        /// </summary>
        [ReflectionProperty("Processor", "Connection", "ServiceEndpoint")]
        [ReflectionOverride(typeof(IReceiverManager))]
        public new Uri ServiceEndpoint { get; }
        /// <summary>
        /// Two-step path: Processor, then its EntityPath.
        /// </summary>
        [ReflectionProperty("Processor", "EntityPath")]
        [ReflectionOverride(typeof(IReceiverManager))]
        public new string EntityPath { get; }
    }
}
