/*
 * Describes the message batch from 7.1.1 on, where the inner AMQP batch is held in the _innerBatch
 * member instead of InnerBatch.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Transactions;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus;

#nullable enable

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// A bare "7.1.1" in NuGet notation is a minimum, so this range begins exactly where the
    /// earlier shape's (,7.1.1) ends.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "7.1.1")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.1.1")]
    public interface IServiceBusMessageBatch_v_7_1_1: IServiceBusMessageBatch
    {
        /// <summary>
        /// Only the member name differs from the pre-7.1.1 shape; the Reflector wraps the raw
        /// Object as IAmqpMessageBatch.
        /// </summary>
        [ReflectionProperty("_innerBatch")]
        [ReflectionOverride(typeof(IServiceBusMessageBatch))]
        [ReflectorTest(RuntimeResolution = true)]
        public new Reflector<Object, IAmqpMessageBatch> InnerBatch { get;  }
    }
}
