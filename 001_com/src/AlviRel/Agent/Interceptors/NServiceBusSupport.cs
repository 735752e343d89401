/*
 * Reports whether the current thread's call stack passes through an NServiceBus MSMQ or RabbitMQ
 * dequeue method, checking the stack once per thread and caching the answer.
 */
using System;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Agent.Services;

namespace AlviRel.Agent.Interceptors
{
    internal static class NServiceBusSupport
    {

        /// <summary>
        /// Each thread has its own copy, and null means this thread has not checked the stack yet;
        /// once set, the value is never reset.
        /// </summary>
        [ThreadStatic]
        private static bool? _inNServiceBusReceiveContext = null;
        public static bool InNServiceBusReceiveContext() {
            if (!_inNServiceBusReceiveContext.HasValue) {
                _inNServiceBusReceiveContext = Services.MethodContext.CalledFromAny(
                        "NServiceBus.Transports.Msmq.MsmqDequeueStrategy.Action", //MSMQ with version <5.0
                        "NServiceBus.Transports.RabbitMQ.RabbitMqDequeueStrategy.ConsumeMessages" //RabbitMQ
                        );
            }

            return _inNServiceBusReceiveContext.Value;
        }
    }
}
