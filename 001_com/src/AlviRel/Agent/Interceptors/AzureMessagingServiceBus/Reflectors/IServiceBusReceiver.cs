/*
 * Reads the endpoint and entity path off a Service Bus receiver, using the same _connection path
 * that the 7.0.0 receiver-manager shape uses.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [NugetPackage("Azure.Messaging.ServiceBus")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusReceiver, Azure.Messaging.ServiceBus")]
    public interface IServiceBusReceiver
    {
        /// <summary>
        /// The path goes through the receiver's _connection member to its ServiceEndpoint.
        /// </summary>
        [ReflectionProperty("_connection", "ServiceEndpoint")]
        public Uri ServiceEndPoint { get; }
        /// <summary>
        /// Single-step path to the receiver's EntityPath.
        /// </summary>
        [ReflectionProperty("EntityPath")]
        public string EntityPath { get; }
    }
}
