/*
 * Lets a shared bounds enforcer be registered with a monitor.
 */
namespace com.alvirel.ee.util.collections.bounded
{
	public interface IBoundsMonitor
	{
		void registerCollection(SharedBoundsEnforcer boundsEnforcer);
	}
}
