/*
 * An atomic boolean with plain get and set, swap, and compare-and-set.
 */
namespace com.alvirel.ee.util.spi
{
	public interface IAgentAtomicBoolean
	{
		void set(bool b);
		bool get();
		bool getAndSet(bool b);
		bool compareAndSet (bool expect, bool update);
	}
}
