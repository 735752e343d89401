using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
    public class RequestCounterHelper {

        // the concurrent map is much more performant
        private readonly ADConcurrentHashMap<long?, IAgentAtomicInteger> idCountTracker = new ADConcurrentHashMap<long?, IAgentAtomicInteger>();

        /// <summary>
        /// Entries are zeroed, not removed, so the map keeps every id seen since start and only
        /// grows.
        /// </summary>
        internal virtual void resetIdCountTracker() {
            ADIterator<long?> iit = idCountTracker.keySetIterator();
            while (iit.hasNext()) {
                long? id = iit.next();
                idCountTracker.get(id).set(0);
            }
            // no need to clear the map as the id might be reused. As it is a concurrent map, the numbers will be atomically updated above
        }

        public virtual IAgentAtomicInteger getIDCounter(long id) {
            IAgentAtomicInteger idCount = idCountTracker.get(id);
            if (idCount == null) {
                // putIfAbsent keeps the first counter when two threads race, and the re-read
                // returns that winner so both callers share one count.
                idCountTracker.putIfAbsent(id, new AgentAtomicIntegerImpl(0));
                return idCountTracker.get(id);
            }
            return idCount;
        }

    }
}
