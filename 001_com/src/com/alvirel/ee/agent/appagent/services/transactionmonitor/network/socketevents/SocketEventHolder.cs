namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
    using System.Collections.Generic;
    using ADConcurrentSet = com.alvirel.ee.util.csspecific.collections.ADConcurrentSet<SocketEvent>;

    /// <summary>
    /// Contains information about a socket event that occurs on an exit call. This holder
    /// collects events when they happen, then drains them at the end of an exit call.
    /// </summary>
    /// <seealso cref= com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEvent </seealso>
    public class SocketEventHolder
    {
        private const int SOCKET_EVENT_LIMIT_DEFAULT = 100;

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.network.SocketEventHolder");

        private static readonly AlviRel.Log.ILogger rateLimitLogger = AlviRel.Log.LogManager.CreateRateLimitLogger(logger, 2, 300000);

        private readonly com.alvirel.ee.util.csspecific.collections.ADConcurrentSet<SocketEvent> socketEvents;
        private volatile int socketEventLimit = SOCKET_EVENT_LIMIT_DEFAULT;

        public SocketEventHolder()
        {
            socketEvents = new ADConcurrentSet();
        }

        public void addEvent(SocketEvent socketEvent)
        {
            // Events past the limit are dropped, not queued, so one exit call keeps at most
            // socketEventLimit events. The count check and add are separate steps, so concurrent
            // adders can briefly go past the limit.
            if (socketEvents.Count >= socketEventLimit)
            {
    
              // Rate limited to 2 messages per 300000 ms, so a chatty exit call cannot flood the
              // log.
              rateLimitLogger.Debug($"Per-exit socket event limit hit : {socketEventLimit}");
              return;
            }
            socketEvents.add(socketEvent);
        }

        /// <summary>
        /// Returns a snapshot and empties the holder, so each event is handed off once. An event
        /// added between the copy and the clear is lost.
        /// </summary>
        public ICollection<SocketEvent> drainEvents()
        {

            // The list is a copy, so callers can use it after the set is cleared.
            var ret = new List<SocketEvent>(socketEvents.getProperSet());
            socketEvents.clear();
            return ret;
        }
    }
}
