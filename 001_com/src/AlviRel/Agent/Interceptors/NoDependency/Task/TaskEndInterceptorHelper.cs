/*
 * Marks an intercepted async method's transaction as asynchronous by storing an
 * AsyncTransactionContext on the returned Task, then hands the IAsyncResult to the interceptor's
 * EndTransaction. TrackAsyncTransaction runs a series of checks on the thread's current business
 * transaction, the interceptor state and the task. It returns with a log entry at the first check
 * that fails, and a faulted task also has its exception sent to the error monitor. Only when every
 * check passes is the transaction flagged async, processed as the start of an async flow and
 * annotated in its snapshot.
 */
using System;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.opentelemetry.api;

namespace AlviRel.Agent.Interceptors.NoDependency.Task
{
    internal static class TaskEndInterceptorHelper
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.TaskEndInterceptorHelper");
        
        private static readonly TaskReflector TaskReflector = TaskReflector.getInstance();
        
        private static readonly ITransactionMonitor TransactionMonitor =
            TransactionMonitoringService.getTransactionMonitor();

        private static readonly AsyncTransactionUtil AsyncTransactionUtil =
            LifeCycleManager.getInjector().getAsyncTransactionUtil();
        
        private static readonly OtelSdk OtelSdk = 
            LifeCycleManager.getInjector().getOpenTelemetryModule().getOtelSdk();
        
        public static void RegisterForTaskEndHandling(ITaskEndInterceptor taskEndInterceptor, object state, MethodExecutionEnv env)
        {
            // Tracking runs first, so the task state and the async flag are already set when
            // EndTransaction receives the same IAsyncResult.
            TrackAsyncTransaction(state, env);
            taskEndInterceptor.EndTransaction(state, env, env.Returnvalue as IAsyncResult);
        }

        private static void TrackAsyncTransaction(object state, MethodExecutionEnv env)
        {
            var asyncResult = env.Returnvalue as IAsyncResult;
            if (asyncResult == null)
            {
                Log.Warn($"Async Transaction Tracking should not be called for methods that are not async: {env.DescriptionOf()}");
                return;
            }

            // Reads, or creates, the business-transaction context for this thread; only a
            // LocalSegmentContext as current transaction is tracked.
            var btContext = TransactionMonitor.getThreadLocalManager().heavyDutyExtractOrCreateBTContext();
            var transaction = btContext.getCurrentTransaction() as LocalSegmentContext;
            if (transaction == null)
            {
                Log.Trace($"Skip Async Transaction Tracking {asyncResult.DescriptionOf(env)}. No or Unexpected Transaction on the thread: {btContext.getCurrentTransaction()}");
                return;
            }

            /*
             * Async Interceptors are called in the following order:
             *      Start Transaction in async Interceptors: RunInAlternateCallContext, DelegateEndInterceptor, TaskMethodAsyncInterceptor
             *      End Transaction in EndAsync interceptors: TaskMethodAsyncInterceptor
             * The following condition aims to track the async transaction on the TaskMethodAsyncInterceptor,
             * avoiding tracking the same async transaction on more than one interceptor.
             */
            if (!InterceptorStateUtils.isBitSetInState(state, 2))
            {
                Log.Trace($"Skip Async Transaction Tracking {asyncResult.DescriptionOf(env)}. Interceptor didn't start a transaction");
                return;
            }
            
            if (!transaction.isRegistered())
            {
                Log.Debug($"Skip Async Transaction Tracking {asyncResult.DescriptionOf(env)}. Transaction is not yet registered: {transaction.DescriptionOf()}");
                return;
            }
            
            var task = asyncResult as System.Threading.Tasks.Task;
            // Only a Task exposes Exception, so any other IAsyncResult gives null here and skips
            // error reporting. A faulted task is reported under the transaction's id and is not
            // tracked further.
            if (task?.Exception != null)
            {
                long businessTransactionId = btContext.fetchBusinessTransactionId();

                TransactionMonitor.getErrorMonitor().reportError(
                    ErrorObjectFactory.getErrorObject(task.Exception, null, businessTransactionId));
                
                Log.Trace($"Skip Async Transaction Tracking {asyncResult.DescriptionOf(env)}. Task finished with exception: {task.Exception}");
                return;                
            }
            
            // Nothing remains to follow for a finished task; IsCompletedSafe treats a throwing
            // IsCompleted as finished, so such results are skipped too.
            if (asyncResult.IsCompletedSafe())
            {
                Log.Trace($"Skip Async Transaction Tracking {asyncResult.DescriptionOf(env)}. Task is complete");
                return;
            }
            
            // Captures the thread's business-transaction context and the span active at the moment
            // the async work was started.
            var asyncTransactionContext = new AsyncTransactionContext(btContext, OtelSdk.peekSpan());
            
            // Both checks are needed: the state lives in a field that must exist on the runtime's
            // Task type, and the object must be a Task for that field to be set.
            if (TaskReflector.IsTask(asyncResult) && TaskReflector.HasAlviRelStateField())
            {
                Log.Debug($"Track Async Transaction for Task {asyncResult.DescriptionOf(env)}: {asyncTransactionContext.DescriptionOf()} from {transaction.DescriptionOf()}");
                var taskAlviRelState = TaskReflector.GetOrCreateAlviRelState(asyncResult);
                taskAlviRelState.AsyncTransactionContext = asyncTransactionContext;
            }
            else
            {
                // Without the state field there is nowhere to keep the context, so the transaction
                // is not marked async.
                Log.Warn($"Track (fallback) Async Transaction not supported. Task {asyncResult.DescriptionOf(env)}: {asyncTransactionContext.DescriptionOf()} from {transaction.DescriptionOf()}");
                return;
            }

            // These three steps run only after the context has been stored on the task.
            transaction.setAsyncTransaction(true);
            AsyncTransactionUtil.processCurrentTransactionAsStartOfAsync(null, transaction, btContext);
            transaction.getSnapshot()?.addToProperty("Async Transaction", "Started (Not Finished)");
        }
        
        /// <summary>
        /// Wraps IsCompleted so an exception from an IAsyncResult implementation does not escape
        /// into the interceptor.
        /// </summary>
        private static bool IsCompletedSafe(this IAsyncResult asyncResult)
        {
            try
            {
                return asyncResult.IsCompleted;
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"IAsyncResult.IsCompleted caused an exception");
                // Returning true makes the caller skip tracking instead of tracking a result whose
                // state cannot be read.
                return true;
            }
        }
    }
}
