/*
 * Places two client-side Orleans hooks, both with ControlFlowChoice.Last. QueueRequest on the
 * generic AsynchQueueAgent goes to a propagation interceptor. GrainReference.InvokeMethod_Impl,
 * which returns a Task of object, goes to an async-call interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class OrleansExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string PropagationInterceptorName = "Orleans Client Grain Invoke";
        public const string AsyncExitCallInterceptorName = "Orleans Client Async Call";

        public OrleansExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // The class name carries the backtick arity suffix of a one-parameter generic type.
            // The signature writes its parameter as the placeholder T1 rather than as a concrete
            // type.
            Instrumentation.AddClassToInstrument("Orleans.Runtime.AsynchQueueAgent`1", new MethodMatch[] {
                new MethodMatch(
                    "System.Void QueueRequest(T1)",
                    MethodMatchType.Signature,
                    new MethodTransformation(PropagationInterceptorName, (int)ControlFlowChoice.Last))
            });

            Instrumentation.AddClassToInstrument("Orleans.Runtime.GrainReference", new MethodMatch[] {
                new MethodMatch(
                    "System.Threading.Tasks.Task`1<System.Object> InvokeMethod_Impl(Orleans.CodeGeneration.InvokeMethodRequest,System.String,Orleans.CodeGeneration.InvokeMethodOptions)",
                    MethodMatchType.Signature,
                    new MethodTransformation(AsyncExitCallInterceptorName,(int)ControlFlowChoice.Last))
            });
        }
    }
}
