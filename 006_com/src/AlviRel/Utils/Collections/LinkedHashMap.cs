/*
 * Keeps key/value pairs in insertion order by wrapping a non-generic OrderedDictionary and casting
 * values back to TVal on the way out. Every operation goes through that one private dictionary.
 * put and remove first read the old value with get and then return it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Utils.Collections
{
    // A C# implementation of Java's LinkedHashMap<TKey, TVal> that depends on ADMap<TKey, TVal>

    public class LinkedHashMap<TKey, TVal> : ADMap<TKey, TVal>, Map<TKey, TVal>
    {
        /// <summary>
        /// Keys and values are stored as object. OrderedDictionary enumerates its entries in
        /// insertion order, and it throws ArgumentNullException for a null key.
        /// </summary>
        private readonly OrderedDictionary map;

        public LinkedHashMap()
        {
            ADMapHelper.checkTValType<TVal>();
            map = new OrderedDictionary();
        }

        public LinkedHashMap(int capacity)
        {
            ADMapHelper.checkTValType<TVal>();
            map = new OrderedDictionary(capacity);
        }

        public int size()
        {
            return map.Count;
        }

        public bool isEmpty()
        {
            return map.Count == 0;
        }

        public bool containsKey(TKey key)
        {
            return map.Contains(key);
        }

        public bool containsValue(object value)
        {
            foreach (object storedValue in map.Values)
            {
                if (Equals(storedValue, value))
                    return true;
            }
            return false;
        }

        public virtual TVal get(TKey key)
        {
            // OrderedDictionary's indexer gives null for an absent key. This cast passes that null
            // on when TVal is a reference type.
            return (TVal)map[key];
        }

        public TVal put(TKey key, TVal value)
        {
            TVal previousValue = get(key);
            // Setting a key that already exists replaces the value in place, so the entry keeps
            // its position; only new keys are appended at the end.
            map[key] = value;
            return previousValue;
        }

        public TVal remove(TKey key)
        {
            TVal previousValue = get(key);
            map.Remove(key);
            return previousValue;
        }

        protected internal virtual bool removeEldestEntry(KeyValuePair<TKey, TVal> eldest)
        {
            return false;
        }

        public void clear()
        {
            map.Clear();
        }

        public int Count
        {
            get { return map.Count; }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                return CollectionHelper.toGenericCollection<TKey>(map.Keys);
            }
        }

        public ICollection<TVal> values()
        {
            return CollectionHelper.toGenericCollection<TVal>(map.Values);
        }

        public void putAll(ADMap<TKey, TVal> inMap)
        {
            // Writes straight into the dictionary instead of calling put, so no previous values
            // are fetched. New keys are appended in the order of inMap.Keys.
            foreach (TKey key in inMap.Keys)
            {
                map[key] = inMap.get(key);
            }
        }

        public int getJavaAlgorithmHashCode()
        {
            // Adds up the per-entry hashes, so insertion order does not matter. For example,
            // entries hashing 3^5=6 and 1^1=0 give 6 in either order, and int overflow wraps when
            // unchecked.
            int h = 0;
            IDictionaryEnumerator impl = map.GetEnumerator();
            while (impl.MoveNext())
                h += hashCode(impl.Key, impl.Value);
            return h;
        }

        static int hashCode(Object key, Object val)
        {
            return ((key == null) ? 0 : key.GetHashCode()) ^
                   ((val == null) ? 0 : val.GetHashCode());
        }
    }
}
