/*
 * Adapts the standard generic Queue<T> to the Java-style queue interface, so callers can use
 * lowercase members such as offer, poll and peek. These members behave differently on an empty
 * queue: peek and poll return default(T), while element and remove go straight to Peek and
 * Dequeue, which throw InvalidOperationException. No locking is done here.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    internal class ADArrayQueue<T> : Queue<T>, AlviRel.Utils.Collections.Queue<T>
    {
        public bool addAll<T1>(ICollection<T1> c) where T1 : T
        {
            bool modified = false;
            // Each item is cast through object to T and enqueued in order; since add always
            // returns true, the result is true exactly when c is non-empty.
            foreach (T1 id in c)
            {
                T t = (T)(object)id;
                if (add(t))
                {
                    modified = true;
                }
            }

            return modified;
        }

        public bool add(T t)
        {
            base.Enqueue(t);
            return true;
        }

        public void clear()
        {
            Clear();
        }

        public bool contains(object o)
        {
            // The type test keeps a value of another type, or null, from reaching the cast, and
            // such values report false.
            return o is T && base.Contains((T)o);
        }

        public T element()
        {
            return Peek();
        }

        public bool isEmpty()
        {
            return Count == 0;
        }

        public AlviRel.Utils.Collections.Iterator<T> iterator()
        {
            return new ADIterator<T>(base.GetEnumerator());
        }

        public bool offer(T e)
        {
            return add(e);
        }

        public T peek()
        {
            if (Count == 0)
            {
                return default(T);
            }
            return Peek();
        }

        public T poll()
        {
            if (Count == 0)
            {
                return default(T);
            }
            return Dequeue();
        }

        public T remove()
        {
            return Dequeue();
        }

        public int size()
        {
            return Count;
        }

        public override string ToString()
        {
            return com.alvirel.ee.util.collections.CollectionHelper.collectionToStringNonGeneric(this);
        }
    }
}
