/*
 * Hooks Dispatch on every type that implements any of three NServiceBus dispatcher interfaces. All
 * three share one "NServiceBus v6 Exit" transformation.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NServiceBusV6ExitInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Reported as disabled by default, unlike the entry instrumentor.
        /// </summary>
        public override bool DisabledByDefault => true;

        public NServiceBusV6ExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // The same transformation is reused for all three interfaces, so every dispatch shape
            // reaches one interceptor.
            var methodTransformation = new MethodTransformation("NServiceBus v6 Exit", 0);
            // The first interface lives in the Transports namespace, and its Dispatch takes
            // operations plus a ContextBag.
            Instrumentation.AddClassToInstrument(
                "NServiceBus.Transports.IDispatchMessages",
                ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Threading.Tasks.Task Dispatch(NServiceBus.Transports.TransportOperations,NServiceBus.Extensibility.ContextBag)", MethodMatchType.Signature, methodTransformation)
            );
            // The second interface lives in the Transport namespace, and its Dispatch adds a
            // TransportTransaction between the operations and the ContextBag.
            Instrumentation.AddClassToInstrument(
                "NServiceBus.Transport.IDispatchMessages",
                ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Threading.Tasks.Task Dispatch(NServiceBus.Transport.TransportOperations,NServiceBus.Transport.TransportTransaction,NServiceBus.Extensibility.ContextBag)", MethodMatchType.Signature, methodTransformation)
            );
            // IMessageDispatcher takes a CancellationToken in place of the ContextBag.
            // ImplementsInterfaceSearchAll is used for every interface here so that implementing
            // classes are found, not the interface itself.
            Instrumentation.AddClassToInstrument(
                "NServiceBus.Transport.IMessageDispatcher",
                ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Threading.Tasks.Task Dispatch(NServiceBus.Transport.TransportOperations,NServiceBus.Transport.TransportTransaction,System.Threading.CancellationToken)", MethodMatchType.Signature, methodTransformation)
            );
        }
    }
}
