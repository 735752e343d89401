/*
 * Gives a common sending-message view over two included shapes, a ServiceBusMessage and an AMQP
 * message, each reached through the same Reflector type for application properties.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;


#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [RuntimeTargetInclude(typeof(IServiceBusMessage))]
    [RuntimeTargetInclude(typeof(IAmqpMessage))]
    public interface IServiceBusSendingMessage
    {
        /// <summary>
        /// IServiceBusMessage overrides this with an explicit ApplicationProperties path.
        /// </summary>
        public Reflector<IEnumerable, IApplicationProperties> ApplicationProperties { get; }
    }
}
