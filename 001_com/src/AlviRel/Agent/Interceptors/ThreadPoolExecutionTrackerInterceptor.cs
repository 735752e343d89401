/*
 * An execution tracker for thread-pool work. It adds a guard that skips everything unless async
 * tracking or thread correlation is on, and otherwise relies on the base to consume this thread's
 * correlated context.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    internal class ThreadPoolExecutionTrackerInterceptor
        : ADotNetForkingThreadExecutionTrackerInterceptor
    {
        public const string Name = "Forking Thread Pool Execution Tracker";

        public override string InterceptorName => Name;

        public override TransactionIdentificationContext TrackTxIdCtx(MethodExecutionEnv env)
        {
            // Always null, and the base MethodBegin shown does not call it.
            return null;
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable && !ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled)
            {
                return null;
            }

            return base.MethodBegin(env);
        }
    }
}
