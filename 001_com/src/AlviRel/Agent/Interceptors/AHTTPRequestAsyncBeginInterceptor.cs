/*
 * Exit-point support for Begin-style asynchronous HTTP calls, reported with the HTTP exit point
 * type. The host is always resolved at method begin. Backend resolution, continuation details and
 * snapshot details all go through one HTTPRequestResolver per thread. The resolver is built on
 * first use and dropped after the base MethodEnd has run. Correlation headers are written straight
 * onto the invoked request object.
 */
using System;
using System.Threading;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors
{
    // ------------------------------------------------------------------
    // BeginXXX Asynchronous HTTP call interceptor.
    // Used by System.Net.HttpWebRequest.BeginGetResponse, BeginGetRequestStream
    // We cannot use the base interceptor since the first thing we need to do is remove the current thread from the transaction.

    abstract class AHTTPRequestAsyncBeginInterceptor : AExitPointInterceptorAsyncBegin
    {
        /// <summary>
        /// The resolver is created lazily on first use and dropped at MethodEnd, so each begin/end
        /// pair works with a fresh instance; each thread keeps its own.
        /// </summary>
        private readonly ThreadLocal<HTTPRequestResolver> _resolver = new ThreadLocal<HTTPRequestResolver>();

        private HTTPRequestResolver GetResolver()
        {
            // If the thread has no resolver yet, one is created, stored for the thread and
            // returned, so later calls on that thread get the same instance.
            return _resolver.Value ?? (_resolver.Value = new HTTPRequestResolver());
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }


        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // Always resolves at method begin, whatever the exit call is.
            return true;
        }

        protected internal override IFastBackendResolver getBackendResolver(Object invokedObject, String className, String methodName, Object[] paramValues,
                                                                            Exception thrownException, Object returnValue, IRequestDataStore context,
                                                                            CurrentExitCall exitCall)
        {
            return GetResolver();
        }

        // ------------------------------------------------------------------
        protected internal override void ReplaceHeader(Object invokedObject, Object[] paramValues, Exception thrownException, Object returnValue, String headerName, String headerValue)
        {
            // The header is written onto the invoked request. The parameters, exception and return
            // value are ignored.
            HTTPRequestResolver.AddHeader(invokedObject, headerName, headerValue);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, SnapshotExitCall exitCallDetail)
        {
            var webRequest = GetResolver().GetWebRequest(invokedObject);
            // The request address is passed through the data scrubber before it is stored as the
            // detail string.
            exitCallDetail.setDetailString(Kernel.getDataScrubber().scrubURL(webRequest.Address.ToString()));
            // The base is called after the detail string is set, so the base works with the detail
            // already in place.
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.HTTP;
        }

        protected internal override String GetContinuationDetails(Object invokedObject, Object[] paramValues, Exception thrownException, object returnValue,
                                                                  CurrentExitCall currentExitCall)
        {
            // The continuation detail is the request URL without its query string, taken from the
            // invoked object and its parameters.
            return GetResolver().GetUrlNoQuery(invokedObject, paramValues);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // The base end runs first, so hooks called during it still find this thread's
            // resolver.
            base.MethodEnd(state, env);
            // Cleared afterwards, so the next begin on this thread builds a fresh resolver.
            _resolver.Value = null;
        }
    }
}
