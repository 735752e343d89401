/*
 * At the start of a Task's execution, recovers the transaction identification context captured
 * when the task was scheduled, then either correlates the thread with it or invalidates it.
 * TrackTxIdCtx reads the context from the task's AlviRelState, which TaskScheduleInterceptor
 * writes, or else takes it from the transaction delegate's tracked jobs. MethodBegin correlates
 * only when no transaction is already current on this thread. It then hands over to
 * base.MethodBegin whenever thread correlation is on.
 */
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.NoDependency.Task
{
    internal class TaskExecuteInterceptor : ADotNetForkingThreadExecutionTrackerInterceptor
    {
        public const string Name = "Task Execute";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.TaskExecuteInterceptor");

        public override string InterceptorName => Name;
        
        public override object MethodBegin(MethodExecutionEnv env)
        {
            // With correlation off, nothing is looked up and the base MethodBegin is skipped
            // entirely.
            if (!ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled)
            {
                return null;
            }

            TransactionIdentificationContext txIdCtx = TrackTxIdCtx(env);

            if (txIdCtx != null)
            {
                var currentTransactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
                // Only for have not created transaction we have to set the txIdCtx otherwise we just make sure that the async context that will be created is not valid
                if (currentTransactionContext != null)
                {
                    var snapshotExitCall = txIdCtx.getAsyncExitCall();
                    if (snapshotExitCall != null)
                    {
                        // The context itself is left as it is; only its async exit call snapshot
                        // is flagged.
                        snapshotExitCall.setValid(false);
                        Log.Debug($"Invalidating async call at [{snapshotExitCall.getCallElement()}]. BT Context already exists [{currentTransactionContext}]");
                    }
                }
                else
                {
                    SetCorrelatedTransactionIdentificationContext(txIdCtx);
                }
            }
            return base.MethodBegin(env);
        }

        public override TransactionIdentificationContext TrackTxIdCtx(MethodExecutionEnv env)
        {
            object t = env.This;
            TaskReflector reflector = TaskReflector.getInstance();
            if (reflector.IsTask(t) && reflector.HasAlviRelStateField())
            {
                AlviRelState state = reflector.GetAlviRelState(t);
                // A task with no AlviRelState yields null, so MethodBegin neither invalidates nor
                // correlates anything.
                return state?.ThreadCorrelationTxIdCtx;
            }
            else
            {
                // This fallback covers objects that are not Tasks, and runtimes where the
                // reflector reports no state field on Task.
                return ((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).removeAndGetTrackedJob(t);
            }
        }
    }
}
