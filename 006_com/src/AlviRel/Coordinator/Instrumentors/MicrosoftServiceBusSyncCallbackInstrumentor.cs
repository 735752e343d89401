/*
 * Pairs the nested type AsyncMessageSession inside ReceiverClientEntity, named with the CLR '+'
 * nested-type separator, with a helper-returned name, HandleMessage and the value -1 for
 * instrumentation.
 */
namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Instrumentor Exit OnMessage synchornous callbacks from windows azure service bus
    /// </summary>
    internal sealed class MicrosoftServiceBusSyncCallbackInstrumentor : AInstrumentor
    {
        public MicrosoftServiceBusSyncCallbackInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            this.Instrumentation.AddClassAndMethodToInstrument("Microsoft.ServiceBus.Messaging.ReceiverClientEntity+AsyncMessageSession", com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289251423, 'Æ', 5), "HandleMessage", -1);
        }
    }
}
