/*
 * Registers the synchronous and asynchronous message-dispatch methods of remoting's
 * ChannelServices on a new configuration. Both methods are paired with ServerChannelSinkStack and
 * the value 0.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class MessagingEntryInstrumentor : AInstrumentor
    {
        public MessagingEntryInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);

            instrumentation.AddClassToInstrument("System.Runtime.Remoting.Messaging.ChannelServices",
                new MethodMatch[] {
                new MethodMatch("SyncDispatchMessage", "System.Runtime.Remoting.Channels.ServerChannelSinkStack", 0),
                new MethodMatch("AsyncDispatchMessage", "System.Runtime.Remoting.Channels.ServerChannelSinkStack", 0)
                });
        }
    }
}
