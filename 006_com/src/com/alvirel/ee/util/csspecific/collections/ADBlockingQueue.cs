/*
 * A blocking queue with put, poll and offer with timeouts, and a remaining capacity check. It can
 * drain into a collection or another queue, and one drain overload is capped and returns a count.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
	using TimeUnit = AlviRel.Utils.TimeUnit;

	public interface ADBlockingQueue<T> : AlviRel.Utils.Collections.Queue<T>
	{
		int Count { get; }

		void drainTo(ADBlockingQueue<T> list);
		void drainTo(System.Collections.Generic.ICollection<T> list);
		int drainTo(System.Collections.Generic.ICollection<T> list, int maxElements);
		T poll(long timeout, TimeUnit unit);
		void put(T t);
		int remainingCapacity();
		bool offer(T t, int timeout, TimeUnit unit);
	}

}
