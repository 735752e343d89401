/*
 * Exposes only the Exception carried by Service Bus ProcessErrorEventArgs, which is the argument
 * type that IReceiverManager.RaiseExceptionReceived takes.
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
    /// The package carries no Versions range, unlike the versioned sender shapes.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ProcessErrorEventArgs, Azure.Messaging.ServiceBus")]
    public interface IProcessErrorEventArgs
    {
        public Exception Exception { get; }
    }
}
