namespace com.alvirel.ee.util.collections.poolable
{
    public class PoolableEntryFactory<K, V> : ok<K, V>
    {
        public PoolableEntryFactory(int poolSize) : base(poolSize)
        {
        }
    }
}
