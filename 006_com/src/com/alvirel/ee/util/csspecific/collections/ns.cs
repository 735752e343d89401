using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Obfuscated name of the Java Map: t put, e get, o remove, i putAll (no argument: clear), n size,
    /// ga keySet, gl values, gx key iterator. d is the key set when read and containsKey when called:
    /// the call binds to IKeyLookup.d, as a property is not invocable.
    /// </summary>
    public interface ns<K, V> : ADMap<K, V>, IKeyLookup<K>
    {
        new ICollection<K> d { get; }

        int n { get; }

        V e(K key);

        V t(K key, V value);

        V o(K key);

        void i(ns<K, V> map);

        void i();

        ICollection<K> ga();

        ICollection<V> gl();

        ni<K> gx();
    }
}
