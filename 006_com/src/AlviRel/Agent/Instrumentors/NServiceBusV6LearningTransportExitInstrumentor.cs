/*
 * Hooks WriteMessage on NServiceBus.LearningTransportDispatcher so that outgoing sends through
 * that transport are seen under their own exit transformation.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusV6LearningTransportExitInstrumentor : AInstrumentor
    {
        public NServiceBusV6LearningTransportExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // A separate interceptor name keeps these sends apart from the interface-based
            // "NServiceBus v6 Exit" hooks.
            var methodTransformation = new MethodTransformation("NServiceBus v6 LearningTransport Exit", 0);
            // Both WriteMessage overloads are listed, one with and one without a trailing
            // CancellationToken, and they share one transformation.
            Instrumentation.AddClassToInstrument(
                "NServiceBus.LearningTransportDispatcher",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task WriteMessage(System.String,NServiceBus.Transport.IOutgoingTransportOperation,NServiceBus.Transport.TransportTransaction)", MethodMatchType.Signature, methodTransformation),
                new MethodMatch("System.Threading.Tasks.Task WriteMessage(System.String,NServiceBus.Transport.IOutgoingTransportOperation,NServiceBus.Transport.TransportTransaction,System.Threading.CancellationToken)", MethodMatchType.Signature, methodTransformation)
            );
        }
    }
}
