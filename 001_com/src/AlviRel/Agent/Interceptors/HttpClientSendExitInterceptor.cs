/*
 * Reports the synchronous HttpClient Send as an HTTP exit call. A thread-static depth counter
 * ensures that, when Send calls nest on one thread, only the outermost call starts and ends
 * tracking. A thread-static resolver built from the first call's parameters supplies the backend,
 * the snapshot URL and the header carrier, and it is cleared after the outermost end. Correlation
 * headers are produced by the transaction correlator at begin and written back through the
 * resolver.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Log;
using AlviRel.Agent.Interceptors.BackendResolvers;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;

namespace AlviRel.Agent.Interceptors
{
    // ReSharper disable once InconsistentNaming
    public class HttpClientSendExitInterceptor : AFastTransactionExitPointInterceptor, IInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpClientSendExitInterceptor");

        public const string Name = "HttpClient Send Exit";

        /// <summary>
        /// Counts active Send calls on this thread. MethodBegin and MethodEnd must be paired, or
        /// the counter stays unbalanced and later calls are skipped.
        /// </summary>
        [ThreadStatic] private static int _interceptionDepth;

        /// <summary>
        /// This resolver is shared by all overrides during one outermost call on this thread.
        /// </summary>
        [ThreadStatic] private static HttpRequestMessageResolver _resolver;

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "HttpClient Send Exit Interceptor";
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        /// <summary>
        /// Host resolution and correlation happen only at begin, before the request is sent.
        /// </summary>
        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            return true;
        }

        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        private static bool Enter()
        {
            // Post-increment: the outer call moves 0 to 1 and returns true, while a nested call
            // moves 1 to 2 and returns false.
            return _interceptionDepth++ == 0;
        }

        private static bool Leave()
        {
            // Pre-decrement: the nested end moves 2 to 1 and returns false, while the outer end
            // moves 1 to 0 and returns true.
            return --_interceptionDepth == 0;
        }

        private HttpRequestMessageResolver GetResolver(object[] paramValues)
        {
            // The resolver is built from the first parameters seen and kept until the outermost
            // end resets it.
            return _resolver ?? (_resolver = new HttpRequestMessageResolver(paramValues));
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            Log.Trace($"Entering {env.DeclaringType}.Send (depth = {_interceptionDepth})");

            // A nested call still raises the depth but returns a null state, so it is never
            // tracked separately.
            if (!Enter())
            {
                return null;
            }

            // -1 is passed as the transformation id.
            return onMethodBeginTracked(env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), -1);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // This logs the depth as it will be after Leave.
            Log.Trace($"Exiting {env.DeclaringType}.Send (depth = {_interceptionDepth - 1})");

            // Only the outermost end reports the exit call.
            if (!Leave())
            {
                return;
            }

            // A non-Exception value in env.Exception becomes null because of the as-cast.
            onMethodEndTracked(state, env.This, env.DeclaringType, env.MethodName, MethodExecutionEnvironmentUtils.ConvertParameters(env.ParameterValues), env.Exception as Exception, env.Returnvalue, -1);

            // The reset happens only after the outermost end, so the next top-level Send builds a
            // fresh resolver.
            _resolver = null;
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues,
            Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // When the resolver has no URI, the snapshot keeps no detail string.
            var uri = GetResolver(paramValues).GetURI();
            if (uri != null)
            {
                exitCallDetail.setDetailString(Kernel.getDataScrubber().scrubURL(uri.ToString()));
            }
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // A plain CurrentExitCall is created here, without an HTTP host, unlike the async
            // begin interceptor.
            return new CurrentExitCall(aFastTransactionExitPointInterceptor);
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(paramValues);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.HTTP;
        }

        /// <summary>
        /// The resolver acts as the header carrier, so headers are written to the request it wraps.
        /// </summary>
        protected internal override object getHeaderCarrier(object invokedObject, object[] paramValues, object returnValue)
        {
            return GetResolver(paramValues);
        }

        protected internal override string produceCorrelationHeader(ICurrentTransactionContext context)
        {
            // The correlation header text for the current transaction context comes from the
            // transaction monitor's correlator.
            return TransactionMonitoringService.getTransactionMonitor().getTxCorrelator().getCorrelationHeader(context);
        }

        /// <summary>
        /// A carrier that is not a resolver is ignored silently.
        /// </summary>
        protected internal override void setHeaderOnCarrier(object carrier, string headerName, string headerValue)
        {
            (carrier as HttpRequestMessageResolver)?.ReplaceHeader(headerName, headerValue);
        }

        protected internal override bool canWriteExtraHeaders()
        {
            // Returning true lets extra headers be written in addition to the correlation header.
            return true;
        }
    }
}
