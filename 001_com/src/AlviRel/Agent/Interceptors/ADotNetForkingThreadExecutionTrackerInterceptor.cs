/*
 * Continues an upstream transaction on the thread that runs a forked job. A context stored in the
 * thread-static slot, for example by the callback interceptor, is read in MethodBegin, which
 * begins a continuing transaction and returns this as the state. MethodEnd clears the slot. Only
 * when it receives this as the state does it end the continuing transaction, passing on the
 * intercepted method's exception. The slot must be filled on the same thread before MethodBegin
 * runs, or nothing is continued.
 */
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    internal abstract class ADotNetForkingThreadExecutionTrackerInterceptor : IInterceptor
    {

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADotNetForkingThreadExecutionTrackerInterceptor");

        protected ADotNetForkingThreadExecutionTrackerInterceptor() { }

        /// <summary>
        /// Thread-static, so each thread has its own value, and a context set on one thread is
        /// never seen by another.
        /// </summary>
        [System.ThreadStatic]
        private static TransactionIdentificationContext _correlatedTransactionIdentificationContext;

        public abstract string InterceptorName { get; }
        public abstract TransactionIdentificationContext TrackTxIdCtx(MethodExecutionEnv env);

        public static void SetCorrelatedTransactionIdentificationContext(TransactionIdentificationContext transactionIdentificationContext)
        {
            _correlatedTransactionIdentificationContext = transactionIdentificationContext;
        }

        public virtual object MethodBegin(MethodExecutionEnv env)
        {
            if (TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction() != null)
            {
                // Already in a transaction, we should just bail out.
                return null;
            }

            if (_correlatedTransactionIdentificationContext == null)
            {
                return null;
            }

            // A null result means no continuing transaction was started, so MethodEnd must not try
            // to end one.
            var newTransactionIdentificationContext = ((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).beginContinuingTransactionAndAddCurrentThread(_correlatedTransactionIdentificationContext);
            Log.Debug($"Returned TIC from beginContinuingTransactionAndAddCurrentThread: {newTransactionIdentificationContext}");

            if (newTransactionIdentificationContext == null)
            {
                return null;
            }

            // Returning this tells MethodEnd that this interceptor began the transaction and is
            // responsible for ending it.
            return this;
        }

        public virtual void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable &&
                !ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled)
            {
                return;
            }

            // Cleared on every enabled MethodEnd, whatever the state, so a later MethodBegin on
            // the same thread cannot reuse a stale context.
            SetCorrelatedTransactionIdentificationContext(null);

            if (state == this)
            {
                // The continuing transaction may already have been ended elsewhere, and ending it
                // again with no current transaction is avoided.
                if (TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction() == null)
                {
                    Log.Trace("Continuing transaction was begun by ADotNetForkingThreadExecutionTrackerInterceptor but cannot be ended by it. The transaction has possibly been ended by ActivityConsumerEndMultiThreadedTransactionInterceptor.");
                    return;
                }
                // The "as" cast gives null when there is no exception or it is not a
                // System.Exception, and the transaction is then ended without one.
                var exception = env.Exception as System.Exception;
                ((ITransactionDemarcator)(ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).
                    endContinuingTransactionAndRemoveCurrentThread(exception);
            }
        }

        public string getName()
        {
            return InterceptorName;
        }
    }
}
