/*
 * Builds a ClassMatch for the concrete QueueClient class by hand instead of using the
 * AddClassToInstrument helper. It then attaches three method matches and adds the result to the
 * instrumentation's ClassMatches. BeginSend and SendAsync both go to the begin interceptor, while
 * EndSend goes to the end interceptor, all with ControlFlowChoice.Last.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftServiceBusAsyncInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string AsyncBeginInterceptorName = "Microsoft ServiceBus Exit Async Begin";
        public const string AsyncEndInterceptorName = "Microsoft ServiceBus Exit Async End";

        public MicrosoftServiceBusAsyncInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            ClassMatch classMatch = new ClassMatch("Microsoft.ServiceBus.Messaging.QueueClient", ClassMatchType.IsClass, DotNetVersion.DotNetAny);
            // BeginSend and EndSend are matched by name rather than by signature, so no parameter
            // list is fixed for them. SendAsync is matched by its full signature taking a single
            // BrokeredMessage.
            classMatch.MethodMatches.Add(new MethodMatch("BeginSend", MethodMatchType.Name, AsyncBeginInterceptorName, (int)ControlFlowChoice.Last));
            classMatch.MethodMatches.Add(new MethodMatch("System.Threading.Tasks.Task SendAsync(Microsoft.ServiceBus.Messaging.BrokeredMessage)", MethodMatchType.Signature, AsyncBeginInterceptorName, (int)ControlFlowChoice.Last));
            classMatch.MethodMatches.Add(new MethodMatch("EndSend", MethodMatchType.Name, AsyncEndInterceptorName, (int)ControlFlowChoice.Last));

            Instrumentation.ClassMatches.Add(classMatch);
        }
    }
}
