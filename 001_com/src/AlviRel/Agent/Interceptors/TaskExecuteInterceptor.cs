/*
 * Adapts the async promise execution interceptor to Task. The promise is the intercepted Task
 * instance itself, its segment origin is checked out of the segment manager with
 * checkOutFutureTask, and its failure is read from Task.Exception. Everything else, including when
 * these hooks are called, is left to the base class. The static properties look the services up
 * again from the monitoring service on every read.
 */
using System;
using System.Threading.Tasks;
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    internal sealed class TaskExecuteInterceptor :
        AsynPromiseExecuteInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.TaskExecuteInterceptor");
        public const string Name = "Task Execute";

        /// <summary>
        /// The logger and services are fetched here and handed to the base at construction time.
        /// </summary>
        public TaskExecuteInterceptor()
            : base(Log, TransactionMonitor, SegmentManager, TransactionDelegate) { }

        private static TransactionMonitor TransactionMonitor
        {
            get { return TransactionMonitoringService.getTransactionMonitor(); }
        }
        private static ISegmentManager SegmentManager
        {
            get { return TransactionMonitor.getSegmentManager(); }
        }
        private static ITransactionDelegate TransactionDelegate
        {
            get { return (ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate(); }
        }

        public override string getName()
        {
            return Name;
        }

        protected override object GetAsyncPromise(MethodExecutionEnv env)
        {
            // The cast throws InvalidCastException if the intercepted instance is not a Task.
            return (Task)env.This;
        }

        protected override SegmentOriginInfo GetAsynPromiseSegmentOriginInfo(ISegmentManager segmentManager, object asyncPromise)
        {
            return segmentManager.checkOutFutureTask(asyncPromise);
        }

        protected override Exception GetAsyncPromiseException(object asyncPromise, MethodExecutionEnv env)
        {
            // Task.Exception is null unless the task faulted, and otherwise wraps the failure in
            // an AggregateException.
            return ((Task)asyncPromise).Exception;
        }
    }
}
