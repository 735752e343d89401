namespace com.alvirel.ee.util.csspecific.collections
{
    public class ConcurrentHashMap<K, V> : ADConcurrentHashMap<K, V>
    {
        public ConcurrentHashMap()
        {
        }

        public ConcurrentHashMap(int initialCapacity) : base(initialCapacity)
        {
        }
    }
}
