/*
 * Registers ExecuteSyncCallback on the nested SyncCallbackAsyncResult type of MessageReceivePump
 * with ControlFlowChoice.Last; the plus sign in the class name is the runtime separator for a
 * nested type.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftServiceBusSyncCallbackInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "MicrosoftServiceBus SyncCallback";

        public MicrosoftServiceBusSyncCallbackInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassAndMethodToInstrument("Microsoft.ServiceBus.Messaging.MessageReceivePump+SyncCallbackAsyncResult", "System.Void ExecuteSyncCallback(System.Object)", InterceptorName, (int)ControlFlowChoice.Last);
        }
    }
}
