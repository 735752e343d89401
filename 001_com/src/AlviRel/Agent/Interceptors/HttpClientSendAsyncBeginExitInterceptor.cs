/*
 * Reports HttpClient SendAsync as an HTTP exit call at the moment the request is started. Host
 * resolution and correlation-header injection happen at method begin, and the returned task is the
 * correlation object for the later asynchronous end. A thread-static resolver built from the
 * call's parameters is shared by backend resolution, header replacement, the snapshot detail, host
 * info and the OpenTelemetry propagator during one begin. MethodEnd clears it. Span attributes and
 * the span name come from the HTTP host stored on the exit call.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.BackendResolvers;
using AlviRel.Agent.Interceptors.OpenTelemetry;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.opentelemetry.api;

namespace AlviRel.Agent.Interceptors
{
    internal sealed class HttpClientSendAsyncBeginExitInterceptor : AExitPointInterceptorAsyncBegin
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpClientSendAsyncBeginExitInterceptor");

        public const string Name = "HttpClient SendAsync Begin Exit";
        /// <summary>
        /// A thread-static field keeps one resolver per thread, so concurrent SendAsync calls on
        /// different threads never share request data.
        /// </summary>
        [ThreadStatic]
        private static HttpRequestMessageResolver _asyncResolver;

        public override int getInterceptorId()
        {
            // Unlike the synchronous HttpClient interceptor, which returns -1, this one uses a
            // registered fast-interceptor id.
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.HttpClientSendAsyncBeginExitInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "HttpClient SendAsync Begin Exit Interceptor";
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object task)
        {
            // A null task counts as not complete. Otherwise the task reflector reports whether it
            // has already finished.
            return task != null && NoDependency.Task.Reflectors.TaskReflector.getInstance().IsCompleted(task);
        }

        protected internal override bool isHostResolverOnMethodBegin(CurrentExitCall currentExitCall)
        {
            // The host is resolved only at begin, because the request message is available from
            // the parameters then.
            return true;
        }

        protected internal override bool isHostResolverOnMethodEnd(CurrentExitCall currentExitCall)
        {
            return false;
        }

        protected internal override bool isTransactionCorrelationOnMethodBegin(int transformationId)
        {
            // Correlation headers are written at begin, before the request is sent, and never at
            // end.
            return true;
        }

        protected internal override bool isTransactionCorrelationOnMethodEnd(int transformationId)
        {
            return false;
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The task returned by SendAsync is the object that later links the async end to this
            // exit call.
            return returnValue;
        }

        protected internal override string GetContinuationDetails(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, CurrentExitCall currentExitCall)
        {
            // This path is not expected to be reached. It only logs and returns null.
            Log.Warn("GetContinuationDetails should not have been called");
            return null;
        }

        protected internal override bool isMetricsReporter()
        {
            return true;
        }

        /// <summary>
        /// Built from the call's parameters on first use and kept until the call's begin method
        /// has ended.
        /// </summary>
        private HttpRequestMessageResolver GetResolver(object[] paramValues)
        {
            // Once cached, later paramValues on this thread are ignored until MethodEnd resets the
            // field.
            return _asyncResolver ?? (_asyncResolver = new HttpRequestMessageResolver(paramValues));
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            try
            {
                // The finally block clears the resolver even when the base end throws, so the next
                // call on this thread does not reuse a stale request.
                base.MethodEnd(state, env);
            }
            finally
            {
                _asyncResolver = null;
            }
        }

        protected internal override IFastBackendResolver getBackendResolver(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore context, CurrentExitCall exitCall)
        {
            return GetResolver(paramValues);
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues, Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            GetResolver(paramValues).ReplaceHeader(headerName, headerValue);
        }

        protected internal override void addBackendCallDetailsForSnapshot(CurrentExitCall currentExitCall, object invokedObject, string className, string methodName, object[] paramValues,
            Exception thrownException, object returnValue, SnapshotExitCall exitCallDetail)
        {
            // The snapshot detail is the scrubbed request URL. It is set before the base class
            // adds its own details.
            exitCallDetail.setDetailString(Kernel.getDataScrubber().scrubURL(GetResolver(paramValues).GetURI(invokedObject, paramValues)?.ToString()));
            base.addBackendCallDetailsForSnapshot(currentExitCall, invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCallDetail);
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.HTTP;
        }

        public override bool isOpenTelemetrySupportedForFramework()
        {
            return true;
        }

        protected internal override OtelPropagator provideAlvirelPropagator(object invokedObject, object[] paramValues, object returnValue)
        {
            // The propagator wraps the same per-thread resolver, so OpenTelemetry headers are
            // written to the same request message.
            return new HttpRequestMessagePropagator(GetResolver(paramValues));
        }

        protected internal override IList<OtelSpanAttribute> provideAlvirelSpanAttributes(object invokedObject, object[] paramValues, CurrentExitCall currentExitCall)
        {
            var attributes = new List<OtelSpanAttribute>();
            // An exit call that is not an HTTP exit call yields an empty attribute list.
            var HTTPCurrentExitCall = currentExitCall as HTTPCurrentExitCall;

            if (HTTPCurrentExitCall != null)
            {
                var httpHost = HTTPCurrentExitCall.getHttpHost();
                attributes.Add(otelSdk.createOtelSpanAttribute("http.url", httpHost.getUrl()));
                attributes.Add(otelSdk.createOtelSpanAttribute("net.peer.name", httpHost.getHost()));
                attributes.Add(otelSdk.createOtelSpanAttribute("net.peer.port", httpHost.getPort()));
            }

            return attributes;
        }

        protected internal override String generateSpanNameFromExitCall(CurrentExitCall currentExitCall)
        {
            var HTTPCurrentExitCall = currentExitCall as HTTPCurrentExitCall;

            if (HTTPCurrentExitCall != null)
            {
                var httpHost = HTTPCurrentExitCall.getHttpHost();
                // The name has the form "http:" + host + "_" + the host's port value, built from
                // the HTTP host recorded at begin.
                return "http:" + httpHost.getHost() + "_" + httpHost.getHostPort();
            }
            else
            {
                Log.Debug("CurrentExitCall type mismatch. Failed to generate span name.");
                // On a type mismatch the span name is empty rather than null.
                return string.Empty;
            }
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor aFastTransactionExitPointInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            var httpHost = getHostAndPortInfo(invokedObject, className, methodName, paramValues);
            // When no URI can be resolved, no exit call is created for this request.
            if (httpHost == null)
            {
                return null;
            }

            return new HTTPCurrentExitCall(this, httpHost);
        }

        protected internal override HTTPHost getHostAndPortInfo(object invokedObject, string className, string methodName, object[] paramValues)
        {
            var uri = GetResolver(paramValues).GetURI(invokedObject, paramValues);
            if (uri == null) return null;

            // Scrub URL with query parameters
            uri = new Uri(Kernel.getDataScrubber().scrubURL(uri.ToString()));
            return new HTTPHost(uri.Scheme, uri.Host, uri.Port, uri, uri.Query);
        }
    }
}
