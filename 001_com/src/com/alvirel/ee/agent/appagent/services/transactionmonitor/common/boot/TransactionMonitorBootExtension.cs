/*
 * A lazily created, replaceable singleton that holds the current transaction monitor for boot-time
 * code. getInstance checks the volatile field without locking and falls back to a synchronized
 * creator, so at most one default instance is built. setInstance takes the same type-wide lock and
 * can swap in any implementation.
 */
using System.Runtime.CompilerServices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot
{
    public class TransactionMonitorBootExtension : ITransactionMonitorBootExtension
    {
        /// <summary>
        /// Volatile so that a monitor set on one thread is seen by readers on other threads; it
        /// stays null until setTransactionMonitor is called.
        /// </summary>
        private volatile ITransactionMonitorBase transactionMonitor;

        private static volatile ITransactionMonitorBootExtension instance;

        public static ITransactionMonitorBootExtension getInstance()
        {
            // Fast path: once the field is set, callers skip the lock entirely.
            if (instance == null)
            {
                getInstanceSync();
            }

            return instance;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private static ITransactionMonitorBootExtension getInstanceSync()
        {
            // Checked again under the lock, because another thread may have created the instance
            // after the outer check.
            if (instance == null)
            {
                instance = new TransactionMonitorBootExtension();
            }

            return instance;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void setInstance(ITransactionMonitorBootExtension newInstance)
        {
            // Setting null is allowed; the next getInstance call then creates a new default
            // instance.
            instance = newInstance;
        }

        private TransactionMonitorBootExtension()
        {
        }

        public virtual void setTransactionMonitor(ITransactionMonitorBase transactionMonitor)
        {
            this.transactionMonitor = transactionMonitor;
        }

        public virtual ITransactionMonitorBase getTransactionMonitor()
        {
            return transactionMonitor;
        }
    }
}
