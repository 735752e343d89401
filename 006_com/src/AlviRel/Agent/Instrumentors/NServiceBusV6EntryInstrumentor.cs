/*
 * Hooks both Invoke overloads of NServiceBus.MainPipelineExecutor, which take a transport
 * MessageContext, under the "NServiceBus v6 Entry" transformation.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusV6EntryInstrumentor : AInstrumentor
    {
        public NServiceBusV6EntryInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // Both overloads share this one transformation object, so they report to the same
            // interceptor with the same argument 0.
            var methodTransformation = new MethodTransformation("NServiceBus v6 Entry", 0);
            // The second signature is the same call with an added CancellationToken.
            Instrumentation.AddClassToInstrument(
                "NServiceBus.MainPipelineExecutor",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task Invoke(NServiceBus.Transport.MessageContext)", MethodMatchType.Signature, methodTransformation),
                new MethodMatch("System.Threading.Tasks.Task Invoke(NServiceBus.Transport.MessageContext,System.Threading.CancellationToken)", MethodMatchType.Signature, methodTransformation)
            );
        }
    }
}
