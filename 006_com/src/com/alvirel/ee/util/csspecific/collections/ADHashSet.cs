using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// HashSet with Java-style names and a Java iterator.
    /// </summary>
    public class ADHashSet<T> : HashSet<T>, AlviRel.Utils.Collections.Iterable<T>, Collection<T>
    {
        public ADHashSet()
        {
        }

        /// <summary>
        /// The size and load factor are ignored; these build an empty set with default capacity.
        /// </summary>
        public ADHashSet(int size)
        {
        }

        public ADHashSet(int size, float loadFactor)
        {
        }

        public ADHashSet(IEnumerable<T> input) : base(input)
        {
        }

        public ADHashSet(T firstValue) : base(new[] { firstValue })
        {
        }

        protected ADHashSet(IEqualityComparer<T> comparer) : base(comparer)
        {
        }

        public int size()
        {
            return Count;
        }

        public bool isEmpty()
        {
            return Count == 0;
        }

        /// <summary>
        /// Ensures that the  ADHashSet contains the specified value. 
        /// </summary>
        /// <param name="item"> element whose presence in the  ADHashSet is to be ensured. </param>
        /// <returns> true if the item has been added. i.e. the item isn't in the list already. </returns>
        public virtual bool add(T item)
        {
            return Add(item);
        }

        public virtual void addAll(IEnumerable<T> other)
        {
            UnionWith(other);
        }

        /// <summary>
        /// Removes the element from the hash set.
        /// </summary>
        /// <param name="toRemove"> The element to remove from the list. </param>
        /// <returns> true if the element was in the list and was removed. </returns>
        public virtual bool remove(T toRemove)
        {
            return Remove(toRemove);
        }

        public virtual void removeAll(ICollection<T> elems)
        {
            // Contains before Remove only repeats the check that Remove already makes.
            foreach (T element in elems)
            {
                if (Contains(element))
                {
                    Remove(element);
                }
            }
        }

        public virtual void clear()
        {
            Clear();
        }

        public bool contains(T elem)
        {
            return base.Contains(elem);
        }

        public virtual bool containsAll(ICollection<T> elems)
        {
            foreach (T element in elems)
            {
                if (Contains(element) == false)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object o)
        {
            if (o == this)
            {
                return true;
            }

            if (o == null)
            {
                return false;
            }

            if ((o is ADHashSet<T>) == false)
            {
                return false;
            }

            ADHashSet<T> hs = (ADHashSet<T>) o;

            // Matching sizes plus one-way containment mean the sets hold the same elements.
            if (hs.size() != size())
            {
                return false;
            }

            return containsAll(hs);
        }

        public override int GetHashCode()
        {
            return com.alvirel.ee.util.collections.CollectionHelper.getJavaAlgorithmCollectionHashCode(this);
        }

        public override string ToString()
        {
            return com.alvirel.ee.util.collections.CollectionHelper.collectionToString(this);
        }

        public T getFirstElement()
        {
            // On an empty set MoveNext is false and Current yields default(T).
            Enumerator enm = GetEnumerator();
            enm.MoveNext();
            return enm.Current;
        }

        public virtual Iterator<T> iterator()
        {
            return new ADIterator<T>(GetEnumerator());
        }
    }
}
