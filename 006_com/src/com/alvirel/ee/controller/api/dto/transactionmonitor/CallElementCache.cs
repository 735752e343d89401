using System;
using System.Collections.Generic;
using System.Linq;

using com.alvirel.ee.util.collections;
using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// Holds on to no more than maxElems elements in a freelist
    /// Minimizes GC overhead when CallElements are created
    /// This freelist pattern can be extracted out into a generic class
    /// </summary>
    internal class CallElementCache
    {
        /// <summary>
        /// This caps the freelist, so elements released beyond 10000 are left to the garbage
        /// collector.
        /// </summary>
        private const int MAX_ELEMS = 10000;

        /// <summary>
        /// This list is the actual freelist
        /// </summary>
        private static readonly List<CallElement> cache =
            new List<CallElement>();


        /// <summary>
        /// Attempt to get a CallElement from the freelist
        /// If the freelist is empty, allocate a new CallElement
        /// </summary>
        /// <returns></returns>
        public static CallElement acquire()
        {
            lock (cache)
            {
                var size = cache.Count;
                // Takes from the tail so removal does not shift the list.
                return size == 0 ? new CallElement() : CollectionHelper.removeAt<CallElement>(cache, size - 1);
            }
        }

        /// <summary>
        /// Attempt to release a CallElement to the freelist
        /// If the size of the freelist is already max, then the CallElement is 
        /// just discarded. 
        /// Note that the CallElement will be reset before it is released back to the freelist
        /// </summary>
        /// <param name="ce">
        /// CallElement to be discarded or saved for later
        /// </param>
        public static void release(CallElement ce)
        {
            lock (cache)
            {
                // A full cache discards the element without resetting it, and its resolved call is
                // not released either.
                if (cache.Count < MAX_ELEMS)
                {
                    // reset does not clear resolvedCall, so the check below still sees the
                    // element's resolved call.
                    ce.reset();
                    // Release the resolvedCall as well.
                    if (ce.getResolvedCall() != null)
                    {
                        ResolvedCallCache.release(ce.getResolvedCall());
                    }
                    cache.Add(ce);
                }
            }
        }

        public static void clear()
        {
            lock (cache)
            {
                cache.Clear();
            }
        }
    }
}
