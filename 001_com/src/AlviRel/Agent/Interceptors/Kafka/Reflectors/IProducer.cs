using AlviRel.Agent.Instrumentors;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    /// <summary>
    /// Binds to the Produce overload that takes a delivery handler; the same range overlaps with
    /// both ProduceAsync contracts.
    /// </summary>
    [RuntimeTarget(
        "Confluent.Kafka.Producer`2, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0,)")]
    public interface IProducer
    {
        // Note that this method doesn't return a value, so we don't intercept it as InstrumentionPoint
        // Alternatively, we could intercept it as CoreInstrumentationPoint, but we'd
        // still need to do reflective calls on the arguments. This adds a few lines of
        // code, some unnecessary function calls and typecasts, but protects us against
        // changes in the API

        void Produce(
            [RuntimeType("Confluent.Kafka.TopicPartition, Confluent.Kafka")]
            object topicPartition, // These are the arguments passed into the Produce method
            [RuntimeType("Confluent.Kafka.Message`2, Confluent.Kafka")]
            object message,
            [RuntimeType("System.Action<[Confluent.Kafka.DeliveryReport`2, Confluent.Kafka]>")]
            MulticastDelegate deliveryHandler);
    }
}
