/*
 * Hooks NamespaceManager.GetQueue and CreateQueue, both of which take a queue name string. They
 * report under a queue-exit interceptor that is separate from the IMessageSender exit hook.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MicrosoftServiceBusQueueExitInstrumentor : AInstrumentor, INetFxInstrumentor
    {
        public const string InterceptorName = "MicrosoftServiceBusQueue Exit";

        public MicrosoftServiceBusQueueExitInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // One transformation with no control-flow value serves both methods. The class is
            // named without a ClassMatchType, unlike the interface-based sender hook.
            MethodTransformation transformation = new MethodTransformation(InterceptorName);

            // NamespaceManager.GetQueue() and .CreateQueue() internally create a MessageSender prior to 2.2.2 (2.2.2 doesn't have these methods)
            Instrumentation.AddClassToInstrument("Microsoft.ServiceBus.NamespaceManager", new MethodMatch[] {
                    new MethodMatch("Microsoft.ServiceBus.Messaging.QueueDescription GetQueue(System.String)", transformation),
                    new MethodMatch("Microsoft.ServiceBus.Messaging.QueueDescription CreateQueue(System.String)", transformation)
            });
        }
    }
}
