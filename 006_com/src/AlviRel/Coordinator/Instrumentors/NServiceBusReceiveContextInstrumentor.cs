/*
 * Registers NServiceBus message handling for interception. It matches ReceiveContext.get_Message
 * and MessageReceiver.ProcessMessage, both using one MethodTransformation that names
 * NServiceBusReceiveContextInterceptor with 0.
 */
using AlviRel.Agent.Conf;
using ProtoBuf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class NServiceBusReceiveContextInstrumentor : AInstrumentor
    {
        public NServiceBusReceiveContextInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);

            // A single instance is created and passed to the method matches of both classes,
            // unlike instrumentors that build one per registration.
            IExtensible methodXform = new MethodTransformation("AlviRel.Agent.Engines.NServiceBusReceiveContextInterceptor", 0);
            instrumentation.AddClassToInstrument("NServiceBus.Pipeline.Contexts.ReceiveContext", new MethodMatch[]{
                new MethodMatch("get_Message", (MethodTransformation)methodXform)
            });
            // This is a separate class entry on the same configuration, so the two classes are
            // matched independently of each other.
            instrumentation.AddClassToInstrument("NServiceBus.MessageReceiver", new MethodMatch[]{
                new MethodMatch("ProcessMessage", (MethodTransformation)methodXform)
            });
        }
    }
}
