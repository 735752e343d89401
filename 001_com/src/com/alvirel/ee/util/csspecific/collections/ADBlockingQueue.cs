/*
 * Declares a blocking queue on top of Queue, with draining into another queue or collection
 * (optionally capped), a timed poll and offer, a blocking put, and the remaining capacity.
 */
using System.Collections;
using System.Collections.Generic;
using AlviRel.Utils;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    public interface ADBlockingQueue<T> : Queue<T>
    {
        int Count { get; }
        void drainTo(ADBlockingQueue<T> list);
        void drainTo(ICollection<T> list);
        int drainTo(ICollection<T> list, int maxElements);
        T poll(long timeout, TimeUnit unit);
        void put(T t);
        int remainingCapacity();
        bool offer(T t, int timeout, TimeUnit unit);
    }
}
