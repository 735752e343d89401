/*
 * Buffers SocketEvent objects in a bounded list kept in a ClearableThreadLocal. addEvent creates
 * the list on first use and appends until the limit is reached, after which events are dropped
 * with a warning. drainEvents hands back a copy of the buffered events and empties the list, and
 * clearEvents replaces the list without returning anything. The limit is shared by all lists and
 * can be changed at any time through setSocketEventLimit.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
    public class SocketEventHolder {
        private const int DEFAULT_SOCKET_EVENTS_CAPACITY = 100;

        private readonly com.alvirel.ee.agent.util.ClearableThreadLocal<System.Collections.Generic.IList<SocketEvent>> socketEvents = new com.alvirel.ee.agent.util.ClearableThreadLocal<System.Collections.Generic.IList<SocketEvent>>();
        private static readonly com.alvirel.util.org.apache.log4j.Logger logger = com.alvirel.util.org.apache.log4j.Logger.getLogger(com.alvirel.ee.agent.util.log4j.LogContext.NETWORK + com.alvirel.ee.agent.appagent.services.transactionmonitor.network.SocketAgent.CLASS);

        /// <summary>
        /// Volatile so a new limit is seen on the next addEvent; it is also the initial list
        /// capacity, so a negative value makes new List throw ArgumentOutOfRangeException in
        /// addEvent and clearEvents, and zero drops every event.
        /// </summary>
        private volatile int SocketEvent_Limit = DEFAULT_SOCKET_EVENTS_CAPACITY;

        public SocketEventHolder() {
        }

        public virtual void addEvent(SocketEvent socketEvent) {
            System.Collections.Generic.IList<SocketEvent> socketEventList = socketEvents.get();
            if (socketEventList == null) {
                socketEventList = new System.Collections.Generic.List<SocketEvent>(SocketEvent_Limit);
                socketEvents.set(socketEventList);
            }
            // With the default of 100 the list holds at most 100 events; the 101st and each later
            // one are dropped and logged. Lowering the limit below the current count keeps the
            // existing events but refuses new ones.
            if (socketEventList.Count >= SocketEvent_Limit) {
                System.String message = System.String.Format("Socket Event limit reached/overwrite detected limit={0}, ensure draianEvents is being called for each request", SocketEvent_Limit); // NOI18N
                logger.warn(message);
                return;
            }
            socketEventList.Add(socketEvent);
        }

        /// <summary>
        /// Any buffered events are discarded, not returned.
        /// </summary>
        public virtual void clearEvents() {
            socketEvents.set(new System.Collections.Generic.List<SocketEvent>(SocketEvent_Limit));
        }

        /// <summary>
        /// Returns null, not an empty collection, when no list has been set yet. The copy is taken
        /// before Clear so the returned events survive, and the same list stays in place for later
        /// adds.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<SocketEvent> drainEvents() {
            System.Collections.Generic.IList<SocketEvent> eventList = socketEvents.get();
            if (eventList == null) {
                return null;
            }
            System.Collections.Generic.ICollection<SocketEvent> drained = new System.Collections.Generic.List<SocketEvent>(eventList);
            eventList.Clear();
            return drained;
        }

        public virtual void setSocketEventLimit(int socketEventLimit) {
            this.SocketEvent_Limit = socketEventLimit;
        }
    }
}
