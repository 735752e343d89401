/*
 * Generic queue-like contract: offer adds an element of type E and poll takes one out.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.topk.datastructures
{
    public interface IBoundedBuffer<E>
    {
        void offer(E e);
        E poll();
    }
}
