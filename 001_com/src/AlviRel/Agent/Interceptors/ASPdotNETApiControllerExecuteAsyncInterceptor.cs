/*
 * Starts an ASP.NET business transaction at a Web API controller's asynchronous execute call, and
 * ends it only after the returned task finishes. MethodBegin does nothing if a transaction is
 * already current. Otherwise it pulls the raw request and response out of the
 * HttpControllerContext argument through the OWIN environment and caches them on the instance. It
 * then marks the call graph for a custom root node anchored on the intercepted method before
 * handing off to the base MethodBegin. The request and response getter overrides give the base
 * class these cached objects. MethodEnd only registers the state for task-end handling, and
 * EndTransaction runs the base end logic when that handling calls back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Agent.translated_release.customimpls.customfiles;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal class ASPdotNETApiControllerExecuteAsyncInterceptor : AASPdotNetInterceptor, IInterceptor, ITaskEndInterceptor
    {
        public const string Name = "ASP.NET ApiController ExecuteAsync";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNETApiControllerExecuteAsyncInterceptor");

        /// <summary>
        /// Shared by every instance and returned as the custom root node definition, labelled as an
        /// asynchronous WebApi entry.
        /// </summary>
        private static readonly RootNode RootNode = new RootNode("Asynchronous", "WebApi entry", RootNodeType.CUSTOM);

#pragma warning disable 649
        // http://stackoverflow.com/questions/19518273/when-using-async-controllers-in-asp-net-mvc-5-apicontroller-how-do-i-get-a-ref
        private bool _startedTransaction = false;
        /// <summary>
        /// Captured in MethodBegin; the base class reads these back through GetHttpRequest,
        /// GetHttpResponse, GetRequestFromHttpContext and GetResponseFromHttpContext instead of
        /// resolving them itself.
        /// </summary>
        private object _cachedHttpRequest;
        private object _cachedHttpResponse;

        /// <summary>
        /// Built on first use by InitOnceGetterDelegate from the object at hand and kept in static
        /// fields, so every instance shares the same getters afterwards.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<string, object>, object> _getPropProperties;
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<string, object>, object> _getPropEnvironment;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropHttpListenerRequest;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropHttpListenerResponse;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getMemberHttpContext; // '_context' member on 'HttpContextBase' instance
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropHttpRequest;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getPropHttpResponse;
        /// <summary>
        /// Member names handed as a chain, Request then Properties, to reach the request's property
        /// dictionary from the controller context.
        /// </summary>
        private static readonly string[] HttpControllerContextPropertiesArr = { "Request", "Properties" };
        /// <summary>
        /// Two null slots returned whenever no request or response can be found, so callers can
        /// always read index 0 and index 1.
        /// </summary>
        private static readonly object[] NullRequestAndResponseArr = new object[2];
#pragma warning restore 649

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode;
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET ApiController ExecuteAsync Interceptor";
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        protected override object GetHttpRequest(ServletRequest servletRequest)
        {
            return _cachedHttpRequest;
        }

        protected override object GetHttpResponse(ServletRequest servletRequest)
        {
            return _cachedHttpResponse;
        }

        protected override string GetClassMappingPrefix()
        {
            return String.Empty;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // A transaction that is already current is left alone; returning null means MethodEnd
            // sees a null state and does nothing.
            ICurrentTransactionContext currentTransactionContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();

            if (currentTransactionContext != null)
            {
                Log.Debug($"A transaction has already begun, ctc: {currentTransactionContext}");
                return null;
            }

            object invokedObject = env.ParameterValues[0];

            if (invokedObject == null)
            {
                Log.Debug("HttpControllerContext is null");
                return null;
            }

            // Either slot may be null when no host context is found; the cached fields are
            // overwritten anyway, so objects from an earlier call do not carry over.
            var retriever = GetRequestAndResponseFromHttpControllerContext(invokedObject);
            _cachedHttpRequest = retriever[0];
            _cachedHttpResponse = retriever[1];

            // These flags are set before the base MethodBegin runs, so the transaction it starts
            // gets a custom root anchored on this declaring type and method.
            var btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            btContext.setRequiresCustomRootNodeInCallGraph(true);
            btContext.setClassNameAnchorForCustomRootNodeInCallGraph(env.DeclaringType);
            btContext.setMethodNameAnchorForCustomRootNodeInCallGraph(env.MethodName);

            // Set before the base call; MethodEnd checks it together with the returned state to
            // decide whether to defer the end.
            _startedTransaction = true;

            object retState = MethodBegin(invokedObject, env);

            // When bit 2 of the returned state is clear, the custom root settings are reverted so
            // they do not linger on the context for later work.
            if (!InterceptorStateUtils.isBitSetInState(retState, 2))
            {
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setRequiresCustomRootNodeInCallGraph(false);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setClassNameAnchorForCustomRootNodeInCallGraph(null);
                TransactionMonitoringService.getTransactionMonitor().getBTContext().setMethodNameAnchorForCustomRootNodeInCallGraph(null);
            }

            return retState;
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // There is nothing to end if this instance never began a transaction or the base
            // returned no state.
            if (!_startedTransaction || state == null)
            {
                return;
            }

            // The end is deferred: the helper later calls EndTransaction with the task, so the
            // transaction is closed after the asynchronous work and not when ExecuteAsync returns
            // its task.
            TaskEndInterceptorHelper.RegisterForTaskEndHandling(this, state, env);
        }

        public override void Cleanup()
        {
            // Clears the flag so a reused instance starts from a clean state before the base
            // cleanup runs.
            _startedTransaction = false;
            base.Cleanup();
        }

        protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // Requests from a self-hosted HttpListener get their own payload type, built from the
            // cached request with the node's URL naming settings. Any other request goes to the
            // base overload with true as its extra argument.
            if (_cachedHttpRequest?.GetType().FullName == "System.Net.HttpListenerRequest")
            {
                var payload = (HttpListenerRequestPayload) btContext.getCachedPayloadInstance(typeof(HttpListenerRequestPayload));
                payload.init(_cachedHttpRequest, invokedObject, className, paramValues, ASPdotNETNodeProperties.UseServerUrl, ASPdotNETNodeProperties.UseControllerActionUrl, ASPdotNETNodeProperties.UseControllerAreaUrl, true);
                return payload;
            }
            return initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId, true);
        }

        private static object[] GetRequestAndResponseFromHttpControllerContext(object httpControllerContext)
        {
            try
            {
                // The Properties dictionary is read first; without an MS_OwinContext entry the
                // request carries no OWIN context and both slots stay null.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropProperties, httpControllerContext, HttpControllerContextPropertiesArr);

                IDictionary<string, object> properties = _getPropProperties.Call(httpControllerContext);
                if (properties == null || !properties.TryGetValue("MS_OwinContext", out var owinContext))
                {
                    return NullRequestAndResponseArr;
                }

                DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropEnvironment, owinContext, "Environment");

                IDictionary<string, object> environment = _getPropEnvironment.Call(owinContext);
                if (environment == null)
                {
                    return NullRequestAndResponseArr;
                }

                // For an HttpListener host, Request and Response are read straight from the
                // listener context.
                if (environment.TryGetValue("System.Net.HttpListenerContext", out var listenerContext))
                {
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropHttpListenerRequest, listenerContext, "Request");
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropHttpListenerResponse, listenerContext, "Response");

                    return new[] { _getPropHttpListenerRequest.Call(listenerContext), _getPropHttpListenerResponse.Call(listenerContext) };
                }

                // For a System.Web host, the private _context field of the HttpContextBase gives
                // the underlying context, and its Request and Response are returned.
                if (environment.TryGetValue("System.Web.HttpContextBase", out var httpContextBase))
                {
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getMemberHttpContext, httpContextBase, "_context");

                    object httpContext = _getMemberHttpContext.Call(httpContextBase);
                    if (httpContext == null)
                    {
                        return NullRequestAndResponseArr;
                    }

                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropHttpRequest, httpContext, "Request");
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropHttpResponse, httpContext, "Response");

                    return new[] { _getPropHttpRequest.Call(httpContext), _getPropHttpResponse.Call(httpContext) };
                }
            }
            catch (Exception e)
            {
                // Any reflection failure is logged and then treated like a missing context, so it
                // never propagates into the controller call.
                Log.Warn(e, "Problem getting HttpRequest object from controllerContext.Request");
            }
            return NullRequestAndResponseArr;
        }

        protected override object GetRequestFromHttpContext(object httpControllerContext)
        {
            return _cachedHttpRequest;
        }

        protected override object GetResponseFromHttpContext(object httpControllerContext)
        {
            return _cachedHttpResponse;
        }

        protected override IHttpRequestReflector GetRequestReflector(object request)
        {
            // HttpListener objects need reflectors of their own; everything else uses the general
            // request and response reflectors.
            if (request is HttpListenerRequest)
            {
                // http://msdn.microsoft.com/en-us/library/vstudio/system.net.httplistenerrequest_methods.aspx
                return HttpListenerRequestReflector.getInstance();
            }

            return RequestReflector.getInstance();
        }

        protected override IHttpResponseReflector GetResponseReflector(object response)
        {
            if (response is HttpListenerResponse)
            {
                // http://msdn.microsoft.com/en-us/library/system.net.httplistenerresponse_methods.aspx
                return HttpListenerResponseReflector.getInstance();
            }

            return ResponseReflector.getInstance();
        }

        // ITaskEndInterceptor
        public void EndTransaction(object state, MethodExecutionEnv env, IAsyncResult task)
        {
            // Runs after the task ends and calls the base end logic directly, bypassing this
            // class's MethodEnd override, which would only register the end again.
            base.MethodEnd(state, env);
        }
    }
}
