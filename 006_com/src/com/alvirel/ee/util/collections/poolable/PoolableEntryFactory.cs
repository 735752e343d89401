namespace com.alvirel.ee.util.collections.poolable
{
    /// <summary>
    /// Entry factory of a pooling map. A .NET dictionary keeps its entries inline rather than as
    /// objects, so there is nothing to pool beyond the size it is given.
    /// </summary>
    public class PoolableEntryFactory<K, V>
    {
        public PoolableEntryFactory(int poolSize)
        {
        }
    }
}
