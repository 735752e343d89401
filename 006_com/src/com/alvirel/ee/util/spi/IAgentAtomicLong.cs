/*
 * The atomic long counterpart of the integer contract, with fewer operations; change-then-get
 * methods return the updated value.
 */
namespace com.alvirel.ee.util.spi
{
	public interface IAgentAtomicLong
	{
		long get();
		void set(long value);
		long addAndGet(long delta);
		long getAndSet(long newValue);
		long incrementAndGet();
		long getAndIncrement();
		long decrementValueAndGet(long value);
		bool compareAndSet(long expect, long update);
	}
}
