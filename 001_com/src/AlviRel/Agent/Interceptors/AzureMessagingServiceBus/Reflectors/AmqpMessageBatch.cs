/*
 * Reads the messages of a Service Bus AMQP message batch across a member rename at 7.11.0. The
 * base interface declares BatchMessages, and two versioned views override it: one reads the
 * BatchMessages property before 7.11.0, and the other reads the _batchMessages field from 7.11.0
 * onward.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections.Generic;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors
{
    /// <summary>
    /// Both versioned views are listed here, so the one whose version range fits the loaded
    /// assembly can be chosen.
    /// </summary>
    [RuntimeTargetInclude(typeof(IAmqpMessageBatch_v_7_0_0))]
    [RuntimeTargetInclude(typeof(IAmqpMessageBatch_v_7_11_0))]
    public interface IAmqpMessageBatch
    {
        IEnumerable<object> BatchMessages { get; }
    }

    /// <summary>
    /// In NuGet interval notation, (,7.11.0-beta.1) excludes its upper bound, which matches
    /// MaximumNotSupportedVersion 7.11.0.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "(,7.11.0-beta.1)")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpMessageBatch, Azure.Messaging.ServiceBus", MaximumNotSupportedVersion = "7.11.0")]
    public interface IAmqpMessageBatch_v_7_0_0 : IAmqpMessageBatch
    {
        [ReflectionOverride(typeof(IAmqpMessageBatch))]
        [ReflectionProperty("BatchMessages")]
        new IEnumerable<object> BatchMessages { get; }
    }

    /// <summary>
    /// A bare NuGet version is an inclusive minimum, so this covers 7.11.0-beta.1 and later.
    /// </summary>
    [NugetPackage("Azure.Messaging.ServiceBus", Versions = "7.11.0-beta.1")]
    [RuntimeTarget("Azure.Messaging.ServiceBus.Amqp.AmqpMessageBatch, Azure.Messaging.ServiceBus", MinimumSupportedVersion = "7.11.0")]
    public interface IAmqpMessageBatch_v_7_11_0 : IAmqpMessageBatch
    {
        [ReflectionOverride(typeof(IAmqpMessageBatch))]
        [ReflectionProperty("_batchMessages")]
        new IEnumerable<object> BatchMessages { get; }
    }
}
