namespace com.alvirel.ee.util.collections.poolable
{
    /// <summary>
    /// Obfuscated name of PoolingHashMap.
    /// </summary>
    public class ox<K, V> : PoolingHashMap<K, V>
    {
        public ox(ok<K, V> entryFactory) : base(entryFactory)
        {
        }
    }
}
