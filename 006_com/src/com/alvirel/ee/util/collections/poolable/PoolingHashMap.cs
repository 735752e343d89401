using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.collections.poolable
{
    /// <summary>
    /// Hash map made with an entry factory; its entries live in the dictionary itself.
    /// </summary>
    public class PoolingHashMap<K, V> : HashMap<K, V>
    {
        public PoolingHashMap(PoolableEntryFactory<K, V> entryFactory)
        {
        }
    }
}
