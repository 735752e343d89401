/*
 * Closes out the agent's tracking of a Task when the intercepted method on that Task begins.
 * MethodBegin first finishes any pending async exit call using the task's exception, and converts
 * the task's pending MIDC async objects. It then disposes any continuation context the segment
 * manager holds for the task. If the task carries an async transaction context, it ends this
 * thread's matching segment, marks the snapshot and ends and reports the originating transaction.
 * The static service handles are resolved once and shared by every call, and MethodEnd does
 * nothing.
 */
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    //Interceptor used to track .Net Task<T> classes and monitor the System.Threading.Tasks.Task:InnerInvoke method
    //NoDep means compiles with just .NET 2.0 and references, used to work with Task being introduced with 4.0 without
    // explicit dependency to 4.0
    internal sealed class TaskEndInterceptor : IInterceptor
    {
        public const string Name = "Task End";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.TaskEndInterceptor");
        /// <summary>
        /// Static initializers run in textual order, so TransactionMonitor is set before
        /// SegmentManager reads from it.
        /// </summary>
        private static readonly TransactionMonitor TransactionMonitor = TransactionMonitoringService.getTransactionMonitor();
        private static readonly ISegmentManager SegmentManager = TransactionMonitor.getSegmentManager();
        private static readonly ITransactionDelegate TransactionDelegate =
            (ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate();

        private static readonly TaskReflector TaskReflector = TaskReflector.getInstance();
        private static readonly AsyncTransactionUtil AsyncTransactionUtil = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager.getInjector().getAsyncTransactionUtil();

        public string getName() => Name;

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Throws InvalidCastException if the intercepted instance is not a Task.
            var task = (Task)env.This;

            var appDyanmicsState = GetAlviRelState(task);
            // If there is no state or no pending exit call, nothing is ended; a task that did not
            // fault passes a null exception.
            appDyanmicsState?.ExitCallAsync?.EndCallAndReportMetric(task.Exception, task);
            // This runs even when the state is null, in which case a null queue is passed on.
            DotnetMIDCAsyncObjectsManager.transformPendingTaskObjects(task, appDyanmicsState?.PendingMidcAsyncObjectsQueue);

            // A null result means no continuation context was registered for this task, so there
            // is nothing to dispose.
            var taskContext = SegmentManager.checkOutFutureTask(task);
            if (taskContext != null)
            {
                Log.Debug($"Dispose Continuation Context for Task {task.DescriptionOf(env)}: {taskContext.DescriptionOf()}");
                SegmentManager.disposeTask(taskContext);
            }
            else
            {
                Log.Trace($"No Continuation Conext for Task {task.DescriptionOf(env)}. Never tracked or tracking is done");
            }

            var transactionContext = appDyanmicsState?.AsyncTransactionContext;
            // After we called endContinuingTransactionAndRemoveCurrentThread for the current segment, it will report the Transaction Metrics
            // We terminate the Segment before
            if (transactionContext != null)
            {
                Log.Debug($"Got Async Transaction tracked by Task {task.DescriptionOf(env)}: {transactionContext.DescriptionOf()}");
                TerminateCurrentSegment(task, env, transactionContext);
                // The property is only added when a snapshot exists for the transaction's context.
                transactionContext.getCtc().getSnapshot()?.addToProperty("Async Transaction", "Finished");

                AsyncTransactionUtil.endOriginatingTransaction(transactionContext);
                AsyncTransactionUtil.reportOriginatingTransaction(transactionContext);
                Log.Debug($"Ended Async Transaction tracked by Task {task.DescriptionOf(env)}: {transactionContext.DescriptionOf()}");
            }
            else
            {
                Log.Trace($"No Async Transaction tracked by Task {task.DescriptionOf(env)}");
            }

            // No state is needed because MethodEnd is empty.
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
        }

        /// <summary>
        /// When the task exposes the agent's state field, the stored state is used and may be null.
        /// Otherwise a new state is built from the forked-job lookup and the pending-object
        /// registry. That new state never sets AsyncTransactionContext, so MethodBegin skips the
        /// transaction-ending branch on that path.
        /// </summary>
        private static AlviRelState GetAlviRelState(Task task)
        {
            return TaskReflector.IsTask(task) && TaskReflector.HasAlviRelStateField()
                ? TaskReflector.GetAlviRelState(task)
                : new AlviRelState
                {
                    ExitCallAsync = TransactionMonitor.lookupForkedJobInstance(task) as ExitCallAsync,
                    PendingMidcAsyncObjectsQueue = DotnetMIDCAsyncObjectsManager.removePendingTaskObject(task)
                };
        }

        // In .NET we have a problem:
        //   - the code within Task:InnerInvoke is running on ThreadPool threads
        //   - as Segment are grouped by Transactions - ThreadPoolThreads are allocated to new Transactions all the time
        // We try to pass the Segment to the Task for identification by its unique id
        // The ActualTransaction acts as indirection for the Segment
        private static void TerminateCurrentSegment(
            Task task, MethodExecutionEnv env, AsyncTransactionContext asyncTransactionContext)
        {
            // Throws InvalidCastException if the context's transaction context is not a
            // LocalSegmentContext.
            var txn = ((LocalSegmentContext)asyncTransactionContext.getCtc()).txn();
            var current = TransactionMonitor.getThreadLocalManager().heavyDutyExtractOrCreateBTContext().getCurrentTransaction();
            if (current == null)
            {
                Log.Trace($"Skip Task {task.DescriptionOf(env)}. No Transaction on thread");
                return;
            }

            // Pool threads move between transactions, so only a segment of the same transaction as
            // the async context is ended; any other segment is left alone with a warning.
            if (!(current is LocalSegmentContext segmentContext) || segmentContext.txn() != txn)
            {
                Log.Warn($"Skip Task {task.DescriptionOf(env)}. Unexpected Segment: {current.DescriptionOf()}");
                return;
            }

            Log.Debug($"Declare EndSegment for Task {task.DescriptionOf(env)}: {segmentContext.DescriptionOf()} for Async Transaction: {asyncTransactionContext.DescriptionOf()}");
            AsyncTransactionUtil.declareEndSegment(segmentContext, asyncTransactionContext.getCtc());
            // The task's exception goes with the end call; when nothing is ended, the method
            // returns without logging.
            var ended = TransactionDelegate.endContinuingTransactionAndRemoveCurrentThread(task.Exception);
            if (ended)
            {
                Log.Debug($"Ended Segment for Task {task.DescriptionOf(env)}: {current.DescriptionOf()}");
            }
        }
    }
}
