/*
 * Describes the message batch for packages below 7.1.1, where the inner AMQP batch is reached
 * through a member named InnerBatch.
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
    /// (,7.1.1) has no lower bound and excludes 7.1.1, which the 7.1.1 shape covers instead.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "(,7.1.1)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.ServiceBusMessageBatch, Azure.Messaging.ServiceBus", MaximumNotSupportedVersion = "7.1.1")]
    public interface IServiceBusMessageBatch_v_7_0_0 : IServiceBusMessageBatch
    {
        /// <summary>
        /// The 7.1.1 shape's InnerBatch carries the same ReflectorTest setting; only the reflected
        /// member name differs.
        /// </summary>
        [ReflectionProperty("InnerBatch")]
        [ReflectionOverride(typeof(IServiceBusMessageBatch))]
        [ReflectorTest(RuntimeResolution = true)]
        public new Reflector<Object, IAmqpMessageBatch> InnerBatch { get; }
    }
}
