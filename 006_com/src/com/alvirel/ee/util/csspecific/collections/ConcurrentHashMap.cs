namespace com.alvirel.ee.util.csspecific.collections
{
    internal class ConcurrentHashMap<K, V> : ADConcurrentHashMap<K, V>
    {
    }
}
