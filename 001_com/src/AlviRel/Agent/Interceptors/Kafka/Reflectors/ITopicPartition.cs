/*
 * Reads the topic name from a Confluent.Kafka TopicPartition; neither attribute sets any version
 * bounds.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.TopicPartition, Confluent.Kafka")]
    [NugetPackage("Confluent.Kafka")]
    public interface ITopicPartition
    {
        string Topic { get; }
    }
}
