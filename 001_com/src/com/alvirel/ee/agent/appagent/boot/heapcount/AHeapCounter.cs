/*
 * Defines the base for heap allocation counters and a static currentHeapCounter slot, which starts
 * as a NullHeapCounter sized with the default of 500. Subclasses supply the mode and the
 * per-thread counts. The base's own enablement, per-prefix lookup and reallocation methods return
 * the fixed values false, null and 0.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.boot.heapcount
{
    public abstract class AHeapCounter
    {
        protected internal const int DEFAULT_THREAD_ARRAY_SIZE = 500;

        /// <summary>
        /// Volatile, so a counter swapped in by one thread is seen by readers on other threads
        /// without locking.
        /// </summary>
        public static volatile AHeapCounter currentHeapCounter = new NullHeapCounter(DEFAULT_THREAD_ARRAY_SIZE);

        public abstract Mode? getCurrentMode();

        public abstract long getForCurrentThread();

        public abstract long getForThreadId(long threadId);

        [JavaNotImplemented]
        public bool isEnabled()
        {
            return false;
        }

        [JavaNotImplemented]
        public AllocationCountByClassPrefix[] getAllAllocationCountsForCurrentThread()
        {
            return null;
        }

        [JavaNotImplemented]
        public virtual int reallocateCountArrayIfNecessary()
        {
            return 0;
        }

        [JavaNotImplemented]
        protected static void deregisterAsThreadStateListener()
        {
        }

        public class AllocationCountByClassPrefix
        {
        }

        public enum Mode
        {
            OFF,
            FAST,
            SLOW,
            TRACE
        }
    }
}
