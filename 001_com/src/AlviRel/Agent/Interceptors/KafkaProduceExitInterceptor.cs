/*
 * Detects the backend behind a synchronous Kafka Produce call by giving one shared
 * KafkaProduceBackendDetector to the synchronous detection base class. Its interceptor id comes
 * from the fast registry entry KafkaProducerExitProduce.
 */
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.Kafka.BackendDetectors;

namespace AlviRel.Agent.Interceptors
{
    internal sealed class KafkaProduceExitInterceptor : CommonSyncBackendDetectionInterceptor
    {
        private static readonly KafkaProduceBackendDetector BackendDetector = new KafkaProduceBackendDetector();

        /// <summary>
        /// One static detector fills all three base constructor roles and is shared by every
        /// instance.
        /// </summary>
        public KafkaProduceExitInterceptor() : base(BackendDetector, BackendDetector, BackendDetector)
        {
        }

        public override string getName()
        {
            return "Kafka Producer Exit Produce";
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.KafkaProducerExitProduce);
        }
    }
}
