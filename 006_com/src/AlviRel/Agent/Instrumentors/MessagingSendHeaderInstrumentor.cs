/*
 * Targets the parameterless Message.AdjustToSend method under its own interceptor name with
 * ControlFlowChoice.First, using the single class-and-method registration shortcut instead of a
 * match array.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MessagingSendHeaderInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "Messaging exit send addheader";

        public MessagingSendHeaderInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassAndMethodToInstrument("System.Messaging.Message", "System.Void AdjustToSend()", InterceptorName, (int)ControlFlowChoice.First);
        }
    }
}
