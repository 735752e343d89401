/*
 * Array-backed binary heap of Entry objects whose root is the entry that compares smallest under
 * the supplied comparator. Every placement through siftUp or siftDown writes the slot back into
 * the entry's heapIndex. This lets PriorityMap re-sift one entry through update after its values
 * change, and take the smallest entry with poll for eviction. The array grows on demand, and
 * getEntries exposes the raw backing array.
 */
using AlviRel.Common;
using AlviRel.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public class PriorityHeap
    {
        private Entry[] queue;
        private int sizeField = 0;
        private IComparer<Entry> comparator;
        public PriorityHeap(int capacity, IComparer<Entry> comparator)
        {
            queue = new Entry[capacity];
            this.comparator = comparator;
        }
        /// <summary>
        /// A new entry goes into the first free slot and moves up past any larger parents. The
        /// method always returns true.
        /// </summary>
        public virtual bool add(Entry e)
        {
            int i = sizeField;
            if (i >= queue.Length)
            {
                // If i + 1 overflows to a negative number, grow throws OutOfMemoryException.
                grow(i + 1);
            }
            sizeField = i + 1;
            if (i == 0)
            {
                queue[0] = e;
                e.heapIndex = 0;
            }
            else
            {
                siftUp(i, e);
            }
            return true;
        }

        public virtual Entry peek()
        {
            if (sizeField == 0)
            {
                return null;
            }
            return queue[0];
        }

        private void grow(int minCapacity)
        {
            if (minCapacity < 0)
            {
                throw new System.OutOfMemoryException();
            }
            // Example: capacity 10 grows to 22 and capacity 64 grows to 96. minCapacity only wins
            // when the computed size is smaller, which the overflow clamp can cause near
            // int.MaxValue.
            int oldCapacity = queue.Length;
            // double size if small; else grow by 50%
            int newCapacity = (oldCapacity < 64) ? ((oldCapacity + 1) * 2)
                    : ((oldCapacity / 2) * 3);
            if (newCapacity < 0)
            { // overflow
                newCapacity = int.MaxValue;
            }
            if (newCapacity < minCapacity)
            {
                newCapacity = minCapacity;
            }
            Entry[] newQueue = new Entry[newCapacity];
            System.Array.Copy(queue, 0, newQueue, 0, Math.Min(newCapacity, oldCapacity));
            queue = newQueue;
        }

        /// <summary>
        /// Accepts indices from 0 through sizeField inclusive and rejects all others.
        /// </summary>
        private bool rangeCheck(int i)
        {
            if (i < 0 || i > sizeField)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores order for the entry at heapIndex by moving it toward the leaves only, which
        /// suits changes that make the entry compare larger. Returns false for an index outside
        /// rangeCheck's bounds.
        /// </summary>
        public virtual bool update(int heapIndex)
        {
            if (rangeCheck(heapIndex))
            {
                siftDown(heapIndex, queue[heapIndex]);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks from slot k toward the root, moving each parent that compares larger than x down
        /// one level. The parent of k is (k - 1) / 2; for example, slot 5 has parent 2.
        /// </summary>
        private void siftUp(int k, Entry x)
        {
            while (k > 0)
            {
                int parent = (k - 1) >> 1;
                Entry e = queue[parent];
                if (GenericsExtensionMethods.compare(comparator, x, e) >= 0)
                {
                    break;
                }
                queue[k] = e;
                e.heapIndex = k;
                k = parent;
            }
            queue[k] = x;
            x.heapIndex = k;
        }

        /// <summary>
        /// Takes the root, moves the last entry into the root slot and sifts it down. With one
        /// entry left, s is 0, so the slot is only cleared and no sift is needed.
        /// </summary>
        public virtual Entry poll()
        {
            if (sizeField == 0)
            {
                return null;
            }
            int s = --sizeField;
            Entry result = queue[0];
            Entry x = queue[s];
            queue[s] = null;
            if (s != 0)
            {
                siftDown(0, x);
            }
            return result;
        }

        private void siftDown(int k, Entry x)
        {
            // Slots at index half and above have no children. With sizeField 5, half is 2, so only
            // slots 0 and 1 are checked for children.
            int half = sizeField >> 1;
            while (k < half)
            {
                int child = (k << 1) + 1;
                Entry c = queue[child];
                int right = child + 1;
                // Picks the smaller of the two children, so the parent stays no larger than
                // either.
                if (right < sizeField &&
                    GenericsExtensionMethods.compare(comparator, c, queue[right]) > 0)
                {
                    c = queue[child = right];
                }
                if (GenericsExtensionMethods.compare(comparator, x, c) <= 0)
                {
                    break;
                }
                queue[k] = c;
                c.heapIndex = k;
                k = child;
            }
            queue[k] = x;
            x.heapIndex = k;

        }
        public virtual int heapSize()
        {
            return sizeField;
        }

        /// <summary>
        /// Returns the live array in heap order, not sorted, including null slots past heapSize.
        /// Callers must copy it before reordering.
        /// </summary>
        internal virtual Entry[] getEntries()
        {
            return queue;
        }
    }
}
