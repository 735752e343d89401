/*
 * After an intercepted method returns, this takes a callback object chosen by a subclass and looks
 * up the transaction identification context the transaction delegate tracked for it. A context
 * that is found goes into the execution tracker's thread-static slot, so the execution tracker's
 * next MethodBegin on this thread can continue the upstream transaction. Nothing happens when
 * async tracking and thread correlation are both off, or when the thread already has a current
 * transaction.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    internal abstract class ADotNetForkingThreadCallbackObjInterceptor : IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADotNetForkingThreadCallbackObjInterceptor");

        protected ADotNetForkingThreadCallbackObjInterceptor() { }

        protected abstract object getCallBackToTrack(MethodExecutionEnv env);

        public abstract string InterceptorName { get; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable &&
                !ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled)
            {
                return;
            }

            // A current transaction means the callback runs on a thread that is already monitored,
            // so there is nothing upstream to correlate.
            if (TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction() != null)
            {
                Log.Trace("Running in the same thread, bail out");
                return;
            }

            object callback = getCallBackToTrack(env);

            if (callback == null)
            {
                return;
            }

            // A null result means no context was registered for this callback object, and the
            // thread stays uncorrelated.
            TransactionIdentificationContext tic = ((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).removeAndGetTrackedJob(callback);
            if (tic != null)
            {
                Log.Trace("Upstream txn detected");
                ADotNetForkingThreadExecutionTrackerInterceptor.SetCorrelatedTransactionIdentificationContext(tic);
            }
        }

        public string getName()
        {
            return InterceptorName;
        }

    }

}
