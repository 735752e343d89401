using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.cache {
    /// <summary>
    /// A crude LRU Cache implementation using LinkedHashMap mechanics.
    /// 
    /// This implementation is NOT thread-safe and should NOT be shared across threads.
    /// </summary>
    public class LRUCache<K, V> : LinkedHashMap<K,V> {

        /// <summary>
        /// Max number of entries we hold in the map, the eldest entry is removed once the map grows beyond it
        /// deactivate by setting to 0
        /// </summary>
        private int spill;

        public LRUCache() : base(1000) {
        }

        public LRUCache(int capacity) : base(capacity) {
        }

        /// <summary>
        /// loadFactor is accepted but not passed to the base map.
        /// </summary>
        public LRUCache(int initialCapacity, float loadFactor) : base(initialCapacity) {
        }

        public LRUCache(int initialCapacity, int maxCapacity, float loadFactor) : base(initialCapacity) {
            this.spill = maxCapacity;
        }

        /// <summary>
        /// Called after an insert; returning true removes the eldest entry. A spill of 0 disables
        /// eviction, and the constructors without maxCapacity leave it at 0, so only the
        /// four-argument form bounds the map.
        /// </summary>
        protected internal override bool removeEldestEntry(KeyValuePair<K,V> eldest) {
            if (spill == 0) {
                return false;
            }
            // Eviction starts only once the size exceeds spill. With spill 100, the 101st insert
            // drops the eldest entry and keeps 100.
            if (size() > spill) {
                return true;
            }
            return false;
        }
    }
}
