/*
 * Set built on BoundedConcurrentReferenceHashMap: each member is a key mapped to one shared marker
 * object, so bounds checks, skip mode and purging all come from the map.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.collections.bounded.safety;

namespace com.alvirel.ee.agent.util.bounded.collections
{
    public class BoundedConcurrentReferenceHashSet<T> : BoundedConcurrentReferenceHashMap<T, object> where T : class
    {
        /// <summary>
        /// One static marker shared by every instance and every key. Values are held STRONG, so the
        /// marker is never collected.
        /// </summary>
        private static readonly object _unused = new object();

        public BoundedConcurrentReferenceHashSet(int initialCapacity, float loadFactor, int concurrencyLevel,
            ConcurrentReferenceHashMap.ReferenceType keyType, ConcurrentReferenceHashMap.StaleEntryListener staleListener, 
            EnumSet options, int upperLimit, float boundsBufferPercentage, BoundsPolicy policy,
            ICustomAction? customAction, string serviceName, string propertyName, bool skipCapacityCheck)
            : base(initialCapacity, loadFactor, concurrencyLevel, keyType, ConcurrentReferenceHashMap.ReferenceType.STRONG,
            new StaleEntryListenerDelegate(staleListener), options, upperLimit, boundsBufferPercentage,
            policy, customAction, serviceName, propertyName, skipCapacityCheck)
        {
        }

        public bool add(T @object)
        {
            // Treats a null result from put as a newly added element.
            return put(@object, _unused) == null;
        }

        public bool contains(T @object)
        {
            return containsKey(@object);
        }

        public bool remove(T key)
        {
            return base.remove(key) != null;
        }

        /// <summary>
        /// Adapts a non-generic StaleEntryListener to the StaleEntryListener&lt;object&gt; the map
        /// expects. The removed value is ignored, and a null listener makes the adapter do nothing.
        /// </summary>
        private class StaleEntryListenerDelegate : ConcurrentReferenceHashMap.StaleEntryListener<object>
        {
            private ConcurrentReferenceHashMap.StaleEntryListener staleEntryListener_;
            public StaleEntryListenerDelegate(ConcurrentReferenceHashMap.StaleEntryListener staleEntryListener) => staleEntryListener_ = staleEntryListener;
            public void removedValue(object a) => staleEntryListener_?.removed();
        }
    }
}
