/*
 * Gives readers lock-free access to a key-value map by keeping it behind one volatile field and
 * replacing that field on every change. The mutating calls put, remove, putAll and clear take a
 * shared lock, build a fresh ADHashMap, change it, and only then publish it. Read calls use
 * whichever map was last published. They never lock, so a read running alongside a write sees
 * either the old map or the new one.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Utils.Collections;
namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// ADM -Used Internally.
    /// </summary>
    internal class CopyOnWriteMap<K, V> : ADMap<K, V>, AlviRel.Utils.Collections.Map<K, V>
    {
        /// <summary>
        /// Volatile, so a reader on another thread sees the reference most recently assigned under
        /// the lock. Each public member reads it once and works on that map.
        /// </summary>
        private volatile ADMap<K, V> _internalMap;
        private readonly object _syncRoot = new object();
        public CopyOnWriteMap()
        {
            _internalMap = new ADHashMap<K, V>();
        }
        public CopyOnWriteMap(int initialCapacity)
        {
            _internalMap = new ADHashMap<K, V>(initialCapacity);
        }
        public CopyOnWriteMap(ADMap<K, V> data)
        {
            _internalMap = new ADHashMap<K, V>(data);
        }
        public virtual V put(K key, V value)
        {
            lock (_syncRoot)
            {
                // The change goes into a new map built from the current one. The published map is
                // never changed after it is assigned, so readers holding it are unaffected.
                var copy = new ADHashMap<K, V>(_internalMap);
                var oldValue = copy.put(key, value);
                _internalMap = copy;
                return oldValue;
            }
        }

        public virtual V remove(K key)
        {
            lock (_syncRoot)
            {
                var copy = new ADHashMap<K, V>(_internalMap);
                var oldValue = copy.remove(key);
                _internalMap = copy;
                return oldValue;
            }
        }

        public virtual void putAll(ADMap<K, V> newData)
        {
            lock (_syncRoot)
            {
                var copy = new ADHashMap<K, V>(_internalMap);
                copy.putAll(newData);
                _internalMap = copy;
            }
        }
        public int getJavaAlgorithmHashCode()
        {
            return _internalMap.getJavaAlgorithmHashCode();
        }

        public virtual void clear()
        {
            lock (_syncRoot)
            {
                // Clearing only publishes a new empty map; nothing has to be built from the old
                // one.
                _internalMap = new ADHashMap<K, V>();
            }
        }
        #region ADM
        public virtual int size()
        {
            return _internalMap.Count;
        }
        public virtual bool isEmpty()
        {
            return _internalMap.isEmpty();
        }
        public virtual bool containsKey(K key)
        {
            return _internalMap.containsKey(key);
        }
        public virtual bool containsValue(object value)
        {
            return _internalMap.containsValue(value);
        }
        public virtual V get(K key)
        {
            return _internalMap.get(key);
        }
        /// <summary>
        /// Returns the values of the map current at the moment of the call, not of any later
        /// replacement.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<V> values()
        {
            return _internalMap.values();
        }
        #endregion
        #region Dictionary
        public int Count
        {
            get
            {
                return _internalMap.Count;
            }
        }
        public System.Collections.Generic.ICollection<K> Keys
        {
            get
            {
                return _internalMap.Keys;
            }
        }
        #endregion
    }
}
