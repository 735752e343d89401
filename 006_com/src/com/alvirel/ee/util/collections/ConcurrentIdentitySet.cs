/*
 * Keeps a concurrent set of objects compared by reference rather than Equals. It is backed by a
 * ConcurrentReferenceHashMap in IDENTITY_COMPARISONS mode, whose weakly held keys let members be
 * garbage collected and drop out. Every member maps to the same Dummy value.
 */
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.collections
{
    // An identity set backed by a ConcurrentReferenceHashMap (with reference comparisons). Includes some hack APIs.
    public class ConcurrentIdentitySet<K> where K : class
    {
        private readonly ConcurrentReferenceHashMap<K, object> _m = new ConcurrentReferenceHashMap<K, object>(ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS);
        private static readonly object Dummy = new object();

        public virtual bool add(K obj)
        {
            return _m.putIfAbsent(obj, Dummy) != null;
        }

        public virtual bool remove(K obj)
        {
            // The result is true when a mapping existed, because every stored value is the
            // non-null Dummy.
            return _m.remove(obj) != null;
        }

        public virtual int getSize()
        {
            // Goes through the map's size, which sweeps out collected members first.
            return _m.size();
        }

        public virtual System.Collections.Generic.ICollection<K> getSet()
        {
            return _m.getSet();
        }
    }
}
