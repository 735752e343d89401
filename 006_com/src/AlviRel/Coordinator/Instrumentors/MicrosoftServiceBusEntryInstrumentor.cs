/*
 * Registers InvokeOnMessageHandler, ReceiveAsync and InvokeOnMessageAsync on classes matched by
 * EndsWith against ReceiverClientEntity for instrumentation.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Entry instrumentor for the Microsoft service bus.
    /// </summary>
    internal sealed class MicrosoftServiceBusEntryInstrumentor : AInstrumentor
    {
        public MicrosoftServiceBusEntryInstrumentor()
        {
        	this.Instrumentation = CreateInstrumentation(false);
            // This single transformation, built from a helper-returned name and -1, is shared by
            // all three matches below.
            MethodTransformation noParam = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847561155, typeof(com.alvirel.ee.agent.appagent.services.snapshot.callstack.CoalescedCallStackSample), ':'), -1);
            this.Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.Messaging.ReceiverClientEntity", ClassMatchType.EndsWith, new MethodMatch[]
            {
            	new MethodMatch("InvokeOnMessageHandler", noParam),
                new MethodMatch("ReceiveAsync", noParam),
                new MethodMatch("InvokeOnMessageAsync", noParam)
            });
        }
    }
}
