/*
 * Instruments the batch-send exit call of a Service Bus sender, giving the async backend-detection
 * base one static AMQP sender detector and a send-batch collector that wraps it.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus
{
    internal sealed class AzureMessagingServiceBusExitSendBatchInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly AmqpSenderBackendDetector BackendDetector = new AmqpSenderBackendDetector();
        /// <summary>
        /// Relies on BackendDetector being initialized first, which the textual order of these
        /// static fields guarantees.
        /// </summary>
        private static readonly AmqpSenderBackendCollectorSendBatch BackendCollector = new AmqpSenderBackendCollectorSendBatch(BackendDetector);

        /// <summary>
        /// The collector fills two base parameters.
        /// </summary>
        public AzureMessagingServiceBusExitSendBatchInterceptor()
            : base(BackendDetector, BackendCollector, BackendCollector)
        {
        }

        public override string getName()
        {
            return "Azure Messaging Service Bus Exit Send Batch";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusExitSendBatchInterceptor);
        }
    }
}
