using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// WCF Async entry point for TaskMethodInvoker and AsyncMethodInvoker.
    /// The AsyncMethodInvoker InvokeBegin is not used till the End is called, 
    /// so we have to add the begin interceptor only at this point.
    /// TaskMethodInvoker.InvokeBegin finishes immediatelly.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    sealed class WCFAsyncEntryInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string BeginInterceptorName = "WCF Async Entry Begin";
        public const string EndInterceptorName = "WCF Async Entry End";

        public WCFAsyncEntryInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();

            var methodMatches = new[]
            {
                  new Conf.MethodMatch(WellKnownMethodSignatures.System_ServiceModel_Dispatcher_MethodInvoker_InvokeBegin, BeginInterceptorName),
                  new Conf.MethodMatch(WellKnownMethodSignatures.System_ServiceModel_Dispatcher_MethodInvoker_InvokeEnd, EndInterceptorName)
            };

            // The same begin and end matches are shared by both invoker types, so async entry is
            // reported the same way for task-based and Begin/End services.
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemServiceModelDispatcherTaskMethodInvoker, methodMatches);
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemServiceModelDispatcherAsyncMethodInvoker, methodMatches);
        }
    }
}
