/*
 * Instruments the single-send exit call of a Service Bus sender by passing the async
 * backend-detection base a static AMQP sender detector and a send collector built on it.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus
{
    internal sealed class AzureMessagingServiceBusExitSendInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly AmqpSenderBackendDetector BackendDetector = new AmqpSenderBackendDetector();
        /// <summary>
        /// Must stay below the detector so its static initializer sees a non-null detector.
        /// </summary>
        private static readonly AmqpSenderBackendCollectorSend BackendCollector = new AmqpSenderBackendCollectorSend(BackendDetector);

        /// <summary>
        /// The collector fills two base parameters.
        /// </summary>
        public AzureMessagingServiceBusExitSendInterceptor() :
            base(BackendDetector, BackendCollector, BackendCollector)
        { }

        public override string getName()
        {
            return "Azure Messaging Service Bus Exit Send";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusExitSendInterceptor);
        }
    }
}
