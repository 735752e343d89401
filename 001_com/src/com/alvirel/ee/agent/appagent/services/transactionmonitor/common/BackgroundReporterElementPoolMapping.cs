/*
 * Thread-to-queue mapping for background reporter elements that keeps nothing. Construction logs a
 * warning, put drops its arguments, and get returns null for every thread, so callers never find a
 * pool.
 */
using System.Threading;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    using LazyLogger = AlviRel.Log.LazyLogger;
    using Thread = System.Threading.Thread;

    internal class BackgroundReporterElementPoolMapping
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.BackgroundReporterElementPoolMapping");

        internal BackgroundReporterElementPoolMapping()
        {
            Log.Warn("BackgroundTransactionDataReporter does not support blocking queue in .NET");
        }

        /// <summary>
        /// The thread and queue are discarded; a later get for the same thread still returns null.
        /// </summary>
        internal void put(Thread thread,
            ADConcurrentLinkedQueue<IBackgroundReporterQueueElement> pool)
        {
        }

        internal ADConcurrentLinkedQueue<IBackgroundReporterQueueElement> get(Thread thread)
        {
            return null;
        }
    }
}
