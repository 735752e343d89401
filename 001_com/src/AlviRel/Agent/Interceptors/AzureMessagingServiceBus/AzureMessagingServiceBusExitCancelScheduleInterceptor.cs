/*
 * Instruments the cancel-schedule exit call of a Service Bus sender by handing the shared async
 * backend-detection base an AMQP sender detector and a cancel-schedule collector wired to that
 * same detector.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus
{
    internal sealed class AzureMessagingServiceBusExitCancelScheduleInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly AmqpSenderBackendDetector BackendDetector = new AmqpSenderBackendDetector();
        /// <summary>
        /// Built from the detector above, so these static fields must keep this order or the
        /// collector would receive null, since static initializers run in text order.
        /// </summary>
        private static readonly AmqpSenderBackendCollectorCancelSchedule BackendCollector = new AmqpSenderBackendCollectorCancelSchedule(BackendDetector);

        public AzureMessagingServiceBusExitCancelScheduleInterceptor() :
            base(BackendDetector, BackendCollector)
        { }

        public override string getName()
        {
            return "Azure Messaging Service Bus Exit Cancel Schedule";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusExitCancelScheduleInterceptor);
        }
    }
}
