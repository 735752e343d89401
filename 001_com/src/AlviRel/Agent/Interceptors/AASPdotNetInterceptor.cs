/*
 * Captures the ASP.NET HttpContext when an instrumented handler method begins, keeps its request
 * and response in instance fields, and passes them to the base web-request logic that starts the
 * business transaction. MethodBegin skips null contexts and remoting handlers. The callbacks the
 * base class makes later (initPayLoad, afterInitPayLoad, addDisplayNameForSnapshot,
 * isCorrelationHeaderFound, AddHeader and the request and response getters) all read those stored
 * fields, so they depend on MethodBegin having run first, and Cleanup clears them. MethodEnd may
 * wrap the response of a successful HTML request in an end-user-monitoring script injection filter
 * before it ends the transaction. Subclasses can change how the request, response and reflectors
 * are obtained, and the prefix used for snapshot class mappings.
 */
namespace AlviRel.Agent.Interceptors;

using System;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using AlviRel.Common.Utilities;
using TypeUtils = AlviRel.Common.Utilities.TypeUtils;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using Conf;
using AlviRel.EUM;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using AlviRel.Agent.Interceptors.AspDotNetCore;

/// <summary>
/// The instance fields make each instance carry per-request state from MethodBegin until Cleanup;
/// concrete subclasses supply the remaining interceptor members.
/// </summary>
abstract class AASPdotNetInterceptor : AWebRequestInterceptor, ICachedInterceptor
{
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AASPdotNetInterceptor");
    /// <summary>
    /// Static, so the warning in AddPropertiesToSnapshot is logged after the first failure only,
    /// across all instances and requests.
    /// </summary>
    private static bool _getSnapshotPropertyFailed = false;
    private object _httpRequest;
    private object _httpResponse;
    private const string ContentTypeHtml = "text/html";
    private const string ContentTypeXHtml = "application/xhtml+xml";
    /// <summary>
    /// Cached result of the HttpRemotingHandler type lookup; _typeChecked records that the eager
    /// lookup has run, so a null result is not looked up again in that mode.
    /// </summary>
    private static Type _cachedHttpRemotingHandlerType = null;
    private static bool _typeChecked = false;
    private const string classMappingPrefix = "Http Handler";

    /// <summary>
    /// Sets RemotingLateLoad to false when the class is first used, which selects the eager lookup
    /// branch in checkIfRemotingDownstream unless the flag is changed afterwards.
    /// </summary>
    static AASPdotNetInterceptor()
    {
        ASPdotNETNodeProperties.RemotingLateLoad = false;
    }

    public override void Cleanup()
    {
        _httpRequest = null;
        _httpResponse = null;
        base.Cleanup();
    }

    /// <summary>
    /// Builds an assembly-qualified name from the running CLR's major and minor version; on CLR
    /// 4.0, for example, the version part becomes 4.0.0.0. Type.GetType returns null when the type
    /// cannot be loaded, and callers treat null as no remoting handler.
    /// </summary>
    private static Type getHttpRemotingHandlerTypeFromCLRVersion()
    {
        return Type.GetType(String.Format("System.Runtime.Remoting.Channels.Http.HttpRemotingHandler,System.Runtime.Remoting, Version={0}.{1}.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", SystemInformation.ClrVersionMajor, SystemInformation.ClrVersionMinor));
    }
    
