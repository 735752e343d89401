/*
 * Tracks Orleans gateway sends that happen inside an exit call already open in the current
 * transaction. MethodBegin filters out calls with no transaction, no current exit call or another
 * target type, then clears the per-thread resolver and starts tracking. The returned state is
 * passed to MethodEnd, which finishes tracking and clears the resolver again. Host resolution and
 * correlation both run at begin: a correlation header is produced, checked against a limiter and
 * written into the first call parameter. Backend details and the snapshot detail string come from
 * one OrleansBackendResolver cached per thread between begin and end.
 */
using System;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Orleans
{
    /// <summary>
    /// Also implements IInterceptor through MethodBegin and MethodEnd, which wrap the base class's
    /// tracked begin and end calls.
    /// </summary>
    internal class OrleansClientExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OrleansClientExitInterceptor");

        public new const string Name = "Orleans Client Grain Invoke";
        public override string getName() => Name;
        public override string getDescription() => "Orleans Client Grain Invoke Interceptor";

        public override int getInterceptorId() { return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.OrleansClientExitInterceptor); }

        public object MethodBegin(MethodExecutionEnv env)
        {
            var context = txMonitor.getCurrentTransaction();
            // The `?.` makes a missing transaction behave like a transaction with no current exit
            // call: both return null and nothing is tracked.
            if (context?.getCurrentExitCall() == null)
                return null;
            // Only an exact full type name match is tracked; subclasses and every other type are
            // skipped.
            if (env.This.GetType().FullName != "Orleans.Messaging.GatewayConnection")
                return null;
            // This nested call returns no state, so MethodEnd does not clear the resolver; each call
            // starts without the previous one's.
            _resolver = null;
            // The transformation id is always -1 here, and the returned object becomes MethodEnd's
            // state.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A null state means MethodBegin filtered this call out, so there is no tracking to
            // end.
            if (state == null)
                return;
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);
            // Clearing after the end means the next call on this thread builds a fresh resolver.
            _resolver = null;
        }

        /// <summary>
        /// Per thread and shared between MethodBegin and MethodEnd; concurrent calls on other
        /// threads each keep their own.
        /// </summary>
        [ThreadStatic]
        private static OrleansBackendResolver _resolver;

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName,
                object[] paramValues, Exception thrownException, object returnValue, com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall exitCallDetail)
        {
            // The snapshot shows the target silo address, read from the resolver already built
            // during this call on this thread.
            exitCallDetail.setDetailString(GetResolver(invokedObject, paramValues).TargetSiloAddress);
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext,
            AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className,
            string methodName, object[] paramValues, int transformationId)
        {
            // The exit call is bound only to the interceptor; the other arguments are not used.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            // The same cached resolver serves the backend lookup and the snapshot detail.
            return GetResolver(invokedObject, paramValues);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.CUSTOM;
        }

        protected internal override string getExitPointName()
        {
            return "Orleans";
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Resolving at begin ensures the resolver exists before the call is sent.
            return true;
        }

        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return false;
        }

        protected internal override bool isMetricsReporter()
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Correlating at begin puts the header on the carrier before the message leaves.
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            // The first parameter is the header carrier, so paramValues must have at least one
            // element.
            return paramValues[0];
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            var correlationHeader = Async.AsyncTransactionContextHelper.GetTransactionHeader(context);
            // A header is returned only when it is non-empty and the limiter accepts it; otherwise
            // the result is null.
            if (!string.IsNullOrEmpty(correlationHeader) && Async.AsyncCorrelationHeaderLimiter.CheckLimit(correlationHeader))
            {
                return correlationHeader;
            }
            return null;
        }

        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            // headerName is ignored; only the value is passed to the resolver's
            // AddCorrelationHeader.
            OrleansBackendResolver.AddCorrelationHeader(carrier, headerValue);
        }

        private OrleansBackendResolver GetResolver(object invokedObject, object[] paramValues)
        {
            // Created on first use on this thread and reused until MethodBegin or MethodEnd sets
            // it back to null.
            return _resolver ?? (_resolver = new OrleansBackendResolver(invokedObject, paramValues));
        }
    }
}
