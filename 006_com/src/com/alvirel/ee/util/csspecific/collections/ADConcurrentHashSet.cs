/*
 * Provides a set over a ConcurrentHashMap by storing each element as a key, with one shared
 * placeholder object as its value, so membership, add and remove all become key operations on that
 * map. The lowercase Java-style members do the work, and the ICollection<T> members (Add,
 * Contains, Remove, Count and so on) forward to them. Enumeration, ToString, GetHashCode, CopyTo
 * and getFirstElement all read the map's key enumeration, and the nested Enumerator struct walks
 * that same enumeration one key at a time.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using AlviRel.Utils;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    [Obsolete("This class is meant for cautious usage where translated code needs concurrent hash set, and other alternatives are prohibitivly expensive to implement")]
    public class ADConcurrentHashSet<T> : ICollection<T>, IEnumerable<T>
    {
        public ADConcurrentHashSet()
        {
            concurrentHashMap = new ConcurrentHashMap<T, Object>();
        }

        public ADConcurrentHashSet(int size)
        {
            concurrentHashMap = new ConcurrentHashMap<T, Object>(size);
        }


        /// <summary>
        /// When the input is an ICollection&lt;T&gt;, its Count sizes the map up front; otherwise
        /// the map starts with capacity 0. Duplicates in the input collapse to one key.
        /// </summary>
        public ADConcurrentHashSet(IEnumerable<T> input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var count = 0;
            var collection = input as ICollection<T>;
            if (collection != null)
            {
                count = collection.Count;
            }

            this.concurrentHashMap = new ConcurrentHashMap<T, object>(count);
            foreach (var item in input)
            {
                this.concurrentHashMap.put(item, unused);
            }
        }

        public int size()
        {
            return concurrentHashMap.size();
        }

        public bool isEmpty()
        {
            return size() == 0;
        }

        /// <summary>
        /// Always returns true, even when the item was already present, because put just overwrites
        /// the placeholder value.
        /// </summary>
        public virtual bool add(T item)
        {
            concurrentHashMap.put(item, unused);
            return true;
        }

        public virtual void addAll(IEnumerable<T> other)
        {
            foreach (T el in other)
            {
                add(el);
            }
        }

        public virtual bool remove(T toRemove)
        {
            // The map returns the placeholder for a present key, so a non-null result means the
            // element was there and is now gone.
            return concurrentHashMap.remove(toRemove) != null;
        }

        public virtual void removeAll(ICollection<T> elems)
        {
            foreach (T el in elems)
            {
                remove(el);
            }
        }

        public virtual void clear()
        {
            concurrentHashMap.clear();
        }

        public bool contains(T elem)
        {
            return concurrentHashMap.containsKey(elem);
        }

        public virtual bool containsAll(ICollection<T> elems)
        {
            foreach (T el in elems)
            {
                if (!contains(el))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(Object o)
        {
            if (o == null)
            {
                return false;
            }

            if (o == this)
            {
                return true;
            }

            if ((o is ADConcurrentHashSet<T>) == false)
            {
                return false;
            }

            ADConcurrentHashSet<T> hs = (ADConcurrentHashSet<T>) o;

            // The size check comes first, so sets of different size are rejected without the
            // containsAll pass; equal size plus this set containing every element of the other
            // means equal.
            if (hs.size() != size())
            {
                return false;
            }

            if (!containsAll(hs))
            {
                return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            int ret = 0;
            Enumeration<T> enm = concurrentHashMap.keys();
            while (enm.hasMoreElements())
            {
                var next = enm.nextElement();
                // Folds each key hash in enumeration order starting from 0: keys with hashes 2
                // then 5 give 31*0+2 = 2, then 31*2+5 = 67. A null key adds 0.
                ret = 31 * ret + (next == null ? 0 : next.GetHashCode());
            }
            return ret;
        }

        public override string ToString()
        {
            Enumeration<T> enm = concurrentHashMap.keys();
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            Boolean more = enm.hasMoreElements();
            while (more)
            {
                T next = enm.nextElement();
                // Elements are joined by a comma with no space, and a null element prints as
                // nothing, so a set of a and b gives {a,b} and an empty set gives {}.
                sb.Append(next == null ? "" : next.ToString());
                more = enm.hasMoreElements();
                if (more)
                {
                    sb.Append(',');
                }
            }
            sb.Append('}');
            return sb.ToString();
        }

        /// <summary>
        /// Returns whichever key the map enumeration yields first, or default(T) on an empty set.
        /// </summary>
        public T getFirstElement()
        {
            Enumeration<T> enm = concurrentHashMap.keys();
            if (enm.hasMoreElements())
            {
                return enm.nextElement();
            }
            return default(T);
        }


        public int Count => size();

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            add(item);
        }

        public void Clear()
        {
            clear();
        }

        public bool Contains(T item)
        {
            return contains(item);
        }

        public void CopyTo(T[] array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            // The array must have room for every element from index onward.
            if (index < 0 || index > array.Length || array.Length - index < size())
            {
                throw new ArgumentOutOfRangeException(nameof(array));
            }
            // Keys are written in enumeration order, starting at index and moving one slot per
            // key.
            Enumeration<T> en = concurrentHashMap.keys();
            while (en.hasMoreElements())
            {
                array[index++] = en.nextElement();
            }
        }

        public bool Remove(T item)
        {
            return this.remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }
        private ConcurrentHashMap<T, Object> concurrentHashMap;

        /// <summary>
        /// One shared object serves as the value for every key; only the keys carry meaning.
        /// </summary>
        private static readonly Object unused = new Object();

        /// <summary>
        /// Walks the key enumeration taken when it was created; Current is default(T) before the
        /// first MoveNext and after the last one.
        /// </summary>
        public struct Enumerator : IEnumerator<T>
        {
            private ADConcurrentHashSet<T> hashset;

            private Enumeration<T> keys;

            private T current;

            internal Enumerator(ADConcurrentHashSet<T> hashset) : this()
            {
                this.hashset = hashset;
                this.keys = hashset.concurrentHashMap.keys();
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            bool IEnumerator.MoveNext()
            {
                // After Dispose nulls the enumeration, MoveNext keeps returning false instead of
                // touching it.
                if (this.keys == null)
                {
                    return false;
                }

                if (this.keys.hasMoreElements())
                {
                    current = this.keys.nextElement();
                    return true;
                }

                current = default(T);
                return false;
            }

            void IEnumerator.Reset()
            {
                // Fetches a fresh key enumeration from the same set, so a second pass sees the
                // set's current keys.
                this.keys = hashset.concurrentHashMap.keys();
            }

            public void Dispose()
            {
                this.keys = null;
                this.hashset = null;
            }

            public T Current
            {
                get
                {
                    return current;
                }
            }
        }
    }
}
