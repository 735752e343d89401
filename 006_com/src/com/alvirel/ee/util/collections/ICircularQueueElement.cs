/*
 * Queue element that can copy its state from another element.
 */
namespace com.alvirel.ee.util.collections
{
	public interface ICircularQueueElement
	{
		void copy(ICircularQueueElement copyFrom);
	}
}
