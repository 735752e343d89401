/*
 * Detects the backend behind an asynchronous Kafka ProduceAsync call by giving one shared
 * KafkaProduceBackendDetector to the asynchronous detection base class. Its interceptor id comes
 * from the fast registry entry KafkaProducerExitProduceAsync.
 */
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.Kafka.BackendDetectors;

namespace AlviRel.Agent.Interceptors
{
    internal sealed class KafkaProduceAsyncExitInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly KafkaProduceBackendDetector BackendDetector = new KafkaProduceBackendDetector();

        /// <summary>
        /// The same static detector fills all three base constructor roles.
        /// </summary>
        public KafkaProduceAsyncExitInterceptor() : base(BackendDetector, BackendDetector, BackendDetector)
        {
        }

        public override string getName()
        {
            return "Kafka Producer Async Exit ProduceAsync";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.KafkaProducerExitProduceAsync);
        }
    }
}
