/*
 * Routes the internal MessageQueue.SendInternal method to the messaging exit interceptor. That
 * method takes the object to send, a transaction and a transaction type.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MessagingExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string MessagingExitInterceptorName = "Messaging exit send";

        public MessagingExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Only the internal send method is matched, with ControlFlowChoice.First, and no
            // public Send overload is listed.
            Instrumentation.AddClassToInstrument("System.Messaging.MessageQueue", new AlviRel.Agent.Conf.MethodMatch[] {
                new AlviRel.Agent.Conf.MethodMatch("System.Void SendInternal(System.Object,System.Messaging.MessageQueueTransaction,System.Messaging.MessageQueueTransactionType)", MessagingExitInterceptorName, (int)ControlFlowChoice.First)
            });
        }
    }
}
