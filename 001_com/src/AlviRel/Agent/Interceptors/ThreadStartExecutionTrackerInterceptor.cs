/*
 * Runs when a forked thread starts and links it to the transaction that started it. MethodBegin
 * does nothing unless thread correlation is enabled on the instance tracker. It then asks the
 * transaction delegate for the job tracked against the current thread, removing it, and when one
 * is found it sets it as the correlated context before the base class begins tracking.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System.Threading;

namespace AlviRel.Agent.Interceptors
{
    class ThreadStartExecutionTrackerInterceptor : ADotNetForkingThreadExecutionTrackerInterceptor
    {
        public const string Name = "Forking Thread Start Execution Tracker";

        public override string InterceptorName
        {
            get
            {
                return Name;
            }
        }

        public override TransactionIdentificationContext TrackTxIdCtx(MethodExecutionEnv env)
        {
            return ((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).removeAndGetTrackedJob(Thread.CurrentThread);
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            // With correlation disabled, no tracked-job lookup is made and null is returned as the
            // state.
            if (!ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled) return null;

            TransactionIdentificationContext txIdCtx = TrackTxIdCtx(env);
            // Threads that have no tracked context are left untracked, and null is returned as the
            // state.
            if (txIdCtx == null) return null;
            SetCorrelatedTransactionIdentificationContext(txIdCtx);
            return base.MethodBegin(env);
        }
    }
}
