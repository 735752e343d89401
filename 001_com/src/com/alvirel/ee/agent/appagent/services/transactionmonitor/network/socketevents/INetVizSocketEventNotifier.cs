/*
 * Declares notifications for entry and exit calls carrying a NetVizContext, and for socket
 * connect, accept and close events.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
	public interface INetVizSocketEventNotifier {
		void notifyEntryCall(NetVizContext netVizContext);

		void notifyExitCall(NetVizContext netVizContext);

		void notifySocketConnected(SocketEvent socketEvent);

		void notifySocketAccepted(SocketEvent socketEvent);

		void notifySocketClosed(SocketEvent socketEvent);
	}
}
