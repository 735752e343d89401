/*
 * Implements a FIFO queue by guarding a private System.Collections.Generic.Queue<T> with one lock
 * object, syncLock. Every insert funnels through offer, which enqueues and pulses the monitor, and
 * that pulse is what wakes a caller blocked in the timed poll. Removals go through remove(), and
 * the drain methods call it while already holding syncLock, which works because Monitor locks are
 * reentrant. ADArrayBlockingQueue overrides offer and remainingCapacity to add a capacity limit,
 * so add, put and the addAll overloads inherit that limit through offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AlviRel.Utils;
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    public class ADConcurrentLinkedQueue<T> : ADBlockingQueue<T>, AlviRel.Utils.Collections.Queue<T>
    {
        private System.Collections.Generic.Queue<T> queue;
        private readonly object syncLock = new object();

        public ADConcurrentLinkedQueue()
        {
            queue = new System.Collections.Generic.Queue<T>();
        }

        public ADConcurrentLinkedQueue(int initialCapacity)
        {
            queue = new System.Collections.Generic.Queue<T>(initialCapacity);
        }

        public virtual bool add(T value)
        {
            return offer(value);
        }

        public virtual T remove()
        {
            lock (syncLock)
            {
                return queue.Dequeue();
            }
        }

        /// <summary>
        /// Only the first matching item is removed: the queue is copied to a list, List.Remove
        /// drops the first occurrence, and a new Queue built from the rest in the same order
        /// replaces the queue field.
        /// </summary>
        public virtual bool remove(T item)
        {
            lock (syncLock)
            {
                if (queue.Contains(item) == false)
                {
                    return false;
                }

                var lst = queue.ToList();
                lst.Remove(item);
                queue = new System.Collections.Generic.Queue<T>(lst);
                return true;
            }
        }

        public virtual bool addAll<T1>(ICollection<T1> list) where T1 : T
        {
            lock (syncLock)
            {
                foreach (T1 source in list)
                {
                    add(source);
                }

                // Unlike the overload below, this one returns true even if some add returned
                // false.
                return true;
            }
        }

        public bool addAll<T1>(AlviRel.Utils.Collections.Collection<T1> c) where T1 : T
        {
            lock (syncLock)
            {
                // Returns true when at least one add succeeded; with a capacity-limited offer from
                // a subclass some adds can return false and those items are skipped.
                bool modified = false;
                Iterator<T1> e = c.iterator();
                while (e.hasNext())
                {
                    if (add(e.next()))
                    {
                        modified = true;
                    }
                }
                return modified;
            }
        }

        public virtual void drainTo(ADBlockingQueue<T> list)
        {
            lock (syncLock)
            {
                while (this.queue.Count > 0)
                {
                    T source = remove();
                    list.add(source);
                }
            }
        }

        public virtual void drainTo(ICollection<T> list)
        {
            lock (syncLock)
            {
                while (this.queue.Count > 0)
                {
                    T source = remove();
                    list.Add(source);
                }
            }
        }

        public virtual int drainTo(ICollection<T> list, int maxElements)
        {
            // Moves at most maxElements items, oldest first, and returns how many moved: with
            // maxElements 5 and 3 queued it moves 3 and returns 3; zero or less returns 0 without
            // taking the lock.
            if (maxElements <= 0)
            {
                return 0;
            }

            lock (syncLock)
            {
                var k = maxElements < this.queue.Count ? maxElements : this.queue.Count;

                int cx = 0;
                while (cx < k)
                {
                    T source = remove();
                    list.Add(source);
                    cx++;
                }

                return cx;
            }
        }

        public virtual void addAllTo(ICollection<T> list)
        {
            lock (syncLock)
            {
                foreach (T t in queue)
                {
                    list.Add(t);
                }
            }
        }

        public virtual void put(T t)
        {
            add(t);
        }

        public virtual T poll()
        {
            lock (syncLock)
            {
                if (this.queue.Count == 0)
                {
                    return default(T);
                }

                return remove();
            }
        }

        public virtual T poll(Int64 timeout, TimeUnit unit)
        {
            // Converts the timeout to milliseconds for Monitor.Wait: 2 SECONDS becomes 2000,
            // MILLISECONDS is used as given, and any other unit leaves the number unchanged.
            int timeout2 = (int) timeout;
            switch (unit)
            {
                case TimeUnit.SECONDS:
                    timeout2 = timeout2*1000;
                    break;
                case TimeUnit.MILLISECONDS:
                    break;
            }

            lock (syncLock)
            {
                if (this.queue.Count == 0)
                {
                    // Waits only when empty; Wait releases syncLock until an offer pulses or the
                    // timeout passes. A false result means the time ran out, and the second Count
                    // test covers a wake-up that still finds the queue empty, so both paths return
                    // default(T).
                    if (Monitor.Wait(syncLock, timeout2) == false)
                    {
                        return default(T);
                    }

                    if (this.queue.Count == 0)
                    {
                        return default(T);
                    }
                }

                return remove();
            }
        }

        public virtual int remainingCapacity()
        {
            // Reports no limit; ADArrayBlockingQueue overrides this with its capacity minus size.
            return int.MaxValue;
        }

        public virtual int size()
        {
            return queue.Count;
        }

        public virtual Int32 Count
        {
            get
            {
                return size();
            }
        }

        public virtual bool offer(T t)
        {
            lock (syncLock)
            {
                this.queue.Enqueue(t);
                // Wakes one thread waiting in the timed poll, if any.
                Monitor.Pulse(syncLock);
                return true;
            }
        }

        public virtual bool offer(T t, int timeout, TimeUnit unit)
        {
            return offer(t);
        }

        public virtual void clear()
        {
            lock (syncLock)
            {
                this.queue.Clear();
            }
        }

        public virtual T element()
        {
            lock (syncLock)
            {
                // Unlike peek, this throws through Queue.Peek when the queue is empty.
                return this.queue.Peek();
            }
        }

        public virtual T peek()
        {
            lock (syncLock)
            {
                if (this.queue.Count == 0)
                {
                    return default(T);
                }

                return this.queue.Peek();
            }
        }

        public virtual Boolean isEmpty()
        {
            return this.queue.Count == 0;
        }

        public virtual bool contains(object o)
        {
            lock (syncLock)
            {
                if ((o is T) == false)
                {
                    return false;
                }

                return queue.Contains((T) o);
            }
        }

        public virtual Iterator<T> iterator()
        {
            // Iterates over a snapshot made by copy under the lock, so later changes to the queue
            // do not affect an iterator already handed out.
            return new ADIterator<T>(copy().GetEnumerator());
        }

        public override string ToString()
        {
            lock (syncLock)
            {
                return CollectionHelper.collectionToStringNonGeneric(queue);
            }
        }

        public ICollection<T> copy()
        {
            lock (syncLock)
            {
                var queueContents = queue;
                ICollection<T> list = new List<T>(queueContents.Count);
                foreach (var t in queueContents)
                {
                    list.Add(t);
                }

                return list;
            }
        }

    }
}
