/*
 * Internal queue type over ADLinkedBlockingQueue; the second constructor forwards a capacity, the
 * first forwards nothing.
 */
namespace com.alvirel.ee.util.csspecific.collections
{
    internal class LinkedBlockingQueue<T> : ADLinkedBlockingQueue<T>
    {
        public LinkedBlockingQueue()
        {
        }

        public LinkedBlockingQueue(int capacity) : base(capacity)
        {
        }
    }
}
