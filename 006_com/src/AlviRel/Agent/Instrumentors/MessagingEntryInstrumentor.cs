/*
 * Covers the receive side of System.Messaging queues. Three MessageQueue methods that each return
 * a received Message report to one entry interceptor: the cursor-based ReceiveCurrent, the
 * lookup-id receive and the asynchronous EndReceive. Every signature is written out in full,
 * internal parameter types included.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MessagingEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "Messaging entry receive";

        public MessagingEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Each match passes ControlFlowChoice.First, whereas the IIS and Service Bus hooks
            // pass Last.
            Instrumentation.AddClassToInstrument("System.Messaging.MessageQueue", new AlviRel.Agent.Conf.MethodMatch[] {
                        new AlviRel.Agent.Conf.MethodMatch("System.Messaging.Message ReceiveCurrent(System.TimeSpan,System.Int32,System.Messaging.Interop.CursorHandle,System.Messaging.MessagePropertyFilter,System.Messaging.MessageQueueTransaction,System.Messaging.MessageQueueTransactionType)", InterceptorName, (int)ControlFlowChoice.First),
                        new AlviRel.Agent.Conf.MethodMatch("System.Messaging.Message InternalReceiveByLookupId(System.Boolean,System.Messaging.MessageLookupAction,System.Int64,System.Messaging.MessageQueueTransaction,System.Messaging.MessageQueueTransactionType)", InterceptorName, (int)ControlFlowChoice.First),
                        new AlviRel.Agent.Conf.MethodMatch("System.Messaging.Message EndReceive(System.IAsyncResult)", InterceptorName, (int)ControlFlowChoice.First)
            });
        }
    }
}
