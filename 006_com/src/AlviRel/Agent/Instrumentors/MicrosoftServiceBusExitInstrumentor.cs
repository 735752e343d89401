/*
 * Routes the single-message Send method of every IMessageSender implementation to the Service Bus
 * exit interceptor.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftServiceBusExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "MicrosoftServiceBus Exit";

        public MicrosoftServiceBusExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // The match gives only the interceptor name and no control-flow value. Conf types are
            // written fully qualified because this file does not import that namespace.
            Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.Messaging.IMessageSender", AlviRel.Agent.Conf.ClassMatchType.ImplementsInterface, new AlviRel.Agent.Conf.MethodMatch[] {
                    new AlviRel.Agent.Conf.MethodMatch("System.Void Send(Microsoft.ServiceBus.Messaging.BrokeredMessage)", InterceptorName)
            });
        }
    }
}
