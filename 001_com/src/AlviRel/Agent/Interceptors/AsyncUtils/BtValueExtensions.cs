/*
 * Helpers for carrying a business transaction across thread switches in async code.
 * ClaimIfNotClaimed lets exactly one thread take a task-switched transaction value.
 * RestoreTransactionContext installs that value's transaction context, collectors and service
 * endpoints on the transaction monitor for the current thread, then resumes snapshot sampling.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.AsyncUtils
{
    internal static class BtValueExtensions
    { 
        internal const int NotClaimed = 0;
        internal const int Claimed = 1;

        /// <summary>
        /// Try to claim BT from other threads (ie task thread)
        /// </summary>
        /// <param name="btValue">Task-Switched BT</param>
        /// <returns>Returns true if BT was not claimed before, false otherwise</returns>
        public static bool ClaimIfNotClaimed(this BtValue btValue) 
        {
            // The compare-exchange is atomic: only the caller that changes the flag from 0 to 1
            // gets true, and every later caller, on any thread, sees 1 and gets false.
            return Interlocked.CompareExchange(
                ref btValue.isBeginInterceptorClaimed, Claimed, NotClaimed) == NotClaimed;
        }
        
        /// <summary>
        /// Restore transaction context on current managed-thread <paramref name="val"/>
        /// </summary>
        /// <param name="val">Task-Switched BT</param>
        /// <param name="declaringType">BT root declaring type</param>
        /// <param name="methodName">BT root method name</param>
        public static void RestoreTransactionContext(this BtValue val, string declaringType = null, string methodName = null)
        {
            var currentTransactionContext = val.ctc;
            // The context is marked as owned by the restoring thread before it is installed on the
            // monitor.
            currentTransactionContext.setOwnerThread(System.Threading.Thread.CurrentThread);
            // The call-graph anchors are only set when both names are supplied; passing just one
            // leaves them unchanged.
            if (declaringType != null && methodName != null)
            {
                currentTransactionContext.setClassNameAnchorForCustomRootNodeInCallGraph(declaringType);
                currentTransactionContext.setMethodNameAnchorForCustomRootNodeInCallGraph(methodName);                    
            }
            var transactionMonitor =
                com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor();
            transactionMonitor.getBTContext().setCTC(currentTransactionContext);
            transactionMonitor.getBTContext().setCRC(val.crc);
            transactionMonitor.getBTContext().setAnalyticsCollector(val.analyticsCollector);
            transactionMonitor.getBTContext().setEUMContext(val.beginTxEumContext);
            transactionMonitor.getBTContext().setCrossAppBreadCrumb(val.crossAppBreadCrumb);
            // Going through a temporary stack keeps the original order. Example: a stack A, B, C
            // with C on top is popped as C, B, A, then pushed to the BT context as A, B, C,
            // leaving C on top again. The source stack ends up empty, so a second restore finds no
            // endpoints, and each element must be a ServiceEndPointADD or the cast throws.
            if (val.serviceEndpoints != null)
            {
                var drainedEndpoints = new System.Collections.Generic.Stack<object>();
                while (!val.serviceEndpoints.isEmpty())
                {
                    drainedEndpoints.Push(val.serviceEndpoints.pop());
                }
                while (drainedEndpoints.Count > 0)
                {
                    transactionMonitor.getBTContext()
                        .pushServiceEndPoint(
                            ((com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
                                .ServiceEndPointADD)drainedEndpoints.Pop()));
                }
            }
            // getCurrentTransaction is used without a null check. Sampling is resumed only when
            // snapshots are enabled, and a missing snapshot or sampler is skipped.
            var currentTransaction = transactionMonitor.getBTContext().getCurrentTransaction();
            if (currentTransaction.isSnapshotEnabled())
            {
                currentTransaction.getSnapshot()?.getCallStackSampler()?.resumeSamplingHard();
            }
        }
    }
}
