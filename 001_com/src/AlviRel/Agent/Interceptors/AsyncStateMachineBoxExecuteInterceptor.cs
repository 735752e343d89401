/*
 * Hooks the execution of an async state-machine box so that the resumed work can be tied to the
 * transaction segment origin recorded for it. All transaction handling lives in
 * AsynPromiseExecuteInterceptor. This subclass supplies the promise, which is the intercepted
 * instance itself, looks up its origin through checkOutClonedTask, and reports no exception.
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

    internal sealed class AsyncStateMachineBoxExecuteInterceptor : AsynPromiseExecuteInterceptor, ISingletonInterceptor
    {
        public const string Name = "AsyncStateMachineBox Execute";

        /// <summary>
        /// The static Log field below is initialised before any instance constructor runs, so the
        /// base receives this class's logger. The other three arguments are fetched from
        /// TransactionMonitoringService at construction time.
        /// </summary>
        public AsyncStateMachineBoxExecuteInterceptor() : base(Log, TransactionMonitor, SegmentManager, TransactionDelegate)
        {
        }

        /// <summary>
        /// Hides the base Log member so that this interceptor logs under its own logger name.
        /// </summary>
        new private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.AsyncStateMachineBoxMoveNextInterceptor");

        private static TransactionMonitor TransactionMonitor => TransactionMonitoringService.getTransactionMonitor();

        private static ISegmentManager SegmentManager => TransactionMonitor.getSegmentManager();

        private static ITransactionDelegate TransactionDelegate => (ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate();

        public SingletonInterceptorId Id => SingletonInterceptorId.AsyncStateMachineBoxMoveNext;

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
            // The key is the same object that GetAsyncPromise returned, the intercepted box
            // instance.
            return segmentManager.checkOutClonedTask(asyncPromise);
        }

        protected override Ex GetAsyncPromiseException(object asyncPromise, MethodExecutionEnv env)
        {
            return null;
        }
    }
}
