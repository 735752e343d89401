/*
 * Declares socket event notifications tied to transactions. It covers transaction start with a
 * socket event, transaction end, exit calls with their collected events, and socket connect,
 * accept and close.
 */
using System.Collections.Generic;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;

using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
	public interface ISocketEventNotifier {
		void notifyTransactionStart(SocketEvent socketEvent, ICurrentTransactionContext context);

        void notifyTransactionEnd(ICurrentTransactionContext context);

        /// <summary>
        /// This takes an ICurrentTransactionContextBase, while the start and end notifications take
        /// an ICurrentTransactionContext.
        /// </summary>
        void notifyExitCall(ICollection<SocketEvent> events,
				CurrentExitCall currentExitCall, SnapshotExitCall snapshotExitCall, 
				ICurrentTransactionContextBase ctcBase);

		/// <summary>
		/// Takes the same events and exit call pair as notifyExitCall, but targets an ISnapshot
		/// instead of a transaction context.
		/// </summary>
		void addNetworkSnapshotData(ICollection<SocketEvent> events,
				CurrentExitCall currentExitCall, SnapshotExitCall snapshotExitCall, ISnapshot snapshot);

		void notifySocketConnected(SocketEvent socketEvent);

		void notifySocketAccepted(SocketEvent socketEvent);

		void notifySocketClosed(SocketEvent socketEvent);
	}
}
