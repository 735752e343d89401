/*
 * Describes two shapes of the consume call on Confluent.Kafka's Consumer`2, split by client
 * version, so the one matching the loaded assembly can be bound. Before 1.4.0 the call takes a
 * timeout plus explicit key and value deserializers; from 1.4.0 on it takes only the timeout.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Runtime.Serialization.Formatters;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    /// <summary>
    /// NuGet range notation includes the lower bound and excludes the upper, so 1.3.x lands here
    /// while 1.4.0 lands on IConsumer_v140, with no overlap.
    /// </summary>
    [RuntimeTarget(
        "Confluent.Kafka.Consumer`2, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0",
        MaximumNotSupportedVersion                   = "1.4.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0-beta3,1.4.0)")]
    public interface IConsumer_v100_v140
    {
        /// <summary>
        /// Both deserializers and the result stay untyped objects, since their real generic types
        /// are known only at runtime.
        /// </summary>
        [return: RuntimeType("Confluent.Kafka.ConsumeResult`2, Confluent.Kafka")]
        object ConsumeImpl(int millisecondsTimeout,
            [RuntimeType("Confluent.Kafka.IDeserializer`1, Confluent.Kafka")] object keyDeserializer,
            [RuntimeType("Confluent.Kafka.IDeserializer`1, Confluent.Kafka")] object valueDeserializer);
    }

    [RuntimeTarget(
        "Confluent.Kafka.Consumer`2, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.4.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.4.0,)")]
    public interface IConsumer_v140
    {
        [return: RuntimeType("Confluent.Kafka.ConsumeResult`2, Confluent.Kafka")]
        object Consume(int millisecondsTimeout);
    }
}
