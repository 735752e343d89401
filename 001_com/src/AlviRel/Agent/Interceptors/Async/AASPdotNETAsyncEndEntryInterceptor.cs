/*
 * Handles the end half of an asynchronous ASP.NET call pair by correlating the IAsyncResult passed
 * to the end method with the begin side's tracking. MethodBegin saves any transaction and request
 * context already on the thread, then returns what CorrelateEndMethod yields. MethodEnd acts only
 * on a BtValue: it validates or filters a pending BT, then passes the inner interceptor state to
 * the base class. Cleanup puts the saved contexts back, so the calls run in the order MethodBegin,
 * MethodEnd, Cleanup.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.AsyncUtils;
using System.Web;

namespace AlviRel.Agent.Interceptors.Async
{
    internal abstract class AASPdotNETAsyncEndEntryInterceptor : AASPdotNetInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AASPdotNETAsyncEndEntryInterceptor");
        /// <summary>
        /// Transaction context that was current before correlation replaced it; Cleanup restores it
        /// together with the request context below and then clears both.
        /// </summary>
        private ICurrentTransactionContext _existingCtc;
        private ICurrentRequestContext _existingCrc;

        protected abstract bool IsActive { get; }


        public virtual object MethodBegin(MethodExecutionEnv env)
        {
            if (!IsActive)
                return null;

            var parms = env.ParameterValues;
            // The end method must take exactly one argument, the IAsyncResult; any other count is
            // logged and the call is skipped.
            if (parms.Length != 1)
            {
                Log.Warn("1 parameter is expected");
                return null;
            }

            IAsyncResult result = parms[0] as IAsyncResult;
            if (result == null)
                return null;

            var txMon = TransactionMonitoringService.getTransactionMonitor();
            var ctx = txMon.getCurrentTransaction();

            // Contexts are saved only when a transaction exists, so Cleanup restores nothing for a
            // thread that had none.
            if (ctx != null)
            {
                Log.Trace($"TransactionContext will be replaced and restored after this interceptor is done: {ctx}");

                _existingCtc = ctx;
                _existingCrc = txMon.getCurrentRequestContext();
            }

            // Looks up the begin-side tracking held by this IAsyncResult; as the trace above says,
            // this replaces the thread's current transaction context.
            return result.CorrelateEndMethod(env.DeclaringType, env.MethodName);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Any other state, including null from a skipped MethodBegin, ends nothing.
            if (!(state is BtValue))
                return;

            var currentCtx = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            // A pending BT is filtered out when the call threw an HttpException with code 404 and
            // validated in every other case, including no exception at all. For example, an end
            // method throwing HttpException(404) filters it.
            if (isBTPendingInitially())
            {
                BTInfo btInfo = new BTInfo(currentCtx.getTransaction().getInternalName(), currentCtx.getTransaction().getEntryPointType(), currentCtx.getTransaction().getComponentId());
                HttpException httpEx = env.Exception as HttpException;
                if (httpEx != null && httpEx.GetHttpCode() == 404)
                {
                    getTransactionAcceptor().filterPendingBt(btInfo);
                }
                else
                {
                    getTransactionAcceptor().validatePendingBt(btInfo);
                }
            }

            // The base end logic receives the interceptor state carried inside the BtValue, not
            // the wrapper.
            base.MethodEnd(((BtValue)state).interceptorState, env);
        }

        public override void Cleanup()
        {
            // The fields are restored and then cleared, so a later call made with no prior
            // transaction cannot restore stale contexts.
            if (_existingCtc != null)
            {
                Log.Trace($"TransactionContext will be restored: {_existingCtc}");

                var txMon = TransactionMonitoringService.getTransactionMonitor();
                txMon.getBTContext().setCTC(_existingCtc);
                txMon.getBTContext().setCRC(_existingCrc);

                _existingCtc = null;
                _existingCrc = null;
            }
            base.Cleanup();
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        /// <summary>
        /// End-side calls supply no match point payload and add no snapshot display name.
        /// </summary>
        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return null;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payload)
        {
            // noop
        }
    }
}
