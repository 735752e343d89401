/*
 * Describes ProduceAsync on Confluent.Kafka's Producer`2 for versions from 1.0.0 up to but not
 * including 1.4.0, where it takes a topic partition and a message. IProducer_v140 covers 1.4.0 and
 * later, where the same call also takes a CancellationToken.
 */
using AlviRel.Agent.Instrumentors;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Threading.Tasks;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.Producer`2, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0",
        MaximumNotSupportedVersion                   = "1.4.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0,1.4.0)")]
    public interface IProducer_v100_v140
    {
        /// <summary>
        /// The declared type is the untyped Task; the attribute records that at runtime it is
        /// Task&lt;DeliveryResult`2&gt;, so no Result is reachable through this declaration.
        /// </summary>
        [return: RuntimeType("System.Threading.Tasks.Task<[Confluent.Kafka.DeliveryResult`2, Confluent.Kafka]>")]
        Task ProduceAsync(
            [RuntimeType("Confluent.Kafka.TopicPartition, Confluent.Kafka")]
            object topicPartition, // These are the arguments passed into the ProduceAsync method
            [RuntimeType("Confluent.Kafka.Message`2, Confluent.Kafka")]
            object message);
    }
}
