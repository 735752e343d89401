/*
 * Reflection view of an AMQP message that reads its application properties map, overriding the
 * member of the same name declared by IServiceBusSendingMessage.
 */
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections;
using System.Collections.Generic;

using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [NugetPackage("Microsoft.Azure.Amqp")]
    [RuntimeTarget("Microsoft.Azure.Amqp.AmqpMessage, Microsoft.Azure.Amqp")]
    public interface IAmqpMessage : IServiceBusSendingMessage
    {
        /// <summary>
        /// Follows the path ApplicationProperties then Map, and wraps the resulting IEnumerable as
        /// IApplicationProperties.
        /// </summary>
        [ReflectionProperty("ApplicationProperties", "Map")]
        [ReflectionOverride(typeof(IServiceBusSendingMessage))]
        Reflector<IEnumerable, IApplicationProperties> ApplicationProperties { get; }
    }
}
