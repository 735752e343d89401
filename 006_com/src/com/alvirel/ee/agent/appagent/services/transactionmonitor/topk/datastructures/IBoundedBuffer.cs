/*
 * Generic buffer with offer to add elements and poll to take them.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
	public interface IBoundedBuffer<E>
	{
		void offer(E e);

		E poll();
	}
}
