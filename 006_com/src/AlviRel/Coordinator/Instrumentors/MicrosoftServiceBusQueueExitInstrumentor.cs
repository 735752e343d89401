/*
 * Registers Send and SendAsync on Microsoft.ServiceBus.Messaging.MessageSender for
 * instrumentation. Both share one transformation built from a helper-returned name and the value
 * 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Microsoft service bus queue exit instrumentor
    /// </summary>
    internal sealed class MicrosoftServiceBusQueueExitInstrumentor : AInstrumentor
	{
        public MicrosoftServiceBusQueueExitInstrumentor()
        {
        	this.Instrumentation = CreateInstrumentation(false);
            MethodTransformation o = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(6, 847561189, typeof(Ionic.Zip.BadStateException), '\u001A'), 0);
            // AzureQueueExitInstrumentor also registers this same MessageSender class, with Send,
            // BeginSend, Receive and BeginReceive.
            MethodMatch[] A = new MethodMatch[]
            {
                new MethodMatch("Send", o),
                new MethodMatch("SendAsync", o)
            };
            this.Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.Messaging.MessageSender", A);
        }
    }
}
