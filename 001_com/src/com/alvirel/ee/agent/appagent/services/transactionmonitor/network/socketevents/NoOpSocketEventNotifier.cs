/*
 * Implements ISocketEventNotifier with methods that each do nothing. Transaction start and end
 * notices, exit calls with their socket events, snapshot data and socket life cycle notices are
 * all dropped.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    public class NoOpSocketEventNotifier : ISocketEventNotifier
    {
        public virtual void notifyTransactionStart(SocketEvent @event, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
        {
        }

        public virtual void notifyTransactionEnd(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
        {
        }

        /// <summary>
        /// The events collection and the exit call details are ignored, so no network data is tied
        /// to the exit call.
        /// </summary>
        public virtual void notifyExitCall(System.Collections.Generic.ICollection<SocketEvent> events, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall snapshotExitCall, com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.ICurrentTransactionContextBase ctcBase)
        {
        }

        /// <summary>
        /// Adds nothing to the snapshot, whatever events are passed in.
        /// </summary>
        public virtual void addNetworkSnapshotData(System.Collections.Generic.ICollection<SocketEvent> events, com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall currentExitCall, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall snapshotExitCall, com.alvirel.ee.agent.appagent.services.snapshot.spi.ISnapshot snapshot)
        {
        }

        public virtual void notifySocketConnected(SocketEvent socketEvent) { }

        public virtual void notifySocketAccepted(SocketEvent socketEvent) { }

        public virtual void notifySocketClosed(SocketEvent socketEvent) { }

        public override string ToString()
        {
            // Returns a name that differs from the class name.
            return "NoOpSocketCollector";
        }
    }
}
