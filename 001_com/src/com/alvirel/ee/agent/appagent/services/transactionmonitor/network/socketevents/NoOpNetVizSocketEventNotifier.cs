/*
 * Implements INetVizSocketEventNotifier with methods that each do nothing, so entry, exit and
 * socket connect, accept and close notices are all dropped.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    public class NoOpNetVizSocketEventNotifier : INetVizSocketEventNotifier
    {
        public virtual void notifyEntryCall(NetVizContext netVizContext) { }
        public virtual void notifyExitCall(NetVizContext netVizContext) { }
        public virtual void notifySocketConnected(SocketEvent socketEvent) { }
        public virtual void notifySocketAccepted(SocketEvent socketEvent) { }
        public virtual void notifySocketClosed(SocketEvent socketEvent) { }

        public override string ToString()
        {
            return "NoOpNetVizSocketEventNotifier";
        }
    }
}
