/*
 * Implements the heap counter as a no-op: it reports mode OFF, a count of 0 for any thread, and 0
 * from reallocation.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.boot.heapcount
{
    public class NullHeapCounter : AHeapCounter
    {
        private readonly int maxThreadId;

        internal NullHeapCounter(int maxThreadId)
        {
            this.maxThreadId = maxThreadId;
            // Called from the only constructor, so every instance runs the base deregistration
            // hook when created, including the default currentHeapCounter.
            deregisterAsThreadStateListener();
        }

        public override Mode? getCurrentMode()
        {
            return Mode.OFF;
        }

        public override long getForCurrentThread()
        {
            return 0;
        }

        public override long getForThreadId(long threadId)
        {
            return 0;
        }

        public override int reallocateCountArrayIfNecessary()
        {
            return 0;
        }
    }
}
