using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Obfuscated name of the Java HashMap, with the members of ns.
    /// </summary>
    public class nv<K, V> : HashMap<K, V>, ns<K, V>
    {
        public nv()
        {
        }

        public nv(int size) : base(size)
        {
        }

        ICollection<K> ns<K, V>.d => Keys;

        public virtual int n => Count;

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
            return values();
        }

        public virtual ni<K> gx()
        {
            return new ADIterator<K>(Keys);
        }
    }
}
