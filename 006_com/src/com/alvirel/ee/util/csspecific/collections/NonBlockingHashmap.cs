namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java's non-blocking hash map: a concurrent map read and written without locks.
    /// </summary>
    public class NonBlockingHashmap<K, V> : ADConcurrentHashMap<K, V>
    {
    }
}
