/*
 * Starts a transaction at the begin half of an asynchronous ASP.NET begin/end call pair, then
 * either ends it when the begin method returns or leaves it open for the end side. MethodBegin
 * gives up when the subclass reports itself inactive, when a transaction already runs on the
 * thread, or when no HttpContext is found. Otherwise it asks the BT context for a custom root node
 * anchored at the intercepted method and calls the inherited MethodBegin(context, env). MethodEnd
 * hands a pending IAsyncResult the state for tracking and otherwise ends through the base class,
 * and Cleanup resets the per-call flag.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.AsyncUtils;
using System.Web;

namespace AlviRel.Agent.Interceptors.Async
{
    internal abstract class AASPdotNETAsyncBeginEntryInterceptor : AASPdotNetInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AASPdotNETAsyncBeginEntryInterceptor");
        /// <summary>
        /// Root node shared by subclasses through getRootNodeDefinition;
        /// HttpApplicationBeginEntryInterceptor overrides it with its own.
        /// </summary>
        private static readonly RootNode RootNode = new RootNode("Asynchronous", "ASP.NET entry", RootNodeType.CUSTOM);

        /// <summary>
        /// MethodEnd does nothing while this is false. MethodBegin or ShouldEndTransaction sets it,
        /// and Cleanup clears it.
        /// </summary>
        private bool _shouldEndTransaction;

        protected abstract bool IsActive { get; }

        /// <summary>
        /// Returning null makes MethodBegin skip the call without starting anything.
        /// </summary>
        protected abstract HttpContext GetHttpContext(MethodExecutionEnv env);

        /// <summary>
        /// When true, MethodEnd ends the transaction at once instead of offering the state to the
        /// IAsyncResult.
        /// </summary>
        protected abstract bool IsCompletedOnMethodEnd(MethodExecutionEnv env);

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        protected override string GetClassMappingPrefix()
        {
            return string.Empty;
        }

        /// <summary>
        /// Lets subclasses that override MethodBegin or MethodEnd arm the flag before calling this
        /// class's MethodEnd, which otherwise returns early.
        /// </summary>
        protected void ShouldEndTransaction()
        {
            _shouldEndTransaction = true;
        }

        public virtual object MethodBegin(MethodExecutionEnv env)
        {
            if (!IsActive)
            {
                return null;
            }

            var currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (currentTransaction != null)
            {
                // we've already begun a transaction, no need to set another
                return null;
            }

            var context = GetHttpContext(env);
            if (context == null)
            {
                Log.Debug("HttpContext is null.");
                return null;
            }

            var ctx = TransactionMonitoringService.getTransactionMonitor().getBTContext();

            // The custom root node is requested before the transaction starts, so the call graph
            // is rooted at this declaring type and method.
            ctx.setRequiresCustomRootNodeInCallGraph(true);
            ctx.setClassNameAnchorForCustomRootNodeInCallGraph(env.DeclaringType);
            ctx.setMethodNameAnchorForCustomRootNodeInCallGraph(env.MethodName);

            var state = MethodBegin(context, env);
            // When bit 2 is not set in the returned state, the root node request and both anchors
            // are undone so they do not linger on the BT context.
            if (!InterceptorStateUtils.isBitSetInState(state, 2))
            {
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setRequiresCustomRootNodeInCallGraph(false);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setClassNameAnchorForCustomRootNodeInCallGraph(null);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setMethodNameAnchorForCustomRootNodeInCallGraph(null);
            }

            // Armed even when state is null; MethodEnd still returns early for a null state.
            _shouldEndTransaction = true;
            return state;
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!_shouldEndTransaction || state == null)
            {
                return;
            }

            var asyncResult = env.Returnvalue as IAsyncResult;
            // Pending work with no exception ends the transaction only if tracking is refused.
            // When the IAsyncResult accepts the state, ending is left to the tracking path and
            // base MethodEnd is skipped. A completed result, a thrown exception or a refusal falls
            // through and ends the transaction now.
            if (asyncResult != null && env.Exception == null && !IsCompletedOnMethodEnd(env) && 
                asyncResult.TrackBeginTransaction(state))
            {
                return;
            }

            base.MethodEnd(state, env);
        }

        public override void Cleanup()
        {
            // Reset so a flag set for one intercepted call does not carry into the next one.
            _shouldEndTransaction = false;
            base.Cleanup();
        }
    }
}
