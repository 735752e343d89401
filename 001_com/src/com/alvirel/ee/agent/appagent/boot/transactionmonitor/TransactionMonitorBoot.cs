/*
 * Holds one process-wide boot transaction monitor that forwards getBootCurrentTransaction to
 * whichever non-boot monitor has been set on it. The instance is created lazily by double-checked
 * locking: a null check without the lock, then a synchronized re-check. Before
 * setNonBootTransactionMonitor is called, or after it is called with null, the current transaction
 * is null.
 */
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.boot.transactionmonitor
{
    public class TransactionMonitorBoot : INonBootTransactionMonitor
    {
        private static volatile TransactionMonitorBoot instance = null;

        public static System.String CONSTANT1 = "methodExitTemplate - start";
        public static System.String CONSTANT2 = "methodExitTemplate - got CTC";
        public static System.String CONSTANT3 = "methodExitTemplate - Start time is ";
        public static System.String CONSTANT4 = "methodEntryTemplate - returned from getBootCurrentTransaction()";
        public static System.String CONSTANT5 = "methodEntryTemplate - got CTC ";
        public static System.String CONSTANT6 = "methodEntryTemplate - Start time is ";
        public static System.String CONSTANT7 = "Caught exception: ";

        private INonBootTransactionMonitor nonBootTransactionMonitor;

        public static TransactionMonitorBoot getInstance()
        {
            // Fast path: once the volatile field is set, callers get it back without taking the
            // lock.
            if (instance == null)
            {
                getInstanceSync();
            }
            return instance;
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so only one thread at a time runs the
        /// re-check and the creation below.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private static TransactionMonitorBoot getInstanceSync()
        {
            if (instance == null)
            {
                instance = new TransactionMonitorBoot();
            }
            return instance;
        }

        private TransactionMonitorBoot()
        {
        }

        public virtual void setNonBootTransactionMonitor(INonBootTransactionMonitor nonBootTransactionMonitor)
        {
            this.nonBootTransactionMonitor = nonBootTransactionMonitor;
        }

        public virtual IBootTransactionContext getBootCurrentTransaction()
        {
            // With no delegate set, this returns null instead of throwing, so callers must handle
            // a null context.
            if (nonBootTransactionMonitor != null)
            {
                return nonBootTransactionMonitor.getBootCurrentTransaction();
            }
            else
            {
                return null;
            }
        }
    }
}
