/*
 * Gives a view of a received Service Bus message that exposes its application properties as a
 * read-only string-to-object dictionary over the raw IEnumerable.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflectors;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// A bare "7.0.0" means 7.0.0 or later in NuGet notation.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "7.0.0")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusReceivedMessage, Azure.Messaging.ServiceBus")]
    public interface IServiceBusReceivedMessage
    {
        /// <summary>
        /// Read-only here, unlike the sending-side IApplicationProperties, which offers Add.
        /// </summary>
        public Reflector<IEnumerable, IReadOnlyDictionary<string, Object>> ApplicationProperties { get; }
    }
}
