namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java HashMap without locking; Add puts as Java does, replacing the value of a key already
    /// present instead of throwing.
    /// </summary>
    public class NonSynchronizedHashMap<K, V> : HashMap<K, V>
    {
        public new void Add(K key, V value)
        {
            put(key, value);
        }
    }
}
