using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// Begin side of an asynchronous exit call (BeginXxx, XxxAsync). The exit call starts as a
    /// synchronous one; when the begin method returns with the operation still running, the exit
    /// call is detached from the thread and tracked as an ExitCallAsync under the correlation
    /// object (the task or async result), and its time and error are reported when the end side
    /// calls EndCallAndReportMetric. A call that failed or already finished is ended at once.
    /// </summary>
    internal abstract class AExitPointInterceptorAsyncBegin : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AExitPointInterceptorAsyncBegin");

        private const string CorrelationHeaderName = "ralbevelheader";

        /// <summary>
        /// Set while the begin method's end processing runs for a call that goes on running, so the
        /// base reports the exit without its time, which is only known at the end.
        /// </summary>
        [ThreadStatic]
        private static bool _asyncInProgress;

        /// <summary>
        /// The correlation header sent with each exit call, for the asynchronous part to hand on.
        /// </summary>
        private static readonly ConditionalWeakTable<CurrentExitCall, string> CorrelationHeaders = new ConditionalWeakTable<CurrentExitCall, string>();

        [ThreadStatic]
        private static SnapshotExitCall _snapshotExitCall;

        /// <summary>
        /// Reads extra snapshot properties from the completed async result, when given.
        /// </summary>
        protected IAsyncSnapshotCollector AsyncSnapshotCollector { get; set; }

        protected internal abstract object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue);

        protected internal abstract string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall);

        /// <summary>
        /// Writes a header into the outgoing call; the correlation header is among them.
        /// </summary>
        protected internal abstract void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue);

        protected abstract bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue);

        /// <summary>
        /// How the caller continues once the call completes. Other than None, the continuation is
        /// correlated as a downstream execution of the transaction.
        /// </summary>
        protected virtual ContinuationType GetContinuationType(object invokedObject, object[] paramValues, object returnValue)
        {
            return ContinuationType.None;
        }

        protected virtual IAsyncExitInfo GetAsyncExitInfo(object invokedObject, object[] paramValues, Exception thrownException, object returnValue)
        {
            return null;
        }

        public virtual object MethodBegin(MethodExecutionEnv env)
        {
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public virtual void MethodEnd(object state, MethodExecutionEnv env)
        {
            var paramValues = MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues);
            var exception = env.Exception as Exception;
            var returnValue = env.Returnvalue;

            object correlationObject = null;
            var exitCall = state as CurrentExitCall;
            if (exitCall != null && exception == null && AsyncCallContinuationTracker.AsyncTrackingEnable
                && !IsAsyncCallAlreadyComplete(env.This, paramValues, returnValue))
            {
                correlationObject = GetCorrelationObject(env.This, paramValues, returnValue);
            }

            if (correlationObject == null)
            {
                onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, paramValues, exception, returnValue, -1);
                return;
            }

            var context = txMonitor.getCurrentTransaction();
            _asyncInProgress = true;
            _snapshotExitCall = null;
            try
            {
                onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, paramValues, null, returnValue, -1);

                var asyncResult = GetAsyncExitInfo(env.This, paramValues, null, returnValue)?.AsyncResult as IAsyncResult ?? correlationObject as IAsyncResult;
                CorrelationHeaders.TryGetValue(exitCall, out var correlationHeader);
                var exitCallAsync = new ExitCallAsync(this, context, exitCall, correlationHeader, _snapshotExitCall, asyncResult);
                Track(correlationObject, exitCallAsync);
                TrackContinuation(env.This, paramValues, returnValue, exitCall, correlationObject);
                Log.Debug($"Exit call {exitCall} goes on asynchronously, tracked by {correlationObject.GetType()}");
            }
            finally
            {
                _asyncInProgress = false;
                _snapshotExitCall = null;
            }
        }

        /// <summary>
        /// A task with the agent's state field carries the exit call itself; any other object is
        /// looked up by the end side in the forked job map.
        /// </summary>
        private void Track(object correlationObject, ExitCallAsync exitCallAsync)
        {
            var taskReflector = TaskReflector.getInstance();
            if (taskReflector.IsTask(correlationObject) && taskReflector.HasAlviRelStateField())
            {
                taskReflector.GetOrCreateAlviRelState(correlationObject).ExitCallAsync = exitCallAsync;
                return;
            }

            txMonitor.trackForkedJobInstance(correlationObject, exitCallAsync);
        }

        private void TrackContinuation(object invokedObject, object[] paramValues, object returnValue, CurrentExitCall exitCall, object correlationObject)
        {
            var continuationType = GetContinuationType(invokedObject, paramValues, returnValue);
            if (continuationType == ContinuationType.None)
            {
                return;
            }

            var downStreamTxIdCtx = AsyncCallContinuationTracker.CreateContinuationTxIdCtx();
            if (downStreamTxIdCtx == null || !ADotNetForkingThreadInstanceTrackerInterceptor.TrackDownStreamTxIdCtx(correlationObject, downStreamTxIdCtx))
            {
                return;
            }

            // A random id keeps the snapshot exit calls of separate continuations apart.
            var properties = new[] { new NameValuePair("Continuation", Guid.NewGuid().ToString()) };
            AsyncCallContinuationTracker.CreateSnapshotExitCall(continuationType, GetContinuationDetails(invokedObject, paramValues, null, returnValue, exitCall), properties, downStreamTxIdCtx);
        }

        /// <summary>
        /// Reports the time and error of an asynchronous exit call once it has completed, against
        /// the transaction that began it.
        /// </summary>
        internal void EndAsyncCall(ExitCallAsync exitCallAsync, Exception exception)
        {
            var exitCall = exitCallAsync.ExitCall;
            try
            {
                exitCall.endExitCall();
                var timeTaken = exitCall.getElapsedTime();
                var context = exitCallAsync.Context;
                if (context != null && exitCall.getComponentID() != null && isMetricsReporter())
                {
                    reportTimeTaken(context, exitCall, null, null, null, null, null, exception, null, timeTaken, null);
                }

                var errorObject = exception == null
                    ? null
                    : ErrorObjectFactory.getErrorObject(exception, exitCall.getExitPointContext(), new long?(NO_CUSTOM_EXIT_POINT));
                if (errorObject != null)
                {
                    txMonitor.getErrorMonitor().reportError(errorObject);
                }

                var snapshotExitCall = exitCallAsync.getSnapshotExitCall();
                if (snapshotExitCall != null)
                {
                    if (exitCall.isTimeElapsedInNanos())
                    {
                        snapshotExitCall.setTimeTakenInNanos(timeTaken);
                        snapshotExitCall.setTimeTakenInMillis((int)(timeTaken / 1000000L));
                    }
                    else
                    {
                        snapshotExitCall.setTimeTakenInMillis(timeTaken);
                    }

                    if (errorObject != null)
                    {
                        snapshotExitCall.setErrorCount(1);
                        snapshotExitCall.setErrorDetails(getErrorMessage(errorObject));
                    }

                    AddAsyncSnapshotProperties(exitCallAsync.AsyncResult, snapshotExitCall);
                }

                Log.Debug($"Ended asynchronous exit call {exitCall} after {timeTaken}{(exitCall.isTimeElapsedInNanos() ? "ns" : "ms")}");
            }
            catch (Exception e)
            {
                Log.Warn(e, $"Error ending asynchronous exit call {exitCall} of type {getExitPointType()}");
            }
        }

        private void AddAsyncSnapshotProperties(IAsyncResult asyncResult, SnapshotExitCall snapshotExitCall)
        {
            if (AsyncSnapshotCollector == null || asyncResult == null)
            {
                return;
            }

            var properties = new Dictionary<SnapshotProperty, string>();
            AsyncSnapshotCollector.Collect(asyncResult)?.AddProperties(properties);
            var pairs = new List<NameValuePair>();
            foreach (var pair in properties)
            {
                pairs.Add(new NameValuePair(AlviRel.Common.Utilities.EnumUtils.ToEnumString(pair.Key), pair.Value));
            }

            if (pairs.Count > 0)
            {
                snapshotExitCall.addProperties(pairs.ToArray());
            }
        }

        protected internal override bool isAsync()
        {
            return _asyncInProgress;
        }

        /// <summary>
        /// Keeps the snapshot exit call made while the begin method ends, so its time can be filled
        /// in when the call completes.
        /// </summary>
        protected internal override SnapshotExitCall populateSnapshot(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, ICurrentTransactionContext context, ICurrentRequestContext requestContext, IRequestDataStore exitCallTracker, CurrentExitCall currentExitCall, bool isDBCall, int timeTaken, IErrorObject errorObject, LogLevel? logLevel)
        {
            var snapshotExitCall = base.populateSnapshot(invokedObject, className, methodName, paramValues, thrownException, returnValue, context, requestContext, exitCallTracker, currentExitCall, isDBCall, timeTaken, errorObject, logLevel);
            if (_asyncInProgress)
            {
                _snapshotExitCall = snapshotExitCall;
            }
            return snapshotExitCall;
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor interceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            return new CurrentExitCall(interceptor);
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        /// <summary>
        /// The carrier is the intercepted call itself; headers are written through ReplaceHeader.
        /// </summary>
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return new HeaderCarrier(invokedObject, paramValues, returnValue);
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // With no transaction context a disabling header tells downstream not to correlate.
            return context == null
                ? txMonitor.getTxCorrelator().getDisablingCorrelationHeader()
                : txMonitor.getTxCorrelator().getCorrelationHeader(context);
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            if (!(carrier is HeaderCarrier call))
            {
                return;
            }

            if (headerName == CorrelationHeaderName)
            {
                var btContext = txMonitor.getBTContext();
                var requestDataStore = (IRequestDataStore)btContext?.getCurrentTransaction() ?? btContext?.getCurrentRequestContext();
                var exitCall = requestDataStore?.getCurrentExitCall();
                if (exitCall != null)
                {
                    CorrelationHeaders.Remove(exitCall);
                    CorrelationHeaders.Add(exitCall, headerValue);
                }
            }

            ReplaceHeader(call.InvokedObject, call.ParamValues, null, call.ReturnValue, headerName, headerValue);
        }

        protected internal override bool canWriteExtraHeaders()
        {
            return true;
        }

        /// <summary>
        /// The base adds nothing; properties of the completed async result are added when the call
        /// ends.
        /// </summary>
        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
        }

        private sealed class HeaderCarrier
        {
            public HeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
            {
                InvokedObject = invokedObject;
                ParamValues = paramValues;
                ReturnValue = returnValue;
            }

            public object InvokedObject { get; }

            public object[] ParamValues { get; }

            public object ReturnValue { get; }
        }
    }
}
