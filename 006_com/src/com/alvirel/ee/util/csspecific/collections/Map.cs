using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java map with the .NET-style members some callers use.
    /// </summary>
    public interface Map<K, V> : IMap<K, V>
    {
        int Size { get; }

        ICollection<K> KeySet { get; }

        V Get(K key);

        void Add(K key, V value);
    }
}
