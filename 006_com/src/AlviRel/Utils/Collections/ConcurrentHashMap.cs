/*
 * Exposes a Java-style map API (put, putIfAbsent, get, remove, keys, values, keySet) on top of a
 * single ConcurrentDictionary, so thread safety comes from that dictionary and not from locks
 * here. Lookups that miss return default(V), and callers cannot tell this apart from a stored
 * default value. The keys, values and keySet views wrap the dictionary's Keys or Values collection
 * as it is at call time, and they reject every mutating call. Their iterators read one element
 * ahead so hasNext and hasMoreElements can answer without moving.
 */
using System;
using System.Collections.Concurrent;

namespace AlviRel.Utils.Collections
{
    public class ConcurrentHashMap<K, V> : ConcurrentMap<K, V>, Map<K, V>
    {
        private readonly ConcurrentDictionary<K, V> _concurrentDict;


        public ConcurrentHashMap()
        {
            _concurrentDict = new ConcurrentDictionary<K, V>();
        }

        /// <summary>
        /// Concurrency level is four times the processor count; initialCapacity only presizes the
        /// buckets.
        /// </summary>
        public ConcurrentHashMap(int initialCapacity)
        {
            _concurrentDict =
                new ConcurrentDictionary<K, V>(4 * Environment.ProcessorCount, initialCapacity);
        }

        public virtual V put(K key, V value)
        {
            return PutInternal(key, value, true);
        }

        public virtual V putIfAbsent(K key, V value)
        {
            return PutInternal(key, value, false);
        }

        /// <summary>
        /// Shared by put and putIfAbsent. When the key is absent, AddOrUpdate stores value without
        /// calling the delegate, so exists stays false and default is returned. When the key is
        /// present, the delegate records the old value, and shouldReplace decides whether the new
        /// value or the old one is stored. Example: put(k,1) on an empty map returns default, then
        /// put(k,2) returns 1, while putIfAbsent(k,3) in its place would return 1 and keep 1.
        /// </summary>
        private V PutInternal(K key, V value, bool shouldReplace)
        {
            var exists = false;
            var prevValue = default(V);

            // The update delegate may run more than once under contention; exists and prevValue
            // keep whatever the last run wrote.
            _concurrentDict.AddOrUpdate(key, value, (k, oldValue) =>
            {
                exists = true;
                prevValue = oldValue;
                return shouldReplace ? value : prevValue;
            });

            return exists ? prevValue : default;
        }

        public virtual V get(K key)
        {
            return _concurrentDict.TryGetValue(key, out var value) ? value : default(V);
        }

        public virtual bool containsKey(K key)
        {
            return _concurrentDict.ContainsKey(key);
        }

        /// <summary>
        /// The type test keeps a non-V argument from being cast; the match is a linear scan of
        /// Values using default equality.
        /// </summary>
        public virtual bool containsValue(object value)
        {
            return value is V && _concurrentDict.Values.Contains((V) value);
        }

        public virtual V remove(K key)
        {
            return _concurrentDict.TryRemove(key, out var value) ? value : default(V);
        }

        public virtual bool isEmpty()
        {
            return _concurrentDict.IsEmpty;
        }

        public virtual int size()
        {
            return _concurrentDict.Count;
        }

        public virtual int Count => size();

        public virtual void clear()
        {
            _concurrentDict.Clear();
        }

        public virtual Enumeration<K> keys()
        {
            return new DataEnumeration<K>(_concurrentDict.Keys);
        }

        public virtual Collection<V> values()
        {
            return new DataCollection<V>(_concurrentDict.Values);
        }

        public virtual Set<K> keySet()
        {
            return new DataSet<K>(_concurrentDict.Keys);
        }

        /// <summary>
        /// Read-only view: add, addAll, clear and remove throw NotSupportedException, while
        /// contains, isEmpty, size and iterator read the wrapped collection.
        /// </summary>
        private class DataCollection<T> : Collection<T>, Iterable<T>
        {
            private readonly System.Collections.Generic.ICollection<T> _collection;

            public DataCollection(System.Collections.Generic.ICollection<T> collection)
            {
                _collection = collection;
            }

            public virtual bool add(T t)
            {
                throw new NotSupportedException();
            }

            public virtual bool addAll<T1>(System.Collections.Generic.ICollection<T1> c) where T1 : T
            {
                throw new NotSupportedException();
            }

            public virtual void clear()
            {
                throw new NotSupportedException();
            }

            public virtual bool contains(object o)
            {
                return o is T @is && _collection.Contains(@is);
            }

            public virtual bool isEmpty()
            {
                return _collection.Count == 0;
            }

            public virtual Iterator<T> iterator()
            {
                return new DataIterator<T>(_collection);
            }

            public virtual bool remove(object o)
            {
                throw new NotSupportedException();
            }

            public virtual int size()
            {
                return _collection.Count;
            }
        }

        private class DataSet<T> : DataCollection<T>, Set<T>
        {
            public DataSet(System.Collections.Generic.ICollection<T> collection) : base(collection)
            {
            }
        }

        /// <summary>
        /// Look-ahead enumerator: the constructor already moves to the first element, so _hasNext
        /// tells whether nextElement has anything to return. nextElement hands back the current
        /// element and then advances. On an empty collection hasMoreElements is false at once, and
        /// nextElement throws InvalidOperationException.
        /// </summary>
        private class DataEnumeration<T> : Enumeration<T>
        {
            private readonly System.Collections.Generic.IEnumerator<T> _enumerator;

            private bool _hasNext;

            public DataEnumeration(System.Collections.Generic.ICollection<T> collection)
            {
                _enumerator = collection.GetEnumerator();
                Advance();
            }

            protected T Current => _enumerator.Current;

            public virtual bool hasMoreElements()
            {
                return _hasNext;
            }

            public virtual T nextElement()
            {
                if (!_hasNext)
                    throw new InvalidOperationException("Enumeration has no next element");
                var current = _enumerator.Current;
                Advance();
                return current;
            }

            private void Advance()
            {
                _hasNext = _enumerator.MoveNext();
            }
        }

        /// <summary>
        /// Adapts the look-ahead enumeration to the Iterator names hasNext and next.
        /// </summary>
        private class DataIterator<T> : DataEnumeration<T>, Iterator<T>
        {
            public DataIterator(System.Collections.Generic.ICollection<T> collection) : base(collection)
            {
            }

            public virtual bool hasNext()
            {
                return hasMoreElements();
            }

            public virtual T next()
            {
                return nextElement();
            }
        }
    }
}
