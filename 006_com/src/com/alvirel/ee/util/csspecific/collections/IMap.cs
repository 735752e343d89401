/*
 * Map interface that only extends ADMap and declares nothing more.
 */
namespace com.alvirel.ee.util.csspecific.collections
{
    public interface IMap<K, V> : ADMap<K, V>
    {
    }
}
