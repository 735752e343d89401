/*
 * Routes the Publish method of every IPublishMessages implementation to the same NServiceBus Exit
 * interceptor name that the send hook uses, written here as a literal rather than a constant and
 * with ControlFlowChoice.Last.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusPublishExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public NServiceBusPublishExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToInstrument("NServiceBus.Transports.IPublishMessages", ClassMatchType.ImplementsInterface, new MethodMatch[] {
                        new MethodMatch("System.Void Publish(NServiceBus.TransportMessage,NServiceBus.Unicast.PublishOptions)", "NServiceBus Exit", (int)ControlFlowChoice.Last)
            });
        }
    }
}
