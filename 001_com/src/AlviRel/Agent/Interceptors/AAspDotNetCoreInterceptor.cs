/*
 * Starts and ends ASP.NET Core web-request transactions for entry points where the HttpContext is
 * reached through a reflector. MethodBegin asks the subclass whether to go on and where the
 * HttpContext is, keeps its request and response in the HttpRequest and HttpResponse properties,
 * and starts the transaction with EUM through the base web-request interceptor. That base calls
 * back into initPayLoad, afterInitPayLoad, addDisplayNameForSnapshot and the header and request
 * getters, all of which read those two properties. MethodEnd either ends the transaction at once
 * or, for asynchronous transactions that return a task, registers the state so it ends when the
 * task completes. The instance is pooled between calls, so Cleanup clears the per-call properties
 * before it is reused.
 */
using System;
using AlviRel.Agent.EUMUtil;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Base for ASP.NET Core entry interceptors that reach the HttpContext through a reflector
    /// (the hosting application, the MVC resource invoker). The subclass finds the HttpContext and
    /// names the request; this class starts the web-request transaction with EUM and ends it on
    /// return, or hands it to the returned task when the transaction goes on asynchronously.
    /// </summary>
    internal abstract class AAspDotNetCoreInterceptor : AWebRequestInterceptor, IInterceptor, ITaskEndInterceptor, ICachedInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AAspDotNetCoreInterceptor");

        /// <summary>
        /// True when the transaction goes on after the intercepted method returns its task, so it
        /// ends when the task completes.
        /// </summary>
        protected abstract bool ShouldTrackTransactionStartedAsynchronously { get; }

        /// <summary>
        /// Lets the subclass skip a call it does not handle; when it returns false, MethodBegin
        /// returns null and MethodEnd then does nothing.
        /// </summary>
        protected abstract bool ShouldContinueInstrumentation(MethodExecutionEnv env);

        /// <summary>
        /// May return null or a reflector whose wrapper has no request or response; MethodBegin
        /// treats any of these as nothing to trace.
        /// </summary>
        protected abstract Reflector<object, IHttpContext> RetrieveHttpContext(MethodExecutionEnv env);

        /// <summary>
        /// The name of the request under MVC naming; null leaves the URI as it is.
        /// </summary>
        protected abstract string ConstructMvcName();

        /// <summary>
        /// The request and response of the intercepted call, set in MethodBegin and cleared by
        /// Cleanup.
        /// </summary>
        protected Reflector<object, IHttpRequest> HttpRequest { get; private set; }

        /// <summary>
        /// Read by GetHttpResponse, AddHeader and afterInitPayLoad; null outside an intercepted
        /// call.
        /// </summary>
        protected Reflector<object, IHttpResponse> HttpResponse { get; private set; }

        /// <summary>
        /// True when the thread carries a transaction that already went on asynchronously.
        /// </summary>
        protected bool IsInAsyncTransactionContext
        {
            get
            {
                // Available to subclasses for their own checks; this class does not read it.
                var transaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
                return transaction != null && transaction.isAsyncTransaction();
            }
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // A null return is the state MethodEnd receives, so declined calls never reach the end
            // handling.
            if (!ShouldContinueInstrumentation(env))
            {
                return null;
            }

            var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            var ctc = transactionMonitor.getCurrentTransaction();
            // An entry reached while a transaction is already current, for example a nested
            // middleware, does not start a second one.
            if (ctc != null)
            {
                Log.Debug($"A transaction has already begun, ctc: {ctc}");
                return null;
            }

            var httpContext = RetrieveHttpContext(env);
            HttpRequest = httpContext?.Wrapper?.Request;
            HttpResponse = httpContext?.Wrapper?.Response;
            if (HttpRequest?.Object == null || HttpResponse?.Object == null)
            {
                // When both are missing the message names HttpRequest.
                Log.Debug($"{(HttpRequest?.Object == null ? "HttpRequest" : "HttpResponse")} is null in {env.DeclaringType}.{env.MethodName}");
                return null;
            }

            var btContext = transactionMonitor.getBTContext();
            // The anchors make the intercepted method the root of the call graph; they are set
            // before the transaction begins because onMethodBeginTransactionAndEum is the call
            // that starts it.
            btContext.setRequiresCustomRootNodeInCallGraph(true);
            btContext.setClassNameAnchorForCustomRootNodeInCallGraph(env.DeclaringType);
            btContext.setMethodNameAnchorForCustomRootNodeInCallGraph(env.MethodName);

            // The same unique reflector both wraps the request object and is passed as the request
            // reflector, so the payload reads the request through the reflector that built it.
            var reflector = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();
            var result = onMethodBeginTransactionAndEum(
                AspDotNetCorePayloadFactory.ToReflectorRequestObject(reflector, HttpRequest),
                AspDotNetCorePayloadFactory.GetResponseObject(HttpResponse),
                reflector,
                AspDotNetCorePayloadFactory.ResponseReflector,
                true,
                env);
            // When bit 2 of the returned state is not set no transaction began here, so the
            // anchors are cleared and do not carry over to another transaction.
            if (!InterceptorStateUtils.isBitSetInState(result, 2))
            {
                btContext.setRequiresCustomRootNodeInCallGraph(false);
                btContext.setClassNameAnchorForCustomRootNodeInCallGraph(null);
                btContext.setMethodNameAnchorForCustomRootNodeInCallGraph(null);
            }
            return result;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (state == null)
            {
                return;
            }

            // Only when the subclass tracks asynchronous transactions and the method returned a
            // task is the end deferred; TaskEndInterceptorHelper receives this interceptor and the
            // state so the transaction ends with the task.
            if (ShouldTrackTransactionStartedAsynchronously && env.Returnvalue is IAsyncResult)
            {
                TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
                return;
            }

            // The task argument is passed along, though EndTransaction does not use it.
            EndTransaction(state, env, env.Returnvalue as IAsyncResult);
        }

        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // Ends both the transaction and EUM for the state that MethodBegin returned.
            onMethodEndTransactionAndEum(state, env);
        }

        public override void Cleanup()
        {
            // A pooled instance must not keep the previous request, since every override here
            // reads these properties.
            HttpRequest = null;
            HttpResponse = null;
            base.Cleanup();
        }

        protected override void EndEum()
        {
            EUMUtils.EndEumInternal();
        }

        protected override object GetHttpRequest(ServletRequest servletRequest)
        {
            // With an ASP.NET Core request reflector the request is rewrapped for that reflector;
            // otherwise the raw request object is returned, or null when MethodBegin set none.
            var requestReflector = servletRequest.getRequestReflector() as Reflectors.IAspDotNetCoreRequestReflector;
            return requestReflector == null || HttpRequest == null
                ? HttpRequest?.Object
                : AspDotNetCorePayloadFactory.ToReflectorRequestObject(requestReflector, HttpRequest);
        }

        protected override object GetHttpResponse(ServletRequest servletRequest)
        {
            // Null when no response was kept, so the base code sees no response outside a traced
            // call.
            return HttpResponse == null ? null : AspDotNetCorePayloadFactory.GetResponseObject(HttpResponse);
        }

        protected override void AddHeader(object invokedObject, object[] paramValues, string headerName, string headerValue)
        {
            // Headers are added only while a response is kept; without one the call is ignored.
            if (HttpResponse == null)
            {
                return;
            }

            AspDotNetCorePayloadFactory.ResponseReflector.addHeader(AspDotNetCorePayloadFactory.GetResponseObject(HttpResponse), headerName, headerValue);
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // The BT context's cached payload instance is reused and re-initialized for each
            // request; the MVC name is asked for only when MVC naming applies.
            var payload = (AspDotNetCoreRequestPayload)btContext.getCachedPayloadInstance(typeof(AspDotNetCoreRequestPayload));
            // ConstructMvcName is passed as a delegate, not called here, so the payload decides
            // whether MVC naming needs it.
            return payload.init(HttpRequest, invokedObject, className, ConstructMvcName);
        }

        protected internal override void afterInitPayLoad(IMatchPointPayload matchPointPayload, IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndpoint)
        {
            var payload = (AspDotNetCoreRequestPayload)matchPointPayload;
            // The response is wrapped again here because the request context stores the response
            // object, not its reflector.
            var response = AspDotNetCorePayloadFactory.GetResponseObject(HttpResponse);
            bool isNewlyCreated = false;

            var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            ICurrentRequestContext currentRequestContext = transactionMonitor.getCurrentRequestContext();
            // Three cases: with no request context one is set up here, an existing context without
            // a servlet request is filled in, and a context that already has one is left
            // unchanged.
            if (currentRequestContext == null)
            {
                currentRequestContext = transactionMonitor.setupServletRequestContext(payload.getRequest(), response,
                    TransactionEntryPointTypeStringHelper.getString(TransactionEntryPointType.ASP_DOTNET),
                    BusinessTransactionType.ASP_DOTNET);
                // If setup returns no context, isNewlyCreated stays false and nothing is recorded.
                if (currentRequestContext != null)
                {
                    currentRequestContext.setServletRequest(payload);
                    isNewlyCreated = true;
                    currentRequestContext.setCreatedByServiceEndpoint(isServiceEndpoint);
                }
            }
            else if (currentRequestContext.getServletRequest() == null)
            {
                // The existing context takes this payload and its request and response, and counts
                // as newly filled for the removal check below.
                currentRequestContext.setServletRequest(payload);
                currentRequestContext.setHttpServletRequest(payload.getRequest());
                currentRequestContext.setHttpServletResponse(response);
                isNewlyCreated = true;
            }
            // The flag tells the base whether this interceptor attached the servlet request, so it
            // can decide whether to remove it when the enclosing transaction ends.
            checkIfServletRequestAndCRCShouldBeRemovedOnEnclosingTransactionEnd(isNewlyCreated, payload, btContext.getCurrentRequestContext());
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payloadObj)
        {
            var payload = (AspDotNetCoreRequestPayload)payloadObj;
            var snapshot = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction().getSnapshot();
            // No snapshot is being taken for this transaction, so no properties are added.
            if (snapshot == null)
            {
                return;
            }

            // The request payload is logged only while the log-request-payload toggle is on, and
            // before the other properties are added.
            if (TransactionMonitoringService.getTransactionMonitor().getTogglePropertyHandler().isPropertyEnabled("log-request-payload"))
            {
                ServletPayloadLogger.logRequestPayload(payload, snapshot);
            }

            AddPropertiesToSnapshot(snapshot, payload);
        }

        private static void AddPropertiesToSnapshot(Snapshot snapshot, AspDotNetCoreRequestPayload payload)
        {
            // A failure here is only logged so the request is not affected; properties added
            // before the failure stay on the snapshot.
            try
            {
                var dataScrubber = Kernel.getDataScrubber();
                // The raw URL, path and query string go through the kernel's data scrubber before
                // they are stored.
                snapshot.addToProperty("Raw Url", dataScrubber.scrubURL(payload.GetRawUrl()));
                snapshot.addToProperty("Path", dataScrubber.scrubURI(payload.getUrl(), payload.GetPath()));

                var queryString = payload.getQueryString();
                // An empty or null query string adds no property; the referrer below follows the
                // same rule.
                if (!string.IsNullOrEmpty(queryString))
                {
                    snapshot.addToProperty("Query String", dataScrubber.scrubQueryParamsWithoutUrl(payload.getUrl(), queryString));
                }
                // Content length is always added, as text, even when it is zero.
                snapshot.addToProperty("Content Length", payload.getContentLength().ToString());
                snapshot.addToProperty("Content Type", payload.GetContentType());

                var urlReferrer = payload.GetUrlReferrer();
                if (!string.IsNullOrEmpty(urlReferrer))
                {
                    snapshot.addToProperty("Url Referrer", urlReferrer);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Failed getting ASP.NET Core snapshot property. Exception: {ex}");
            }
        }

        protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // Without a kept request no header can be read, so no correlation header is reported.
            if (HttpRequest == null)
            {
                return false;
            }

            var requestReflector = AspDotNetCorePayloadFactory.GetUniqueRequestReflectorForRequest();
            // The header counts as found when its value is not null, so a header present with an
            // empty value also counts.
            return requestReflector.getHeader(AspDotNetCorePayloadFactory.ToReflectorRequestObject(requestReflector, HttpRequest), "ralbevelheader") != null;
        }
    }
}
