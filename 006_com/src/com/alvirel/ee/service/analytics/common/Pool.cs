/*
 * Pool that resets an item and takes it back in one call.
 */
namespace com.alvirel.ee.service.analytics.common
{
	public interface Pool<I>
	{
		void resetAndReturn(I item);
	}
}
