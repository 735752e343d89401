/*
 * Wraps a private List<T> behind IList<T> and caches a Java-style list hash code. Every member
 * that changes the list (Add, Clear, Remove, Insert, RemoveAt and the indexer setter) sets
 * dirtyHash before touching listBase, and GetHashCode recomputes only when that flag is set. Reads
 * and CopyTo pass straight to the inner list.
 */
using System.Collections;
using System.Collections.Generic;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>An unlock-able collection for JSON parsing </summary>
    /// <typeparam name="T">The type of objects in this collection</typeparam>
    internal class ADImmutableObjectList<T> : IList<T>, ICollection<T>, IEnumerable<T>
    {
        private readonly List<T> listBase;

        public ADImmutableObjectList()
        {
            this.listBase = new List<T>();
        }

        public ADImmutableObjectList(int initialCapacity)
        {
            this.listBase = new List<T>(initialCapacity);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return listBase.GetEnumerator();
        }

        /// <summary>
        /// Starts true so the first GetHashCode call computes the value; cachedHashCode holds
        /// nothing meaningful while the flag is set.
        /// </summary>
        private bool dirtyHash = true;
        private int cachedHashCode;

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if (obj == null || (obj is ADImmutableObjectList<T> == false))
            {
                return false;
            }

            // Only another ADImmutableObjectList<T> can be equal; the two inner lists are compared
            // by EqualsUtil.safeCompareCollections.
            return EqualsUtil.safeCompareCollections(this.listBase, ((ADImmutableObjectList<T>) obj).listBase);
        }

        public override int GetHashCode()
        {
            if (dirtyHash)
            {
                // Starts at 1 and folds elements in order: hashes 2 then 3 give 31*1+2 = 33, then
                // 31*33+3 = 1026; an empty list hashes to 1 and null counts as 0. The cache only
                // tracks this class's own mutators, so an element whose own hash changes leaves
                // the cached value as it was.
                cachedHashCode = 1;
                for (int i = 0; i < this.listBase.Count; i++)
                {
                    T e = this.listBase[i];
                    cachedHashCode = 31*cachedHashCode + (e == null ? 0 : e.GetHashCode());
                }
                dirtyHash = false;
            }
            return cachedHashCode;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(T item)
        {
            dirtyHash = true;
            this.listBase.Add(item);
        }

        public void Clear()
        {
            dirtyHash = true;
            this.listBase.Clear();
        }

        public bool Contains(T item)
        {
            return this.listBase.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            this.listBase.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            // The flag is set even when the item is absent and nothing is removed, which only
            // costs a recompute later.
            dirtyHash = true;
            return this.listBase.Remove(item);
        }

        public int Count => this.listBase.Count;

        public bool IsReadOnly => false;

        public int IndexOf(T item)
        {
            return this.listBase.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            dirtyHash = true;
            this.listBase.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            dirtyHash = true;
            this.listBase.RemoveAt(index);
        }

        public T this[int index]
        {
            get { return this.listBase[index]; }
            set
            {
                dirtyHash = true;
                this.listBase[index] = value;
            }
        }
    }
}
