/*
 * Gives a view of the generic Confluent.Kafka ConsumeResult`2 without its key and value types,
 * reading the topic, the partition-end flag and the message metadata.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Kafka;

#nullable enable

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0-beta3,)")]
    [RuntimeTarget("Confluent.Kafka.ConsumeResult`2, Confluent.Kafka", MinimumSupportedVersion = "1.0.0.0")]
    public interface IConsumeResult
    {
        public string Topic { get; }
        public Boolean IsPartitionEOF { get; }
        /// <summary>
        /// Wrapped as IMessageMetadata whatever the result's key and value types are.
        /// </summary>
        public Reflector<Object, IMessageMetadata> Message { get; }
    }
}
