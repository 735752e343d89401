/*
 * Registers the client side of asynchronous WCF calls for interception. On ServiceChannel's nested
 * SendAsyncResult type, Begin, StartSend and CallComplete each get their own interceptor name, and
 * ServiceChannel.EndCall gets the end-exit name. The four public constants are the names that tie
 * each matched method to its interceptor. The class is abstract, so this registration runs only
 * when a subclass is constructed.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal abstract class AWCFAsyncExitInstrumentor : AInstrumentor
    {
        public const string BeginExitInterceptorName            = "WCF Async Begin Exit";
        public const string ExitCorrelatorInterceptorName       = "WCF Async Exit Correlator";
        public const string CallCompleteInterceptorName         = "WCF AsyncResult Complete";
        public const string EndExitInterceptorName              = "WCF Async End Exit";

        public AWCFAsyncExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration */
            Instrumentation.AddClassToInstrument("System.ServiceModel.Channels.ServiceChannel+SendAsyncResult",
                new MethodMatch("Begin", MethodMatchType.Name,
                                    BeginExitInterceptorName, -1),
                new MethodMatch("StartSend", MethodMatchType.Name,
                                    ExitCorrelatorInterceptorName, -1),
                new MethodMatch("CallComplete", MethodMatchType.Name,
                                    CallCompleteInterceptorName, -1));
            // EndCall is declared on the outer ServiceChannel rather than on the nested type, so
            // it needs its own class entry. Like the others, it is matched by method name alone
            // rather than by full signature.
            Instrumentation.AddClassToInstrument("System.ServiceModel.Channels.ServiceChannel",
                new MethodMatch("EndCall", MethodMatchType.Name,
                                    EndExitInterceptorName, -1));
        }
    }
}
