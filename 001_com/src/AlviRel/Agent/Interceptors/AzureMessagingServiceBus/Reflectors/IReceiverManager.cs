/*
 * Gives a version-neutral view of the receiver manager. Its two RuntimeTargetInclude entries pull
 * in the 7.0.0 and 7.2.0 shapes, which override where ServiceEndpoint and EntityPath are read
 * from, while the two methods keep one signature across both versions.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [RuntimeTargetInclude(typeof(IReceiverManager_v_7_0_0))]
    [RuntimeTargetInclude(typeof(IReceiverManager_v_7_2_0))]
    public interface IReceiverManager
    {
        /// <summary>
        /// Each included shape overrides this with its own member path: through _connection in
        /// 7.0.0 and through Processor.Connection in 7.2.0.
        /// </summary>
        public Uri ServiceEndpoint { get; }
        public string EntityPath { get; }

        /// <summary>
        /// The triggering received message is passed as Object, and the RuntimeType name gives its
        /// real type.
        /// </summary>
        public Task ProcessOneMessage([RuntimeType("Azure.Messaging.ServiceBus.ServiceBusReceivedMessage, Azure.Messaging.ServiceBus")] Object triggerMessage, CancellationToken cancellationToken);
        public Task RaiseExceptionReceived([RuntimeType("Azure.Messaging.ServiceBus.ProcessErrorEventArgs, Azure.Messaging.ServiceBus")] Object eventArgs);
    }
}
