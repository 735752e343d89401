using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Obfuscated name of the Java ConcurrentHashMap (ADConcurrentHashMap), with the members of ns and y putIfAbsent.
    /// </summary>
    public class nq<K, V> : ADConcurrentHashMap<K, V>, ns<K, V>
    {
        ICollection<K> ns<K, V>.d => Keys;

        public virtual int n => size();

        public virtual bool d(K key)
        {
            return containsKey(key);
        }

        public virtual V e(K key)
        {
            return get(key);
        }

        public virtual V t(K key, V value)
        {
            return put(key, value);
        }

        public virtual V y(K key, V value)
        {
            return putIfAbsent(key, value);
        }

        public virtual V o(K key)
        {
            return remove(key);
        }

        public virtual void i(ns<K, V> map)
        {
            putAll(map);
        }

        public virtual void i()
        {
            clear();
        }

        public virtual ICollection<K> ga()
        {
            return Keys;
        }

        public virtual ICollection<V> gl()
        {
            return getAllValues();
        }

        public virtual ni<K> gx()
        {
            return keySetIterator();
        }
    }
}
