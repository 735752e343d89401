namespace com.alvirel.ee.util.collections.poolable
{
    /// <summary>
    /// Obfuscated name of the entry factory of a pooling map. A .NET dictionary keeps its entries
    /// inline rather than as objects, so there is nothing to pool beyond the size it is given.
    /// </summary>
    public class ok<K, V>
    {
        public ok(int poolSize)
        {
        }
    }
}
