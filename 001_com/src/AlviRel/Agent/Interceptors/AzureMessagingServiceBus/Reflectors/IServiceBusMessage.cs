/*
 * Describes ServiceBusMessage as one of the two sending-message shapes. It redeclares
 * ApplicationProperties with an explicit reflection path and marks it as overriding the
 * IServiceBusSendingMessage property.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// A bare "7.0.0-preview.7" in NuGet range notation means that version or later.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "7.0.0-preview.7")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusMessage, Azure.Messaging.ServiceBus")]
    public interface IServiceBusMessage: IServiceBusSendingMessage
    {
        /// <summary>
        /// Wraps the raw properties as IEnumerable and exposes them as IApplicationProperties, so
        /// entries can be added through Add(key, value).
        /// </summary>
        [ReflectionProperty("ApplicationProperties")]
        [ReflectionOverride(typeof(IServiceBusSendingMessage))]
        public new Reflector<IEnumerable, IApplicationProperties> ApplicationProperties { get; }
    }
}
