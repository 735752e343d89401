/*
 * A callback invoked when a bounded collection goes above capacity, with a reset hook.
 */
namespace com.alvirel.ee.util.collections.bounded.safety
{
	using IBoundedCollection = alvirel.ee.util.collections.bounded.IBoundedCollection;

	public interface ICustomAction
	{
		void aboveCapacity(IBoundedCollection collection);
		void reset();
	}
}
