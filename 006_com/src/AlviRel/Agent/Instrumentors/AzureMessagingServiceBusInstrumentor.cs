/*
 * Registers Azure Service Bus client methods for interception in three groups: sends and
 * scheduling on AmqpSender, per-message processing and error raising on the processor's
 * ReceiverManager, and message completion on ServiceBusReceiver. Each group builds its
 * MethodTransformation objects first and then hands them to the method matches, so one
 * transformation can serve several signatures. Every match gives the full signature, including the
 * return type and the generic parameter types, and uses the InheritsSearchAll class match rather
 * than IsClass.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AzureMessagingServiceBusInstrumentor : AInstrumentor
    {

        public AzureMessagingServiceBusInstrumentor()
        {
            // Initialize instrumentation
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // AmqpSender - Exit instrumentation
            var sendBatch = new MethodTransformation("Azure Messaging Service Bus Exit Send Batch", 0);
            // Like sendBatch, each of these names one kind of sender operation, so cancelling
            // scheduled messages, sending and scheduling are reported apart.
            var cancelSchedule = new MethodTransformation("Azure Messaging Service Bus Exit Cancel Schedule", 0);
            var send = new MethodTransformation("Azure Messaging Service Bus Exit Send", 0);
            var schedule = new MethodTransformation("Azure Messaging Service Bus Exit Schedule", 0);
            // SendAsync and ScheduleMessagesAsync are each listed three times, once per collection
            // parameter type (IList, IReadOnlyList, IReadOnlyCollection), because a signature
            // match hits only that exact overload. The three overloads of each method share one
            // transformation object, so a send through any of them reaches the same interceptor.
            // The ScheduleMessagesAsync entries also differ in return type: Int64[] for the IList
            // form and IReadOnlyList<Int64> for the other two.
            Instrumentation.AddClassToInstrument("Azure.Messaging.ServiceBus.Amqp.AmqpSender",
                ClassMatchType.InheritsSearchAll,
                new MethodMatch("System.Threading.Tasks.Task SendBatchAsync(Azure.Messaging.ServiceBus.ServiceBusMessageBatch,System.Threading.CancellationToken)", MethodMatchType.Signature, sendBatch),
                new MethodMatch("System.Threading.Tasks.Task CancelScheduledMessagesAsync(System.Int64[],System.Threading.CancellationToken)", MethodMatchType.Signature, cancelSchedule),
                new MethodMatch("System.Threading.Tasks.Task SendAsync(System.Collections.Generic.IList`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, send),
                new MethodMatch("System.Threading.Tasks.Task SendAsync(System.Collections.Generic.IReadOnlyList`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, send),
                new MethodMatch("System.Threading.Tasks.Task SendAsync(System.Collections.Generic.IReadOnlyCollection`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, send),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Int64[]> ScheduleMessagesAsync(System.Collections.Generic.IList`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, schedule),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Collections.Generic.IReadOnlyList`1<System.Int64>> ScheduleMessagesAsync(System.Collections.Generic.IReadOnlyList`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, schedule),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Collections.Generic.IReadOnlyList`1<System.Int64>> ScheduleMessagesAsync(System.Collections.Generic.IReadOnlyCollection`1<Azure.Messaging.ServiceBus.ServiceBusMessage>,System.Threading.CancellationToken)", MethodMatchType.Signature, schedule));

            // ServiceBusProcessor Internal ReceiverManager - Entry instrumentation
            var receiverManagerEntry = new MethodTransformation("Azure Messaging Service Bus ReceiverManager Entry", 0);
            // Errors raised through RaiseExceptionReceived get their own exception transformation,
            // kept apart from the entry transformation used for message processing.
            var receiverManagerEx = new MethodTransformation("Azure Messaging Service Bus ReceiverManager Exception", 0);
            // ProcessOneMessage takes a single ServiceBusReceivedMessage, so the entry
            // transformation sits at the level of one message rather than a batch.
            Instrumentation.AddClassToInstrument("Azure.Messaging.ServiceBus.ReceiverManager",
                ClassMatchType.InheritsSearchAll,
                new MethodMatch("System.Threading.Tasks.Task ProcessOneMessage(Azure.Messaging.ServiceBus.ServiceBusReceivedMessage,System.Threading.CancellationToken)", MethodMatchType.Signature, receiverManagerEntry),
                new MethodMatch("System.Threading.Tasks.Task RaiseExceptionReceived(Azure.Messaging.ServiceBus.ProcessErrorEventArgs)", MethodMatchType.Signature, receiverManagerEx));

            // Basic ServiceBusReceiver - Entry instrumentation
            var receiverComplete = new MethodTransformation("Azure Messaging Service Bus Receiver Entry", 0);
            // For receivers used directly rather than through the processor, message completion is
            // the hook. CompleteAsync and CompleteMessageAsync share one transformation, so
            // completing through either name leads to the same Receiver Entry interceptor.
            Instrumentation.AddClassToInstrument("Azure.Messaging.ServiceBus.ServiceBusReceiver",
                ClassMatchType.InheritsSearchAll,
                new MethodMatch("System.Threading.Tasks.Task CompleteAsync(Azure.Messaging.ServiceBus.ServiceBusReceivedMessage,System.Threading.CancellationToken)", MethodMatchType.Signature, receiverComplete),
                new MethodMatch("System.Threading.Tasks.Task CompleteMessageAsync(Azure.Messaging.ServiceBus.ServiceBusReceivedMessage,System.Threading.CancellationToken)", MethodMatchType.Signature, receiverComplete));
        }
    }
}
