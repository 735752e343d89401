/*
 * Reports metrics for Orleans client calls that return a task, without correlating them. Host
 * resolution and transaction correlation are switched off at both method begin and method end. The
 * returned task is handed back as the correlation object, and the base class is told the call is
 * already complete when that task has finished. The backend resolver, continuation details and
 * header replacement hooks only log a warning and produce nothing.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System;

namespace AlviRel.Agent.Interceptors.Orleans
{
    // This interceptor handles returned _Tasks, which cannot be correlated. We can still send metrics, but not correlate.
    internal class OrleansClientAsyncCallInterceptor : Async.AExitPointInterceptorAsyncBegin
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansClientAsyncCallInterceptor");

        /// <summary>
        /// `new` hides the base class constant, so getName returns this text rather than the
        /// inherited value.
        /// </summary>
        public new const string Name = "Orleans Client Async Call";
        public override string getName() => Name;

        public override string getDescription() => "Orleans Client Async Call Interceptor";

        /// <summary>
        /// The numeric id comes from the registry, keyed by this interceptor's enum entry.
        /// </summary>
        public override int getInterceptorId() { return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.OrleansClientAsyncCallInterceptor); }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object task)
        {
            // A null task counts as not complete; otherwise completion is read through the task
            // reflector.
            return task != null && NoDependency.Task.Reflectors.TaskReflector.getInstance().IsCompleted(task);
        }

        protected internal override IFastBackendResolver getBackendResolver(
            object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            // Host resolution is off at begin and end below, so reaching this only logs and yields
            // no resolver.
            Log.Warn("getBackendResolver should not have been called");
            return null;
        }

        protected internal override string GetContinuationDetails(
            object invokedObject, object[] paramValues,
            Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            Log.Warn("GetContinuationDetails should not have been called");
            return null;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The call's return value, normally the task, is used as is for correlation.
            return returnValue;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            // The CUSTOM type and the "Orleans" name match those reported by
            // OrleansClientExitInterceptor.
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Orleans";
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return false;
        }

        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override bool isMetricsReporter()
        {
            // True here, while the grain invoke interceptor returns false, so the metrics for
            // these calls come from this interceptor.
            return true;
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues,
            Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // Only logs; no header is written.
            Log.Warn("ReplaceCorrelationHeader should not have been called");
        }
    }
}
