/*
 * Adapts one IHttpServletRequest to IHttpRequestReflector by forwarding each call to the request
 * given at construction. The request argument that each reflector method takes is ignored, so one
 * accessor serves only the request it wraps. A caller passing another request still gets the
 * wrapped request's values. The class-name methods are the exception: they work on the runtime
 * type of the invoked object passed in. Only setAttribute uses the logger.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
    /// <summary>
    /// The request reflector of one IHttpServletRequest: every read goes to the wrapped request,
    /// whatever request object the caller passes.
    /// </summary>
    public class ServletRequestIntfAccessor : IHttpRequestReflector
    {
        /// <summary>
        /// Fixed for the accessor's lifetime and not checked by the constructor, so a null request
        /// fails with a NullReferenceException on the first forwarded call rather than at
        /// construction.
        /// </summary>
        private readonly IHttpServletRequest _request;
        /// <summary>
        /// Used only by setAttribute and likewise unchecked here, so a null logger fails only when
        /// an attribute is set.
        /// </summary>
        private readonly ILogger _logger;

        public ServletRequestIntfAccessor(IHttpServletRequest request, ILogger logger)
        {
            _request = request;
            _logger = logger;
        }

        /// <summary>
        /// Namespace-qualified runtime type name, for example "System.String" for a string; the
        /// null-conditional gives null for a null object instead of throwing.
        /// </summary>
        public string getClassName(object invokedObject)
        {
            return invokedObject?.GetType().FullName;
        }

        /// <summary>
        /// Type name without its namespace, for example "String"; null for a null object.
        /// </summary>
        public string getSimpleClassName(object invokedObject)
        {
            return invokedObject?.GetType().Name;
        }

        /// <summary>
        /// The servlet is the invoked object; its simple class name stands for the servlet name.
        /// </summary>
        public string getServletName(object invokedObject)
        {
            // A null invoked object yields a null servlet name.
            return getSimpleClassName(invokedObject);
        }

        /// <summary>
        /// The request parameter here and in the methods below is never read; the answer always
        /// comes from _request.
        /// </summary>
        public string getHost(object request)
        {
            return _request.getHost();
        }

        public int getPort(object request)
        {
            return _request.getPort();
        }

        public int getContentLength(object request)
        {
            return _request.getContentLength();
        }

        public string getURI(object request)
        {
            return _request.getURI();
        }

        public string getURL(object request)
        {
            return _request.getURL();
        }

        public string getScheme(object request)
        {
            return _request.getScheme();
        }

        public string getSessionID(object request)
        {
            return _request.getSessionID();
        }

        public string getUserPrincipal(object request)
        {
            return _request.getUserPrincipal();
        }

        public string getHTTPMethod(object request)
        {
            return _request.getHTTPMethod();
        }

        public string getRemoteUser(object request)
        {
            return _request.getRemoteUser();
        }

        public string getLocalAddr(object request)
        {
            return _request.getLocalAddr();
        }

        public int getLocalPort(object request)
        {
            return _request.getLocalPort();
        }

        public string getRemoteAddr(object request)
        {
            return _request.getRemoteAddr();
        }

        public int getRemotePort(object request)
        {
            return _request.getRemotePort();
        }

        public string getPathInfo(object request)
        {
            return _request.getPathInfo();
        }

        public string getContextPath(object request)
        {
            return _request.getContextPath();
        }

        public string getQueryString(object request)
        {
            return _request.getQueryString();
        }

        public string getServletPath(object request)
        {
            return _request.getServletPath();
        }

        public ADHashSet<string> getParamNames(object request)
        {
            return _request.getParamNames();
        }

        public ADMap<string, string[]> getParamMap(object request)
        {
            return _request.getParamMap();
        }

        public IList<RequestCookie> getCookies(object request)
        {
            return _request.getCookies();
        }

        public IList<string> getHeaderNames(object request)
        {
            return _request.getHeaderNames();
        }

        public IEnumerator<string> getAllSessionKeysAsEnum(object request)
        {
            return _request.getAllSessionKeysAsEnum();
        }

        public ADMap<string, string> getPostBackData(object request)
        {
            return _request.getPostBackData();
        }

        /// <summary>
        /// The name is passed through unchanged; what a missing parameter yields is decided by the
        /// wrapped request.
        /// </summary>
        public string[] getParameterValues(object request, string name)
        {
            return _request.getParameterValues(name);
        }

        public string getSessionObject(object request, string sessionKey)
        {
            return _request.getSessionObject(sessionKey);
        }

        public string getSessionObjectIfString(object request, string sessionKey)
        {
            return _request.getSessionObjectIfString(sessionKey);
        }

        public string getAttribute(object request, string attributeKey)
        {
            return _request.getAttribute(attributeKey);
        }

        public string getHeader(object request, string headerName)
        {
            return _request.getHeader(headerName);
        }

        public void setAttribute(object requestObject, string name, object value)
        {
            // The guard keeps the interpolated message from being built when trace logging is off;
            // only the attribute name is logged, never the value.
            if (_logger.IsTraceEnabled)
            {
                _logger.Trace($"Setting request attribute {name}");
            }
            _request.setAttribute(name, value);
        }
    }
}
