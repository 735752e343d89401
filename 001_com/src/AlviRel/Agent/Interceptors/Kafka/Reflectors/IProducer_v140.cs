/*
 * Describes ProduceAsync on Confluent.Kafka's Producer`2 from 1.4.0 on, where it takes a topic
 * partition, a message and a CancellationToken. It picks up exactly where the range of
 * IProducer_v100_v140 ends, and its untyped Task is recorded as Task<DeliveryResult`2> at runtime.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Threading.Tasks;
using System.Threading;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.Producer`2, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.4.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.4.0,)")]
    public interface IProducer_v140
    {
        [return: RuntimeType("System.Threading.Tasks.Task<[Confluent.Kafka.DeliveryResult`2, Confluent.Kafka]>")]
        Task ProduceAsync(
            [RuntimeType("Confluent.Kafka.TopicPartition, Confluent.Kafka")]
            object topicPartition, // These are the arguments passed into the ProduceAsync method
            [RuntimeType("Confluent.Kafka.Message`2, Confluent.Kafka")]
            object message,
            CancellationToken cancellationToken);
    }
}
