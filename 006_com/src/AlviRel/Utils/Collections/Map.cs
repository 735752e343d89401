/*
 * Java-style map contract offering both a size() method and a Count property.
 */
namespace AlviRel.Utils.Collections
{
    public interface Map<K, V>
    {
        int size();

        bool isEmpty();

        bool containsKey(K key);

        bool containsValue(object value);

        V get(K key);

        V put(K key, V value);

        V remove(K key);

        void clear();

    
        int Count { get; }



    }
}
