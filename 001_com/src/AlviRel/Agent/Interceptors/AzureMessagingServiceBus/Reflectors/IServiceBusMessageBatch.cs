/*
 * Gives a version-neutral view of the message batch. The two included shapes differ only in which
 * member holds the inner AMQP batch.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;
using System;
using System.Transactions;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    [RuntimeTargetInclude(typeof(IServiceBusMessageBatch_v_7_0_0))]
    [RuntimeTargetInclude(typeof(IServiceBusMessageBatch_v_7_1_1))]
    public interface IServiceBusMessageBatch
    {
        /// <summary>
        /// Neither included shape redeclares Count.
        /// </summary>
        public int Count { get; }
        /// <summary>
        /// Each included shape overrides this with its own member name: InnerBatch before 7.1.1 and
        /// _innerBatch from 7.1.1.
        /// </summary>
        public Reflector<Object, IAmqpMessageBatch> InnerBatch { get; }
    }
}
