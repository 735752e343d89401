/*
 * Extends LinkedHashMap so that eviction follows a flag set by the caller. removeEldestEntry
 * stores the key it is shown and returns removeEldest, and reset clears both, so eviction stays
 * off until setRemoveEldest(true) is called.
 */
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    class ObjectRegistryLRUCache<K, V> : LinkedHashMap<K, V>
    {

        internal bool removeEldest;

        internal K eldestKey;

        public virtual void reset()
        {
            removeEldest = false;
            eldestKey = default(K);
        }

        public virtual void setRemoveEldest(bool removeEldest)
        {
            this.removeEldest = removeEldest;
        }

        protected internal override bool removeEldestEntry(KeyValuePair<K, V> eldest)
        {
            eldestKey = eldest.Key;
            return removeEldest;
        }

        public virtual K getEldestKey()
        {
            return eldestKey;
        }
    }
}
