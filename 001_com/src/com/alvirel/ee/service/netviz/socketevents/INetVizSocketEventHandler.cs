/*
 * Declares callbacks for entry and exit calls, which take a network visibility context, and for
 * socket connect, accept and close events.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;

namespace com.alvirel.ee.service.netviz.socketevents
{
    public interface INetVizSocketEventHandler
    {
        void handleEntryCall(NetVizContext netVizContext);

        void handleExitCall(NetVizContext netVizContext);

        void handleSocketConnected(SocketEvent socketEvent);

        void handleSocketAccepted(SocketEvent socketEvent);

        void handleSocketClosed(SocketEvent socketEvent);
    }
}