    /// <summary>
    /// Returns true when the intercepted object is the .NET remoting HTTP handler, and MethodBegin
    /// then leaves the request untraced.
    /// </summary>
    private bool checkIfRemotingDownstream(MethodExecutionEnv env)
    {
        // Eager mode resolves the type once, on the first call, and then compares it with the
        // runtime type of the intercepted object.
        if (!ASPdotNETNodeProperties.RemotingLateLoad)
        {
            if (!_typeChecked)
            {
                _cachedHttpRemotingHandlerType = getHttpRemotingHandlerTypeFromCLRVersion();
                _typeChecked = true;
            }
    
            if (_cachedHttpRemotingHandlerType != null && env.This.GetType() == _cachedHttpRemotingHandlerType)
            {
                return true;
            }
        }
        else
        {
            // Late-load mode compares against a cached type if there is one. Otherwise it matches
            // the declaring type name and tries to resolve the type for later calls, still
            // returning true even if that lookup yields null.
            if (_cachedHttpRemotingHandlerType != null && env.This.GetType() == _cachedHttpRemotingHandlerType)
            {
                return true;
            }
            else if (_cachedHttpRemotingHandlerType == null && !String.IsNullOrEmpty(env.DeclaringType) && env.DeclaringType.Equals("System.Runtime.Remoting.Channels.Http.HttpRemotingHandler"))
            {
                if (_cachedHttpRemotingHandlerType == null)
                {
                    _cachedHttpRemotingHandlerType = getHttpRemotingHandlerTypeFromCLRVersion();
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both getters ignore their argument and return what MethodBegin stored, which is null before
    /// MethodBegin and after Cleanup.
    /// </summary>
    protected override object GetHttpRequest(ServletRequest servletRequest)
    {
        return _httpRequest;
    }

    protected override object GetHttpResponse(ServletRequest servletRequest)
    {
        return _httpResponse;
    }
    
    /// <summary>
    /// The defaults cast to System.Web HttpContext, so a context of any other type throws
    /// InvalidCastException; a subclass that handles another context type overrides these members.
    /// </summary>
    protected virtual object GetRequestFromHttpContext(object httpContext) => (httpContext == null) ? null : ((HttpContext) httpContext).Request;    
    protected virtual object GetResponseFromHttpContext(object httpContext) => (httpContext == null) ? null : ((HttpContext) httpContext).Response;    
    protected virtual IHttpRequestReflector GetRequestReflector(object request) => RequestReflector.getInstance();
    protected virtual IHttpResponseReflector GetResponseReflector(object response) => ResponseReflector.getInstance();

    /// <summary>
    /// Returns null, and starts no transaction, when the context is null, the handler is a remoting
    /// handler, or the request or response is missing. Otherwise it returns the base class's state
    /// object, which is later passed to MethodEnd.
    /// </summary>
    public object MethodBegin(object httpContext, MethodExecutionEnv env)
    {
        if (httpContext == null)
        {
            Log.Debug($"HttpContext is null.");
            return null;
        }

        if (checkIfRemotingDownstream(env))
        {
            return null;
        }
        // The fields must be set before the base call, because callbacks made inside it, such as
        // initPayLoad and afterInitPayLoad, read them.
        _httpRequest = GetRequestFromHttpContext(httpContext);
        _httpResponse = GetResponseFromHttpContext(httpContext);

        if (_httpRequest == null || _httpResponse == null)
        {
            return null;
        }

        return onMethodBeginTransactionAndEum(_httpRequest, _httpResponse, GetRequestReflector(_httpRequest), GetResponseReflector(_httpResponse), true, env);
    }

    public virtual void MethodEnd(object state, MethodExecutionEnv env)
    {
        // Reads HttpContext.Current rather than the stored fields, and goes on to
        // onMethodEndTransactionAndEum once the injection checks are done.
        var httpCtx = HttpContext.Current;
        if (AgentEUMConfiguration.getInstance().isEnabled())
        {
            if (httpCtx != null)
            {
                HttpRequest request = httpCtx.Request;
                Log.Trace($"Automatic EUM injection is enabled for request URL {request.Url}");
                
                HttpResponse response = httpCtx.Response;
                IEndUserMonitoringDelegate eumDelegate = DotNetAgent.Kernel.getLifeCycleManager().getEndUserMonitoringDelegate();
                Log.Trace($"Current http response for request URL {request.Url} : Content Type={response.ContentType}, Status Code={response.StatusCode}");
                // Compares the whole ContentType string case-insensitively against the two HTML
                // types, and only a 200 status goes on to injection.
                if (String.Compare(response.ContentType, ContentTypeHtml, StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(response.ContentType, ContentTypeXHtml, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (response.StatusCode == 200)
                    {
                        if (eumDelegate.doInjectHeader())
                        {
                            Int64 currentTransactionId = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction().getTransaction().getId();
                            string eumHeader = eumDelegate.getHeader();
                            if (String.IsNullOrEmpty(eumHeader))
                            {
                                Log.Trace(
                                    $"Automatic EUM injection skipped for the request URL {request.Url}, BT [{currentTransactionId}] : EUM header from EUMDelegate is empty");
                            }
                            else 
                            {
                                // Wraps the existing filter so the output passes through
                                // InjectionFilter. The type check stops a response that already
                                // has an InjectionFilter from being wrapped a second time, and a
                                // null Filter is left as it is.
                                if (response.Filter != null && response.Filter.GetType() != typeof(InjectionFilter))
                                {
                                    response.Filter = new InjectionFilter(response.Filter, response.ContentEncoding, eumHeader, request.Url.ToString());
                                    Log.Trace($"Automatic EUM injection filter has been applied for the request URL {request.Url}, BT [{currentTransactionId}]");
                                }
                                else
                                {
                                    Log.Trace($"Automatic EUM injection skipped for the request URL {request.Url}, BT [{currentTransactionId}] : {(response.Filter == null ? "Filter object is null" : "InjectionFilter exists")}");
                                }
                            }
                            // The transaction id is stored in the context items whenever the
                            // delegate asks for injection, even when the header was empty or no
                            // filter was added.
                            httpCtx.Items["ScriptTid"] = currentTransactionId;
                        }
                        else
                        {
                            Log.Trace($"Automatic EUM injection skipped for the request URL {request.Url} : BT may not exist or has been disabled for automatic injection");
                        }
                    }
                }
            }
            else
            {
                Log.Trace($"Automatic EUM injection skipped : Current request has no http context");
            }
        }

        onMethodEndTransactionAndEum(state, env);
    }

    /// <summary>
    /// Subclasses may return null or an empty string, which stops addDisplayNameForSnapshot from
    /// registering a class mapping.
    /// </summary>
    protected virtual string GetClassMappingPrefix() => classMappingPrefix;

    protected internal override void addDisplayNameForSnapshot(IBTContext btContext, string className, IMatchPointPayload payloadObj) {

        // A mapping is registered once per class name; for class Foo the display name is "Http
        // Handler - Foo".
        if (!String.IsNullOrEmpty(GetClassMappingPrefix()) && !TransactionMonitoringService.getTransactionMonitor().getSnapshotService().hasMappingForClassName(className))
        {
            TransactionMonitoringService.getTransactionMonitor().getSnapshotService().addClassMapping(className, CallType.ASPDOTNET, GetClassMappingPrefix() + " - " + className);
        }
        // The payload must be a ServletRequest, or this cast throws InvalidCastException.
        ServletRequest servletPayload = (ServletRequest) payloadObj;
        Snapshot snapshot = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction().getSnapshot();
        if (snapshot != null)
        {
            // Request payload logging depends on the log-request-payload toggle, but the ASP.NET
            // properties are added to any existing snapshot regardless of it.
            if (TransactionMonitoringService.getTransactionMonitor().getTogglePropertyHandler().isPropertyEnabled("log-request-payload"))
            {
                ServletPayloadLogger.logRequestPayload(servletPayload, snapshot);
            }
            AddPropertiesToSnapshot(snapshot, servletPayload);
        }
    }
    
    /// <summary>
    /// Reads request details through the payload's reflector, using the request stored by
    /// MethodBegin, and passes the path, URL, query string and referrer values through the agent's
    /// data scrubber before recording them.
    /// </summary>
    private void AddPropertiesToSnapshot(Snapshot snapshot, ServletRequest payload)
    {
        RequestReflector rr = payload.getRequestReflector() as RequestReflector;
        try
        {
            var request = TypeUtils.Marker.Mark<IHttpRequest>(_httpRequest);
            var scrubber = DotNetAgent.Kernel.getDataScrubber();
            snapshot.addToProperty("Physical Application Path", rr.GetPhysicalApplicationPath(request));
            snapshot.addToProperty("Physical Path", scrubber.scrubURL(rr.GetPhysicalPath(request)));
            string rawUrl = rr.GetRawUrl(request);
            // A raw URL that starts with "/" is relative, so it is scrubbed as a URI against the
            // payload URL; any other raw URL is scrubbed as a full URL.
            snapshot.addToProperty("Raw Url", rawUrl.StartsWith("/") ? scrubber.scrubURI(payload.getUrl(), rawUrl) : scrubber.scrubURL(rawUrl));
            snapshot.addToProperty("Virtual Path", scrubber.scrubURI(payload.getUrl(), rr.GetFilePath(request)));
            snapshot.addToProperty("Is Authenticated", rr.GetIsAuthenticated(request).ToString());
            snapshot.addToProperty("Is Local", rr.GetIsLocal(request).ToString());
            snapshot.addToProperty("Is Secure Connection", rr.GetIsSecureConnection(request).ToString());
            snapshot.addToProperty("Path", scrubber.scrubURI(payload.getUrl(), rr.GetPath(request)));
            NameValueCollection queryParams = rr.GetQueryString(request);
            // The query string is recorded only when it has at least one parameter.
            if (queryParams != null && queryParams.Count > 0)
            {
                snapshot.addToProperty("Query String", scrubber.scrubQueryParamsWithoutUrl(payload.getUrl(), queryParams.ToString()));
            }
                
            snapshot.addToProperty("Total Bytes", rr.GetStreamLength(request).ToString());
            snapshot.addToProperty("Content Length", rr.GetContentLength(request).ToString());
            snapshot.addToProperty("Content Type", rr.GetContentType(request));
            string urlReferrer = rr.GetUrlReferrer(request);
            if (!String.IsNullOrEmpty(urlReferrer))
            {
                snapshot.addToProperty("Url Referrer", scrubber.scrubURL(urlReferrer));
            }

            snapshot.addToProperty("User Host Address", rr.GetUserHostAddress(request));
            string[] langs = rr.GetUserLanguages(request);
            if (langs != null && langs.Length > 0)
            {
                // Each language is followed by ", ", so ["en-US", "fr"] is recorded as "en-US, fr,
                // ".
                StringBuilder languagesBuilder = new StringBuilder();
                foreach (string lang in langs)
                {
                    languagesBuilder.Append(lang).Append(", ");
                }
                snapshot.addToProperty("User Languages", languagesBuilder.ToString());
            }
        }
        catch (Exception e)
        {
            // An exception stops the remaining properties from being added, but properties already
            // added stay on the snapshot.
            if (!_getSnapshotPropertyFailed)
            {
                Log.Warn("Failed getting ASP.NET snapshot property. Exception: " + e);
                _getSnapshotPropertyFailed = true;
            }
        }
    }

    /// <summary>
    /// The base-class entry passes false for useControllerContextRouteData; subclasses can call the
    /// seven-argument overload to pass true.
    /// </summary>
    protected internal override IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
    {
        return initPayLoad(btContext, invokedObject, className, methodName, paramValues, transformationId, false);
    }

    protected IMatchPointPayload initPayLoad(IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId, bool useControllerContextRouteData)
    {
        string path = string.Empty;

        // initialize the payload with the HttpRequest. This will find the operation name using the
        // appropriate HttpRequest getter etc.
        ASPDOTNETRequest payload = (ASPDOTNETRequest)btContext.getCachedPayloadInstance(typeof(ASPDOTNETRequest));
        // The payload instance comes from the BT context's cache, so init overwrites its earlier
        // contents with this request, an empty path and the node-wide URL naming flags.
        payload.init(_httpRequest, invokedObject, path, paramValues, ASPdotNETNodeProperties.UseServerUrl, ASPdotNETNodeProperties.UseControllerActionUrl, ASPdotNETNodeProperties.UseControllerAreaUrl, useControllerContextRouteData);
        return payload;
    }

    /// <summary>
    /// Attaches the payload and the stored request and response to the current request context. It
    /// creates a servlet request context when there is none, or fills one that has no servlet
    /// request yet; a context that already holds a servlet request is left unchanged.
    /// </summary>
    protected internal override void afterInitPayLoad(IMatchPointPayload matchPointPayload, IBTContext btContext, object invokedObject, string className, string methodName, object[] paramValues, bool isServiceEndpoint)
    {
        ServletRequest servletPayload = (ServletRequest)matchPointPayload;
        bool setServletRequest = false;
        var currentRequestContext = TransactionMonitoringService.getTransactionMonitor().getCurrentRequestContext();
        if (currentRequestContext == null)
        {
            currentRequestContext = TransactionMonitoringService.getTransactionMonitor().setupServletRequestContext(_httpRequest, _httpResponse, TransactionEntryPointTypeStringHelper.getString(TransactionEntryPointType.ASP_DOTNET), BusinessTransactionType.ASP_DOTNET);
            if (currentRequestContext != null)
            {
                currentRequestContext.setServletRequest(servletPayload);
                setServletRequest = true;
                currentRequestContext.setCreatedByServiceEndpoint(isServiceEndpoint);
            }
        }
        else if (currentRequestContext.getServletRequest() == null)
        {
            currentRequestContext.setServletRequest(servletPayload);
            currentRequestContext.setHttpServletRequest(_httpRequest);
            currentRequestContext.setHttpServletResponse(_httpResponse);
            setServletRequest = true;
        }

        // setServletRequest is true only when this call attached the payload, and it is passed to
        // the helper with the BT context's request context.
        checkIfServletRequestAndCRCShouldBeRemovedOnEnclosingTransactionEnd(setServletRequest, servletPayload, btContext.getCurrentRequestContext());
    }

    protected internal override bool isCorrelationHeaderFound(object invokedObject, string className, string methodName, object[] paramValues)
    {
        // Correlation is detected by the presence of the header on the stored request, read
        // through the request reflector.
        return GetRequestReflector(_httpRequest).getHeader(_httpRequest, "ralbevelheader") != null;
    }

    protected override void AddHeader(object invokedObject, object[] paramValues, string headerName, string headerValue)
    {
        // Writes the header on the stored response; invokedObject and paramValues are not
        // consulted.
        GetResponseReflector(_httpResponse).addHeader(_httpResponse, headerName, headerValue);
    }
}
