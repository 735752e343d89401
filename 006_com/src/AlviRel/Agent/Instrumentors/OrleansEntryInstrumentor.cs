/*
 * Places two hooks on the Orleans silo side. InsideRuntimeClient.Invoke, which takes the target
 * addressable, the invokable and the incoming Message, goes to a grain entry interceptor. The
 * parameterless GrainMethodInvoker.Invoke goes to a separate method-invoke interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class OrleansEntryInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string GrainEntryInterceptorName = "Orleans Silo Grain Entry";
        public const string InvokeInterceptorName = "Orleans Silo Method Invoke";

        public OrleansEntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Both matches use an explicit StringMatch with StringMatchType.Equals and
            // MethodMatchType.Signature, so the full signature string is compared for equality.
            // Both also pass ControlFlowChoice.Last.
            Instrumentation.AddClassToInstrument("Orleans.Runtime.InsideRuntimeClient", new MethodMatch[] {
                new MethodMatch(
                    new StringMatch("System.Threading.Tasks.Task Invoke(Orleans.Runtime.IAddressable,Orleans.Runtime.IInvokable,Orleans.Runtime.Message)", StringMatchType.Equals),
                    MethodMatchType.Signature,
                    new MethodTransformation(GrainEntryInterceptorName, (int)ControlFlowChoice.Last))
            });

            Instrumentation.AddClassToInstrument("Orleans.Runtime.GrainMethodInvoker", new MethodMatch[] {
                new MethodMatch(
                    new StringMatch("System.Threading.Tasks.Task Invoke()", StringMatchType.Equals),
                    MethodMatchType.Signature,
                    new MethodTransformation(InvokeInterceptorName,(int) ControlFlowChoice.Last))
            });
        }
    }
}
