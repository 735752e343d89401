/*
 * Atomically holds one reference, with get, set and a swap that returns the old value.
 */
namespace com.alvirel.ee.util.spi
{
	public interface IAgentAtomicReference<V>
	{
		V get();
		void set(V v);
		V getAndSet(V newValue);
	}
}
