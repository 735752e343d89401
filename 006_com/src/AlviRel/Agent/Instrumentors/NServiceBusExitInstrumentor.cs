/*
 * Routes both Send overloads of every NServiceBus ISendMessages implementation to a single exit
 * interceptor through a shared transformation. One overload is addressed by an Address and the
 * other by SendOptions.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "NServiceBus Exit";

        public NServiceBusExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // No control-flow value is given here, unlike the publish hook, which passes
            // ControlFlowChoice.Last under the same interceptor name.
            MethodTransformation transformation = new MethodTransformation(InterceptorName);

            Instrumentation.AddClassToInstrument("NServiceBus.Transports.ISendMessages", ClassMatchType.ImplementsInterface,new MethodMatch[] {
                        new MethodMatch("System.Void Send(NServiceBus.TransportMessage,NServiceBus.Address)", transformation),
                        new MethodMatch("System.Void Send(NServiceBus.TransportMessage,NServiceBus.Unicast.SendOptions)", transformation)
            });
        }
    }
}
