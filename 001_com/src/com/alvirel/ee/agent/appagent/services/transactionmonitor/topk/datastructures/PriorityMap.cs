/*
 * Hash table of Entry objects keyed by the pair of target component id and detail string, with
 * each added entry also held in a PriorityHeap ordered by the supplied comparator. Updates to an
 * existing key go through Entry.update together with the heap. New keys are chained into a bucket
 * and added to the heap. On the eviction path, the heap root is polled and unlinked from its
 * bucket before the new key is inserted. The table doubles while its threshold allows and stops at
 * MAXIMUM_CAPACITY buckets, after which chains simply grow longer.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public class PriorityMap
    {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.PriorityMap");
        private const int DEFAULT_INITIAL_CAPACITY = 64;
        /// <summary>
        /// This caps the number of buckets, not the number of entries.
        /// </summary>
        private const int MAXIMUM_CAPACITY = 128;
        private const float DEFAULT_LOAD_FACTOR = 0.75f;
        private int threshold;
        private float loadFactor;
        private Entry[] table;
        
        private int sizeField;
        
        private PriorityHeap priorityHeap;

        /// <summary>
        /// initialCapacity is clamped to 128 and rounded up to a power of two for the table. For
        /// example, 100 becomes 128, while the default 64 stays 64 with a threshold of 48. The heap
        /// receives the clamped value without rounding.
        /// </summary>
        public PriorityMap(int initialCapacity, float loadFactor, IComparer<Entry> comparator)
        {
            if (initialCapacity < 0)
                throw new ArgumentException("Illegal initial capacity: " + initialCapacity);
            if (initialCapacity > MAXIMUM_CAPACITY)
                initialCapacity = MAXIMUM_CAPACITY;
            if (loadFactor <= 0 || Single.IsNaN(loadFactor))
                throw new ArgumentException("Illegal load factor: " + loadFactor);

            int capacity = 1;
            while (capacity < initialCapacity)
                capacity <<= 1;

            this.loadFactor = loadFactor;
            threshold = (int)(capacity * loadFactor);
            table = new Entry[capacity];
            priorityHeap = new PriorityHeap(initialCapacity, comparator);
        }

        public PriorityMap(IComparer<Entry> comparator)
            : this(DEFAULT_INITIAL_CAPACITY, DEFAULT_LOAD_FACTOR, comparator)
        {
        }

        public virtual int pmSize()
        {
            return sizeField;
        }

        /// <summary>
        /// Masks the hash to a bucket index, which relies on length being a power of two. For
        /// example, h 77 with length 64 gives 77 &amp; 63 = 13.
        /// </summary>
        internal static int indexFor(int h, int length)
        {
            return h & (length - 1);
        }

        /// <summary>
        /// Mixes high bits into the low bits with unsigned shifts, so keys that differ mainly in
        /// their upper bits do not crowd into a few buckets under indexFor's mask.
        /// </summary>
        internal static int hash(int h)
        {
            h ^= ((int)(((uint)h) >> 20)) ^ ((int)(((uint)h) >> 12));
            return h ^ ((int)(((uint)h) >> 7)) ^ ((int)(((uint)h) >> 4));
        }

        public virtual void updateIfExistsOrPut(String toComponentId, String detail, String snapshotGuid, String exitCallName,
                int count, int timeTaken, int maxTimeTaken, int minTimeTaken)
        {
			// The two strings' hash codes are combined with XOR, so a null toComponentId or detail
			// throws NullReferenceException here.
			int hash = PriorityMap.hash(toComponentId.GetHashCode() ^ detail.GetHashCode());
			int i = indexFor(hash, table.Length);
			for (Entry e = table[i]; e != null; e = e.next)
			{
                // The stored hash is compared first as a cheap filter before checkIfEquals
                // compares the key strings.
                if (e.hash == hash && e.checkIfEquals(toComponentId, detail))
				{
					e.update(toComponentId, detail, snapshotGuid, exitCallName, 
                        count, timeTaken, maxTimeTaken, 
                        minTimeTaken, priorityHeap);
					return;
				}
			}
            // When no match is found, a new entry is inserted at the head of bucket i.
            addEntry(hash, i, toComponentId, detail, snapshotGuid, exitCallName,
                        count, timeTaken, maxTimeTaken, minTimeTaken);
        }

        /// <summary>
        /// Expects the map to hold at least one entry, because the heap root is removed before the
        /// new key goes in. TopKAlgorithm calls this only once pmSize has reached its cap.
        /// </summary>
        public virtual void updateIfExistsOrEvictAndPut(String toComponentId, String detail, String snapshotGuid, String exitCallName,
                int count, int timeTaken, int maxTimeTaken, int minTimeTaken)
        {
            int hash = PriorityMap.hash(toComponentId.GetHashCode() ^ detail.GetHashCode());
            int i = indexFor(hash, table.Length);
            for (Entry e = table[i]; e != null; e = e.next)
            {
                if (e.hash == hash && e.checkIfEquals(toComponentId, detail)) {
						e.update(toComponentId, detail, snapshotGuid, exitCallName, 
                                    count, timeTaken, maxTimeTaken, 
                                    minTimeTaken, priorityHeap);
						return;
					}
            }
            
					// evict elements here
					Entry rem = this.priorityHeap.poll();
					// Removing the old entry does not change table.Length, so the bucket index i
					// computed above is still valid for the insert that follows.
					this.remove(rem.hash, rem.toComponentId, rem.detail);
				
                        addEntry(hash, i, toComponentId, detail, snapshotGuid, exitCallName,
                                count, timeTaken, maxTimeTaken, minTimeTaken);
        }

        /// <summary>
        /// Unlinks the matching entry from its bucket chain and decrements the size, leaving the
        /// heap untouched. Callers must take the entry out of the heap themselves, as the eviction
        /// path does with poll.
        /// </summary>
        private bool remove(int hash, String toComponentId, String detail)
        {
            int i = indexFor(hash, table.Length);
			Entry prev = table[i];
			Entry e = prev;

			while (e != null)
			{
				Entry next = e.next;

                if (e.hash == hash && e.checkIfEquals(toComponentId, detail))
				{
					sizeField--;
					if (e == prev)
						table[i] = next;
					else
						prev.next = next;
					return true;
				}
				prev = e;
				e = next;
            }

            return false;
        }

        private void addEntry(int hash, int i, String toComponentId, String detail, String snapshotGuid, String
                exitCallName, int count, int timeTaken, int maxTimeTaken, int minTimeTaken)
        {
            Entry e = new Entry(table[i], hash, toComponentId, detail, count, timeTaken, maxTimeTaken, minTimeTaken,
				 snapshotGuid, exitCallName, -1);
            table[i] = e;
            priorityHeap.add(e);
     
            // The comparison uses the size before the increment. With 64 buckets and threshold 48,
            // the table resizes on the 49th insert to 128 buckets with threshold 96. On the 97th
            // insert, resize finds 128 buckets and only lifts the threshold.
            if (sizeField++ >= threshold)
                resize(2 * table.Length);
        }

        internal virtual void resize(int newCapacity)
        {
            // At the bucket cap, the threshold is raised to int.MaxValue so that addEntry stops
            // calling resize.
            if (table.Length == MAXIMUM_CAPACITY)
            {
				threshold = int.MaxValue;
				return;
            }

            Entry[] newTable = new Entry[newCapacity];
            transfer(newTable);
            table = newTable;
            threshold = (int)(newCapacity * loadFactor);
        }

        /// <summary>
        /// Rehashes each chain into newTable by its stored hash, pushing entries onto the bucket
        /// heads, so chain order is reversed. Each source bucket is cleared as it is emptied.
        /// </summary>
        internal virtual void transfer(Entry[] newTable)
        {
            Entry[] src = table;
            int newCapacity = newTable.Length;
            for (int j = 0; j < src.Length; j++)
            {
                Entry e = src[j];
                if (e != null)
                {
					src[j] = null;
					do
					{
						Entry next = e.next;
						int i = indexFor(e.hash, newCapacity);
						e.next = newTable[i];
						newTable[i] = e;
						e = next;
					} while (e != null);
				}
            }
        }

        /// <summary>
        /// Copies the heapSize live entries out of the heap's backing array. Callers can then sort
        /// the result without reordering the array that the entries' heap indices point into.
        /// </summary>
        public virtual Entry[] getEntries()
        {
            var allEntries = new Entry[this.priorityHeap.heapSize()];
            Array.Copy(this.priorityHeap.getEntries(),0, allEntries, 0, this.priorityHeap.heapSize());
            return allEntries;
        }
    }
}
