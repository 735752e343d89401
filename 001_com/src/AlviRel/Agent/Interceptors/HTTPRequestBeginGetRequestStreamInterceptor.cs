/*
 * Tracks the callback of an asynchronous request-stream begin as a continuation of the current
 * transaction. OnMethodBegin creates a continuation transaction context and ties it to the request
 * object, and only does so when there is a current transaction with no exit call in progress. That
 * context becomes the state passed to OnMethodEnd. OnMethodEnd then either drops the tracked job,
 * when the operation completed synchronously, or records a callback snapshot exit call labelled
 * with the request URL without its query.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class HTTPRequestBeginGetRequestStreamInterceptor : AAsyncHelperInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HTTPRequestBeginGetRequestStreamInterceptor");

        public new const string Name = "HTTPRequest BeginGetRequestStream";

        public override string getName()
        {
            return Name;
        }

        protected override object OnMethodBegin(MethodExecutionEnv env)
        {
            // Without a first argument there is no callback to follow, so nothing is tracked.
            if (env.ParameterValues[0] == null)
            {
                return null;
            }

            ICurrentTransactionContext current = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
            if (current == null)
            {
                return null;
            }

            // An exit call already in progress takes precedence; tracking the callback as well
            // would create a second, overlapping record.
            if (current.getCurrentExitCall() != null)
            {
                Log.Debug("Existing exit call is detected. BeginGetRequestStream callback will not be detected.");
                return null;
            }

            // A null context means no continuation can be created, and the method ends untracked.
            TransactionIdentificationContext context = AsyncCallContinuationTracker.CreateContinuationTxIdCtx();
            if (context == null)
            {
                return null;
            }

            // The context must be registered against this request object. If registration fails,
            // the end phase receives null and does nothing.
            if (!ADotNetForkingThreadInstanceTrackerInterceptor.TrackDownStreamTxIdCtx(env.This, context))
            {
                return null;
            }

            return context;
        }

        protected override void OnMethodEnd(object state, MethodExecutionEnv env)
        {
            if (state == null)
            {
                return;
            }

            // The return value is assumed to be an IAsyncResult. When it completed synchronously,
            // the job registered at begin is removed again so it does not linger.
            if (((IAsyncResult)env.Returnvalue).CompletedSynchronously)
            {
                Log.Debug("Callback will not be tracked as exit call because it is executed synchronously.");
                ((ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate()).removeAndGetTrackedJob(env.This);
                return;
            }

            // Each call gets a fresh random GUID as its Continuation detail, so two callbacks for
            // the same URL remain distinct.
            NameValuePair item = new NameValuePair("Continuation", Guid.NewGuid().ToString());
            List<NameValuePair> continuationDetails = new List<NameValuePair> { item };
            AsyncCallContinuationTracker.CreateSnapshotExitCall(ContinuationType.Callback, GetContinuationDetails(env.This, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues)), continuationDetails.ToArray(), (TransactionIdentificationContext)state);
        }

        protected internal HTTPRequestResolver GetResolver()
        {
            // A new resolver is created on every call; none is cached.
            return new HTTPRequestResolver();
        }

        private string GetContinuationDetails(object invokedObject, object[] paramValues)
        {
            return GetResolver().GetUrlNoQuery(invokedObject, paramValues);
        }

    }
}
