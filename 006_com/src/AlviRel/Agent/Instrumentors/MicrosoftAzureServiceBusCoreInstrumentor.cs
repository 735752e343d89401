/*
 * Instruments the Azure Service Bus MessageSender send and schedule calls and two
 * MessageReceivePump methods, giving each of the four signatures its own transformation.
 * MessageReceivePump is passed to AddClassToInstrument twice, once per method, instead of in one
 * call with two matches.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftAzureServiceBusCoreInstrumentor : AInstrumentor
    {
        public MicrosoftAzureServiceBusCoreInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // SendAsync is listed only for the overload taking an IList of Message, and
            // ScheduleMessageAsync for one Message plus a DateTimeOffset, returning Task`1 of
            // Int64.
            var t1 = new MethodTransformation("Microsoft Azure Service Bus Core MessageSender Exit SendAsync");
            var t2 = new MethodTransformation("Microsoft Azure Service Bus Core MessageSender Exit ScheduleMessageAsync");
            Instrumentation.AddClassToInstrument("Microsoft.Azure.ServiceBus.Core.MessageSender",
                new MethodMatch("System.Threading.Tasks.Task SendAsync(System.Collections.Generic.IList`1<Microsoft.Azure.ServiceBus.Message>)", MethodMatchType.Signature, t1),
                new MethodMatch("System.Threading.Tasks.Task`1<System.Int64> ScheduleMessageAsync(Microsoft.Azure.ServiceBus.Message,System.DateTimeOffset)", MethodMatchType.Signature, t2)
            );

            var t3 = new MethodTransformation("Microsoft Azure Service Bus Core MessageReceivePump Entry MessageDispatchTask");
            Instrumentation.AddClassToInstrument("Microsoft.Azure.ServiceBus.MessageReceivePump",
                new MethodMatch("System.Threading.Tasks.Task MessageDispatchTask(Microsoft.Azure.ServiceBus.Message)", MethodMatchType.Signature, t3)
            );

            // The fourth transformation covers RaiseExceptionReceived, which takes an Exception
            // and a String, rather than a send or dispatch call.
            var t4 = new MethodTransformation("Microsoft Azure Service Bus Core MessageReceivePump Exception Handling RaiseExceptionReceived");
            Instrumentation.AddClassToInstrument("Microsoft.Azure.ServiceBus.MessageReceivePump",
                new MethodMatch("System.Threading.Tasks.Task RaiseExceptionReceived(System.Exception,System.String)", MethodMatchType.Signature, t4)
            );
        }
    }
}
