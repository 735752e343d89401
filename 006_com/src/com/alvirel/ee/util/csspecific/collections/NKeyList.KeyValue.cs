namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Another name of Map, used by the memory calculators and map pools.
    /// </summary>
    public interface NKeyList<K, V> : Map<K, V>
    {
    }
}
