/*
 * Attaches one entry interceptor to every type that implements IMessageReceiver, covering the
 * parameterless, Int64 and TimeSpan Receive overloads that return a BrokeredMessage.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftServiceBusEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "MicrosoftServiceBus Entry";

        public MicrosoftServiceBusEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // ControlFlowChoice.Last is set once on this shared transformation, so all three
            // Receive overloads get the same interceptor and the same setting.
            MethodTransformation transformation = new MethodTransformation(InterceptorName, (int)ControlFlowChoice.Last);

            Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.Messaging.IMessageReceiver", ClassMatchType.ImplementsInterface, new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("Microsoft.ServiceBus.Messaging.BrokeredMessage Receive()", transformation),
                    new AlviRel.Agent.Conf.MethodMatch("Microsoft.ServiceBus.Messaging.BrokeredMessage Receive(System.Int64)", transformation),
                    new AlviRel.Agent.Conf.MethodMatch("Microsoft.ServiceBus.Messaging.BrokeredMessage Receive(System.TimeSpan)", transformation)
            });
        }
    }
}
