/*
 * Registers only ChannelServices.SyncDispatchMessage, paired with RemotingService and 0, using the
 * single-method registration helper instead of a MethodMatch array.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Coordinator.Instrumentors
{
    sealed class MessagingSendHeaderInstrumentor : AInstrumentor
    {
        public MessagingSendHeaderInstrumentor()
        {
            instrumentation = newXmlGeneratedConf(false);
            
            instrumentation.AddClassAndMethodToInstrument(
                "System.Runtime.Remoting.Messaging.ChannelServices",
                "SyncDispatchMessage",
                "System.Runtime.Remoting.Services.RemotingService", 
                0
            );
        }
    }
}
