using System;
using System.Collections.Generic;
using System.Threading;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// An asynchronous exit call still running after its begin method returned. It is tracked under
    /// its correlation object until the end side (an End method, the task's completion or the
    /// async result's completion) calls EndCallAndReportMetric; only the first end reports.
    /// </summary>
    internal class ExitCallAsync : ForkCorrelationInfo
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ExitCallAsync");

        /// <summary>
        /// The name under which the asynchronous hop is registered in the caller chain.
        /// </summary>
        private const string AsyncOperationName = "Asynchronous Operation";

        private readonly AExitPointInterceptorAsyncBegin _interceptor;
        private int _ended;

        public ExitCallAsync(AExitPointInterceptorAsyncBegin interceptor, ICurrentTransactionContext context, CurrentExitCall exitCall,
            string correlationHeader, SnapshotExitCall snapshotExitCall, IAsyncResult asyncResult)
            : base(correlationHeader, context?.getTransaction(), snapshotExitCall)
        {
            _interceptor = interceptor;
            Context = context;
            ExitCall = exitCall;
            AsyncResult = asyncResult;
        }

        public ICurrentTransactionContext Context { get; }

        public CurrentExitCall ExitCall { get; }

        public IAsyncResult AsyncResult { get; }

        /// <summary>
        /// The correlation header sent with the backend call, for a later call of the same
        /// operation to repeat.
        /// </summary>
        public string GetBackEndCallCorrelationHeader()
        {
            return getCorrelationHeader();
        }

        public void EndCallAndReportMetric(Exception exception, object correlationObject)
        {
            if (Interlocked.Exchange(ref _ended, 1) != 0)
            {
                Log.Trace($"Exit call {ExitCall} already ended, ignoring the end through {correlationObject}");
                return;
            }

            _interceptor.EndAsyncCall(this, exception);
        }

        /// <summary>
        /// A copy of the caller chain whose last link marks the asynchronous operation: the last
        /// link's thread hop is replaced when it already records one, otherwise a link is added.
        /// Null when no id is registered yet for the operation.
        /// </summary>
        public static IList<ComponentLink> CreateAsyncOperationCallerChain(IList<ComponentLink> originalCallerChain)
        {
            var repository = TransactionMonitoringService.getTransactionMonitor().getAsyncCorrelationADDRepository();
            var addId = repository?.getRegisteredIdOrQueueForRegistration(AsyncOperationName);
            if (addId == null)
            {
                Log.Debug("No id registered yet for the asynchronous operation");
                return null;
            }

            var chain = new List<ComponentLink>();
            if (originalCallerChain != null)
            {
                chain.AddRange(originalCallerChain);
            }

            if (chain.Count > 0 && chain[chain.Count - 1].isCapturingThreadFork())
            {
                var last = new ComponentLink(chain[chain.Count - 1]);
                last.setLatestThreadAddId(addId.ToString());
                chain[chain.Count - 1] = last;
            }
            else
            {
                chain.Add(new ComponentLink(TransactionMonitoringService.getComponentIDString(), addId.ToString()));
            }

            return chain;
        }
    }
}
