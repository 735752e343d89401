/*
 * An atomic integer. The names give the order: get-then-change returns the old value, and
 * change-then-get returns the new one.
 */
namespace com.alvirel.ee.util.spi
{
	public interface IAgentAtomicInteger
	{
		int get();
		void set(int value);
		int incrementAndGet();
		int decrementAndGet();
		int addAndGet(int toAdd);
		int getAndIncrement();
		int getAndDecrement();
		int getAndAdd(int time);
		int getAndSet(int i);
		bool compareAndSet(int expect, int update);
		int decrementValueAndGet(int value);
	}
}
