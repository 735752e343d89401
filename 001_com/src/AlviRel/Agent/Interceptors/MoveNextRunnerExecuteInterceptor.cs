/*
 * Hooks the execution of a MoveNextRunner so that the continuation it runs can be tied to the
 * transaction segment origin recorded for it. AsynPromiseExecuteInterceptor holds the logic. This
 * subclass passes the intercepted instance as the promise, resolves its origin through
 * checkOutFutureTask instead of the cloned-task lookup, and reports no exception.
 */
using System;
using AlviRel.Agent.Interceptors.Async;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using Ex = System.Exception;

namespace AlviRel.Agent.Interceptors
{
    using Log;

    internal sealed class MoveNextRunnerExecuteInterceptor : AsynPromiseExecuteInterceptor, ISingletonInterceptor
    {
        public const string Name = "MoveNextRunner Execute";
        
        /// <summary>
        /// Static initialisers run before this constructor, so Log is already set. The monitor,
        /// segment manager and delegate are read from TransactionMonitoringService when the
        /// instance is built.
        /// </summary>
        public MoveNextRunnerExecuteInterceptor() : base(Log, TransactionMonitor, SegmentManager, TransactionDelegate)
        {
        }

        new private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.MoveNextRunnerInterceptor");

        private static TransactionMonitor TransactionMonitor => TransactionMonitoringService.getTransactionMonitor();

        private static ISegmentManager SegmentManager => TransactionMonitor.getSegmentManager();

        private static ITransactionDelegate TransactionDelegate => (ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate();

        public SingletonInterceptorId Id => SingletonInterceptorId.MoveNextRunner;

        public override string getName()
        {
            return Name;
        }

        protected override object GetAsyncPromise(MethodExecutionEnv env)
        {
            return env.This;
        }

        protected override SegmentOriginInfo GetAsynPromiseSegmentOriginInfo(ISegmentManager segmentManager, object asyncPromise)
        {
            // The lookup key is the intercepted runner itself, as returned by GetAsyncPromise.
            return segmentManager.checkOutFutureTask(asyncPromise);
        }

        protected override Ex GetAsyncPromiseException(object asyncPromise, MethodExecutionEnv env)
        {
            return null;
        }
    }
}
