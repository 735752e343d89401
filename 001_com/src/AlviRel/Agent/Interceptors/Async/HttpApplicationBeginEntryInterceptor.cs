/*
 * Carries one transaction across the asynchronous steps of the IIS integrated pipeline, active
 * only when IIS pipeline instrumentation is on. The first begin call for a request starts the
 * transaction through the base class and stores an IISPipelineState on the HttpContext. When a
 * step finishes synchronously before UpdateRequestCache, MethodEnd releases the transaction from
 * the thread into that state, and the next step's MethodBegin claims and restores it. Steps still
 * running go to IAsyncResult tracking. From UpdateRequestCache onward, or when release or tracking
 * fails, FinalMethodEnd removes the state and ends the transaction.
 */
using System;
using System.Reflection;
using System.Web;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.AsyncUtils;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class HttpApplicationBeginEntryInterceptor : AASPdotNETAsyncBeginEntryInterceptor
    {
        public const string Name = "ASP.NET IIS Pipeline Begin";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpApplicationBeginEntryInterceptor");
        private static readonly RootNode RootNode = new RootNode("Asynchronous", "IIS Pipeline", RootNodeType.CUSTOM);

        /// <summary>
        /// Reflective getter for HttpContext's CurrentModuleIndex; in this class it only feeds the
        /// trace message in MethodBegin.
        /// </summary>
        internal static readonly SafeGetter<int, HttpContext> _currentModuleIndexGetter =
            new SafeGetter<int, HttpContext>(new RuntimeTarget("System.Web.HttpContext"), "CurrentModuleIndex", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getName()
        {
            return Name;
        }


        public override string getLoggerName()
        {
            return Log.Name;
        }

        public override string getDescription()
        {
            return "ASP.NET IIS Pipeline Begin Interceptor";
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode;
        }

        protected override bool IsActive
        {
            // The opposite test to the IHttpAsyncHandler and MVC begin interceptors, so only one
            // style of entry interception starts transactions.
            get { return ASPdotNETNodeProperties.IISPipelineInstrumentation; }
        }

        protected override HttpContext GetHttpContext(MethodExecutionEnv env)
        {
            // No arguments means no context, which makes MethodBegin skip the call and MethodEnd
            // return early.
            if (env.ParameterValues.Length == 0)
            {
                return null;
            }

            return env.ParameterValues[0] as HttpContext;
        }

        protected override bool IsCompletedOnMethodEnd(MethodExecutionEnv env)
        {
            var asyncResult = env.Returnvalue as IAsyncResult;
            return asyncResult != null && asyncResult.IsCompleted;
        }

        /// <summary>
        /// There are three cases. A transaction already on the thread returns the stored state
        /// unchanged. No transaction and no stored state starts one, provided the pipeline has not
        /// passed ExecuteRequestHandler. Stored state without a transaction restores the BT that an
        /// earlier step released.
        /// </summary>
        public override object MethodBegin(MethodExecutionEnv env)
        {
            if (!IsActive)
            {
                return null;
            }

            var context = GetHttpContext(env);
            
            // Outside the integrated pipeline nothing is tracked.
            if (context == null || !HttpRuntime.UsingIntegratedPipeline)
            {
                return null;
            }

            // retrieve state from http context state
            var iisPipelineState = IISPipelineState.FindState(context);

            // retrieve state from transaction context
            // this is what we'll use to determine whether a transaction already exists
            var existingContext = TransactionMonitoringService.getTransactionMonitor().getBTContext()?.getCurrentTransaction();

            Log.Trace($"Current notification = {context.CurrentNotification} [{_currentModuleIndexGetter.Invoke(context)}], transaction = {existingContext?.getTransactionName()}");

            if (existingContext != null)
            {
                if (iisPipelineState == null) // transaction exists, no state
                {
                    Log.Debug($"Existing transaction found with no tracked state in HttpContext: {existingContext}");
                }
                // The stored state, possibly null, is returned as is; with null, MethodEnd does
                // nothing for this step.
                return iisPipelineState;
            }

            // there is no transaction, we must create it
            if (iisPipelineState == null) // we have never seen this context before, now we must start the transaction.
            {
                // only start a transaction up to the request handler execution
                if (context.CurrentNotification > RequestNotification.ExecuteRequestHandler)
                {
                    // A context first seen after ExecuteRequestHandler, for example at
                    // UpdateRequestCache, never starts a transaction.
                    return null;
                }
                // Starts the transaction through the shared begin logic, which also arms the end
                // flag; the transaction is then read again to confirm it exists.
                var currentState = base.MethodBegin(env);
                existingContext = TransactionMonitoringService.getTransactionMonitor().getBTContext()?.getCurrentTransaction();
                Log.Debug($"Started transaction at {context.CurrentNotification}, transaction = {existingContext?.getTransactionName()}");

                // Without both a begin state and a live transaction nothing is stored on the
                // HttpContext. The raw state then goes to MethodEnd, which passes any non-pipeline
                // state straight to the base end logic.
                if (currentState == null || existingContext == null)
                {
                    // transaction shouldn't be tracked
                    Log.Debug($"Not tracking IIS pipeline, result = {currentState}");
                    return currentState;
                }

                // The begin state is wrapped so that later steps and FinalMethodEnd can reach it
                // through the HttpContext.
                iisPipelineState = new IISPipelineState(currentState);
                IISPipelineState.SetOrAddState(context, iisPipelineState);
            }
            else // there's existing state
            {
                // A null Bt means there is nothing to restore, for example when an earlier step
                // already claimed it and cleared the field at the end of this branch without a
                // release in between. The state is dropped and the step goes untracked.
                if (iisPipelineState.Bt == null)
                {
                    Log.Debug("Trying to restore BT to current thread but value is null.");
                    IISPipelineState.RemoveState(context);
                    return null;
                }

                // ClaimIfNotClaimed lets only one caller restore the released transaction; the
                // field is cleared below either way so it is never restored twice.
                if (iisPipelineState.Bt.ClaimIfNotClaimed())
                {
                    iisPipelineState.Bt.RestoreTransactionContext(env.DeclaringType, env.MethodName);
                    Log.Trace($"Restored transaction = {TransactionMonitoringService.getTransactionMonitor().getBTContext()?.getCurrentTransaction()?.getTransactionName()}");
                }

                iisPipelineState.Bt = null;
            }

            return iisPipelineState;
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            var iisState = state as IISPipelineState;
            if (iisState == null) // guard against incorrect match
            {
                // A state that is not an IISPipelineState, such as the raw begin state returned
                // when tracking was skipped, still goes through the base end logic.
                if (state != null)
                    base.MethodEnd(state, env);
                return;
            }

            var result = env.Returnvalue as IAsyncResult;
            if (result == null) // can happen if external code caused a sync call in the middle of the pipeline
            {
                Log.Debug($"No IAsyncResult return value. Returnvalue = {env.Returnvalue}");
                return;
            }

            var context = GetHttpContext(env);
            if (context == null)
            {
                return;
            }

            // From UpdateRequestCache onward the request is treated as finished whatever the
            // IAsyncResult reports. For example, a step ending at UpdateRequestCache ends the
            // transaction, while one ending at ExecuteRequestHandler does not.
            if (context.CurrentNotification >= RequestNotification.UpdateRequestCache)
            {
                Log.Debug($"Ending transaction at {context.CurrentNotification}");
                FinalMethodEnd(env, context, iisState);
            }
            else if (result.IsCompleted)
            {
                Log.Trace($"Removing transaction [{TransactionMonitoringService.getTransactionMonitor().getBTContext()?.getCurrentTransaction()?.getTransactionName()}] from thread for future IIS pipeline state processing at {context.CurrentNotification}");
                // A step that finished synchronously moves the transaction off the thread into the
                // stored state, where the next MethodBegin on this HttpContext restores it; null
                // means no transaction was on the thread.
                iisState.Bt = AsyncCorrelation.ConstructCorrelationAndReleaseThread(state, null);
                if (iisState.Bt == null) {
                    Log.Debug($"No transaction found on current thread. Ending processing at {context.CurrentNotification}");
                    FinalMethodEnd(env, context, iisState);
                }
            }
            else
            {
                // A step still running hands the state to IAsyncResult tracking; if tracking
                // refuses it, the transaction ends now rather than being left open.
                if (result.TrackBeginTransaction(state))
                {
                    Log.Debug($"Async transaction tracking started at {context.CurrentNotification}");
                }
                else
                {
                    Log.Debug($"Failed to track transaction for async processing at {context.CurrentNotification}");
                    FinalMethodEnd(env, context, iisState);
                }
            }
        }

        /// <summary>
        /// Arms the end flag first, because the base MethodEnd returns early without it. It then
        /// removes the per-request state so no later step restores it, and ends with the original
        /// begin state.
        /// </summary>
        private void FinalMethodEnd(MethodExecutionEnv env, HttpContext context, IISPipelineState iisState)
        {
            ShouldEndTransaction();
            IISPipelineState.RemoveState(context);
            base.MethodEnd(iisState.BeginState, env);
        }
    }
}
