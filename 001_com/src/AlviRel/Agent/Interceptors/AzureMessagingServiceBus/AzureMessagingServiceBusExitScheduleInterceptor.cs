/*
 * Instruments the schedule exit call of a Service Bus sender, pairing one static AMQP sender
 * detector with a schedule collector built on it and handing both to the async backend-detection
 * base.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.BackendDetectors;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Common.Utilities;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus
{
    internal sealed class AzureMessagingServiceBusExitScheduleInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        private static readonly AmqpSenderBackendDetector BackendDetector = new AmqpSenderBackendDetector();
        /// <summary>
        /// Declared after the detector because static initializers run in text order; reversed, the
        /// collector would be given null.
        /// </summary>
        private static readonly AmqpSenderBackendCollectorSchedule BackendCollector = new AmqpSenderBackendCollectorSchedule(BackendDetector);

        /// <summary>
        /// The one collector fills three base parameters at once.
        /// </summary>
        public AzureMessagingServiceBusExitScheduleInterceptor() :
            base(BackendDetector, BackendCollector, BackendCollector, BackendCollector)
        { }

        public override string getName()
        {
            return "Azure Messaging Service Bus Exit Schedule";
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.AzureMessagingServiceBusExitScheduleInterceptor);
        }
    }
}
