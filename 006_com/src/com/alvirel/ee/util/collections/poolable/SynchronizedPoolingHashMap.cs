/*
 * Passes the entry factory to PoolingHashMap and declares no members of its own.
 */
namespace com.alvirel.ee.util.collections.poolable
{
    public class SynchronizedPoolingHashMap<K, V> : PoolingHashMap<K, V>
    {
        public SynchronizedPoolingHashMap(PoolableEntryFactory<K, V> entryFactory) : base(entryFactory)
        {
        }
    }
}
