/*
 * Registers Send, BeginSend, Receive and BeginReceive on two MessageSender classes for
 * instrumentation. All four matches share one transformation, built from a name returned by a
 * helper call and the value 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    /// <summary>
    /// Azure Queue Exit instrumentor
    /// </summary>
    internal sealed class AzureQueueExitInstrumentor : AInstrumentor
    {
        public AzureQueueExitInstrumentor()
        {
            this.Instrumentation = CreateInstrumentation(false);
            MethodTransformation o = new MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(2, 847568460, typeof(com.ralbevel.ee.dto.pb.DotnetCallElementWrapper), 'Ä'), 0);
            // Both class registrations below reuse this one array, so editing the method list
            // changes both classes.
            MethodMatch[] A = new MethodMatch[] { new MethodMatch("Send", o), new MethodMatch("BeginSend", o), new MethodMatch("Receive", o), new MethodMatch("BeginReceive", o) };
            this.Instrumentation.AddClassToInstrument("AlviRel.WindowsAzure.ServiceBus.Instrumention.Rules.MessageSender", A);
            this.Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.Messaging.MessageSender", A);
        }
    }
}
