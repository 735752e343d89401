/*
 * Implements ISocketEventReporter with methods that do nothing. Read, write, connect, accept and
 * close reports from streams or sockets are dropped, and exit calls are neither registered nor
 * deregistered.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    public class NoOpSocketEventReporter : ISocketEventReporter
    {
        public virtual void reportReadSocketEventFromStream(object stream, string classNameSource)
        {
        }

        public virtual void reportWriteSocketEventFromStream(object stream, string classNameSource)
        {
        }

        public virtual void reportConnectSocketEventFromStream(object stream, string classNameSource) { }

        public virtual void reportAcceptedSocketEventFromStream(object stream, string classNameSource) { }

        public virtual void reportClosedSocketEventFromStream(object stream, string classNameSource) { }

        public virtual void reportSocketEvent(string type, SocketWrapper socket, string classNameSource) { }

        /// <summary>
        /// Returns null for every exit call, since no holder is ever kept.
        /// </summary>
        public virtual SocketEventHolder getHolder(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall cec)
        {
            return null;
        }

        public virtual void registerNewExitForSocketEvents(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall cec)
        {
        }

        public virtual void deregisterExitForSocketEvents(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall cec)
        {
        }
    }
}
