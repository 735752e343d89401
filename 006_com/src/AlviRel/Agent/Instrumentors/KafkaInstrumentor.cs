/*
 * Lists the Confluent Kafka producer and consumer methods to instrument, each entry giving a full
 * signature string, signature matching and a transformation that carries an interceptor name.
 * Generic types are written in metadata style, with a backtick and arity such as Producer`2, and
 * T1 and T2 standing for the class's type parameters.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class KafkaInstrumentor : AInstrumentor
    {
        public KafkaInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Both ProduceAsync overloads, with and without a CancellationToken, map to the same
            // transformation name, each through its own MethodTransformation instance.
            Instrumentation.AddClassToInstrument("Confluent.Kafka.Producer`2", ClassMatchType.IsClass,
                new MethodMatch("System.Void Produce(Confluent.Kafka.TopicPartition,Confluent.Kafka.Message`2<T1,T2>,System.Action`1<Confluent.Kafka.DeliveryReport`2<T1,T2>>)", MethodMatchType.Signature, new MethodTransformation("Kafka Producer Exit Produce")),
                new MethodMatch("System.Threading.Tasks.Task`1<Confluent.Kafka.DeliveryReport`2<T1,T2>> ProduceAsync(Confluent.Kafka.TopicPartition,Confluent.Kafka.Message`2<T1,T2>)", MethodMatchType.Signature, new MethodTransformation("Kafka Producer Async Exit ProduceAsync")),
                new MethodMatch("System.Threading.Tasks.Task`1<Confluent.Kafka.DeliveryReport`2<T1,T2>> ProduceAsync(Confluent.Kafka.TopicPartition,Confluent.Kafka.Message`2<T1,T2>,System.Threading.CancellationToken)", MethodMatchType.Signature, new MethodTransformation("Kafka Producer Async Exit ProduceAsync"))
                );

            // The ConsumeImpl<T1,T2> method and Consume(Int32) both carry the consumer entry name.
            Instrumentation.AddClassToInstrument("Confluent.Kafka.Consumer`2", ClassMatchType.IsClass,
                new MethodMatch("Confluent.Kafka.ConsumeResult`2<T1,T2> ConsumeImpl<T1,T2>(System.Int32,Confluent.Kafka.IDeserializer`1<T1>,Confluent.Kafka.IDeserializer`1<T2>)", MethodMatchType.Signature, new MethodTransformation("Kafka Consumer Entry Consume")),
                new MethodMatch("Confluent.Kafka.ConsumeResult`2<T1,T2> Consume(System.Int32)", MethodMatchType.Signature, new MethodTransformation("Kafka Consumer Entry Consume"))
                );
        }
    }
}
