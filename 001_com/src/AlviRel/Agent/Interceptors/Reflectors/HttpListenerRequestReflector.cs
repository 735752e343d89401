/*
 * Maps HttpListenerRequest objects onto the agent's generic HTTP request-reflector contract, so
 * transaction monitoring can read host, port, path, method, headers, cookies, content length and
 * principal from requests served by HttpListener. Each accessor first casts the untyped request to
 * HttpListenerRequest. When the cast fails it logs at Trace and returns a neutral value, and when
 * the read throws it logs at Warn and falls back to null, 0, false or an empty result. Public
 * properties are read directly, while the request stream, scheme, listener context and user are
 * reached through static getter delegates that DynamicMethodUtils builds on first use and reuses
 * for later calls. Session, parameter, attribute and physical-path members return fixed null or
 * empty values, and one shared instance serves all callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Principal;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <inheritdoc />
    /// <summary>
    /// This is the class used by the instrumentation to get data from the HttpListenerRequest.  All of the function calls this class makes are
    /// usually reflective calls.  You can see this reflective activity
    /// by the following calls: <see cref="DynamicMethodUtils.InitOnceGetterDelegate{T,T1}"/>
    /// </summary>
    internal class HttpListenerRequestReflector : AHttpRequestReflector, IHttpRequestReflector, IBasicRequestReflector
    {
        #region Delegate Initialization

        /// <summary>
        /// Cached getter delegates, each built by the first call that needs it and reused for every
        /// later request; being static, they are shared by all threads using this reflector.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<Stream, HttpListenerRequest> _getMemberStream;
        private static DynamicMethodUtils.SafeGetterDelegate<string, HttpListenerRequest> _getPropRequestScheme;
        /// <summary>
        /// Typed on object rather than HttpListenerRequest because it reads from the context object
        /// that _getPropHttpListenerContext returns, not from the request itself.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<IPrincipal, object> _getPropUser;
        private static DynamicMethodUtils.SafeGetterDelegate<object, HttpListenerRequest> _getPropHttpListenerContext;

        #endregion

        private static ILogger _log = null;
        /// <summary>
        /// Every access goes through LogManager.GetLogger with _log passed by reference; _log
        /// starts null and is not assigned directly anywhere in this class.
        /// </summary>
        private static ILogger Log => LogManager.GetLogger(ref _log, "com.alvirel.tm.ws.http.HttpListenerRequestReflector");

        /// <summary>
        /// Shared empty results for the parameter accessors; the same instances are returned on
        /// every call, so anything a caller adds to one is seen by every later caller.
        /// </summary>
        private static readonly string[] EmptyParamValuesArray = new string[0];
        private static readonly ADHashSet<string> EmptyParamValuesSet = new ADHashSet<string>();
        private static readonly ADHashMap<string, string[]> EmptyParamValuesMap = new ADHashMap<string, string[]>();
        /// <summary>
        /// The class keeps no per-instance state, since all delegate caches are static, so this
        /// single instance handed out by getInstance serves every caller.
        /// </summary>
        private static readonly HttpListenerRequestReflector Instance = new HttpListenerRequestReflector();

        internal static HttpListenerRequestReflector getInstance()
        {
            return Instance;
        }

        #region AHttpRequestReflector methods
        /// <summary>
        /// Supplies the logger the base class uses for the accessors it implements on top of this
        /// reflector.
        /// </summary>
        protected override ILogger GetLogger()
        {
            return Log;
        }
        #endregion


        #region IHttpRequestReflector Methods
        /// <see cref="IHttpRequestReflector.getHost" />        
        public string getHost(object request)
        {
            // getUriObject returns null for a non-HttpListenerRequest, and reading Host on that
            // null throws; the catch turns this into a Warn and a null result. The port, URI, URL
            // and query accessors work the same way.
            try
            {
                return getUriObject(request).Host;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting Host: " + e);
            }
            return null;
        }

        /// <see cref="IHttpRequestReflector.getPort" />
        public int getPort(object request)
        {
            try
            {
                return getUriObject(request).Port;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting Port:" + e);
            }
            return 0;
        }

        /// <see cref="IHttpRequestReflector.getContentLength" />
        public int getContentLength(object request)
        {
            // The stream length is tried first, then the Content-Length value, then 0. Example: an
            // unseekable stream with Content-Length 512 gives -1 from getStreamLength, then 512
            // here; with no length header ContentLength64 is -1, so the result is 0.
            int length = getStreamLength(request);
            // Zero counts as a real length here. A non-HttpListenerRequest also makes
            // getStreamLength return 0, so that case ends at this return without reaching the
            // second lookup.
            if (length >= 0)
            {
                return length;
            }
            length = getContentLengthFromRequest(request);
            // ContentLength64 is -1 when the request declares no length, so only positive values
            // are accepted.
            if (length > 0)
            {
                return length;
            }

            return 0;
        }

        /// <summary>
        /// Returns the request stream's length when it can be measured and -1 when the stream is
        /// missing, not seekable or unreadable. A non-HttpListenerRequest gives 0, so callers tell
        /// "unknown" from "empty" by the sign.
        /// </summary>
        private int getStreamLength(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getStreamLength() called with a non HttpListenerRequest object.");
                    return 0;
                }
                // Reads the member named m_RequestStream through the cached delegate, giving the
                // length without reading any of the body.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getMemberStream, r, "m_RequestStream");
                Stream stream = _getMemberStream.Call(r);
                // Stream.Length throws NotSupportedException on non-seekable streams, so CanSeek
                // is checked first and such streams fall through to -1.
                if (stream != null && stream.CanSeek)
                {
                    return (int) stream.Length;
                }
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting m_RequestStream: " + e);
            }
            return -1;
        }

        /// <summary>
        /// Reads ContentLength64 directly with no stream fallback. It returns 0 for a non-request
        /// or on failure and passes -1 through when no length is declared.
        /// </summary>
        private int getContentLengthFromRequest(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getContentLengthFromRequest() called with a non HttpListenerRequest object.");
                    return 0;
                }
                return (int) r.ContentLength64;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting ContentLength: " + e);
            }
            return 0;
        }

        /// <see cref="IHttpRequestReflector.getURI" />
        public string getURI(object request)
        {
            try
            {
                return getUriObject(request).AbsolutePath;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting URI:" + e);
            }

            return null;
        }

        /// <see cref="IHttpRequestReflector.getURL" />
        public string getURL(object request)
        {
            try
            {
                // AbsoluteUri is the full escaped address including scheme, host, port when not
                // default, path and query.
                return getUriObject(request).AbsoluteUri;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting URL:" + e);
            }

            return null;
        }

        /// <see cref="IHttpRequestReflector.getScheme" />
        public string getScheme(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getScheme() called with a non HttpListenerRequest object.");
                    return null;
                }
                // The scheme is read from a member named RequestScheme through the cached
                // delegate, not from Url, and any failure is logged and yields null.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropRequestScheme, r, "RequestScheme");
                return _getPropRequestScheme.Call(r);
            }
            catch (Exception e)
            {
                Log.Warn(e, "Problem getting RequestScheme");
            }
            return null;
        }

        /// <summary>
        /// Shared by the host, port, URI, URL and query accessors. It has no catch of its own and
        /// returns null for a non-request, so those callers depend on their own catch blocks.
        /// </summary>
        private Uri getUriObject(object request)
        {
            var r = request as HttpListenerRequest;
            if (r == null)
            {
                Log.Trace("getUriObject() called with a non HttpListenerRequest object.");
                return null;
            }
            return r.Url;
        }

        /// <see cref="IHttpRequestReflector.getSessionID" />
        public string getSessionID(object request)
        {
            // No session identifier is read from this request type, so the result is always null.
            return null;
        }

        /// <see cref="AHttpRequestReflector.GetUserPrincipalFromRequest" />
        protected override IPrincipal GetUserPrincipalFromRequest(Marker<IHttpRequest> request)
        {
            // The principal takes two reflective steps: the request's HttpListenerContext member,
            // then the User member on that context. There is no catch here, so a failure in either
            // delegate reaches the caller.
            var httpListenerContext = getHttpListenerContext(request.Value);
            // A null context, from a non-request object or an unset member, yields a null
            // principal without touching _getPropUser.
            if (httpListenerContext != null)
            {
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropUser, httpListenerContext, "User");

                return _getPropUser.Call(httpListenerContext);
            }

            return null;
        }

        private object getHttpListenerContext(object request)
        {
            var r = request as HttpListenerRequest;
            if (r == null)
            {
                Log.Trace("getHttpListenerContext() called with a non HttpListenerRequest object.");
                return null;
            }
            // Built on the first call and shared afterwards; GetUserPrincipalFromRequest is its
            // only user.
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getPropHttpListenerContext, r, "HttpListenerContext");
            return _getPropHttpListenerContext.Call(r);
        }

        /// <see cref="IHttpRequestReflector.getHTTPMethod" />
        public string getHTTPMethod(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getHTTPMethod() called with a non HttpListenerRequest object.");
                    return null;
                }

                // HttpMethod is the verb as sent by the client, e.g. "GET" or "POST".
                return r.HttpMethod;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting HttpMethod: " + e);
            }

            return null;
        }

        /// <see cref="IHttpRequestReflector.getRemoteUser" />
        public string getRemoteUser(object request)
        {
            // No remote user name is derived here; the principal is available through
            // GetUserPrincipalFromRequest instead.
            return null;
        }

        /// <see cref="IHttpRequestReflector.getRemoteAddr" />
        public string getRemoteAddr(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getRemoteAddr() called with a non HttpListenerRequest object.");
                    return null;
                }
                // The value comes from UserHostAddress; GetUserHostAddress below returns the same
                // value by calling this method.
                return r.UserHostAddress;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting UserHostAddress: " + e);
            }

            return null;
        }

        /// <see cref="IHttpRequestReflector.getPathInfo" />
        public string getPathInfo(object request)
        {
            // Path info is not split out for this request type, so the result is always null.
            return null;
        }

        /// <see cref="IHttpRequestReflector.getQueryString" />
        public string getQueryString(object request)
        {
            try
            {
                // Query includes the leading '?', e.g. "?x=1", and is an empty string when the
                // address has none; null comes only from the catch.
                return getUriObject(request).Query;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting QueryString: " + e);
            }

            return null;
        }

        /// <see cref="IHttpRequestReflector.getParameterValues" />
        public string[] getParameterValues(object request, string name)
        {
            // Parameters are not parsed from the query or the body here; the parsed query is
            // available through GetQueryString.
            return EmptyParamValuesArray;
        }

        /// <see cref="IHttpRequestReflector.getParamNames" />
        public ADHashSet<string> getParamNames(object request)
        {
            return EmptyParamValuesSet;
        }

        /// <see cref="IHttpRequestReflector.getParamMap" />
        public ADMap<string, string[]> getParamMap(object request)
        {
            return EmptyParamValuesMap;
        }

        /// <see cref="IHttpRequestReflector.getCookies" />
        public IList<RequestCookie> getCookies(object request)
        {
            try
            {
                var r = request as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("getCookies() called with a non HttpListenerRequest object.");
                    return null;
                }
                // Each cookie is copied into a RequestCookie holding only name, value and path. A
                // non-request returns null, while a failure returns an empty list, so callers must
                // handle both.
                CookieCollection cookies = r.Cookies;
                var list = new List<RequestCookie>();
                foreach (var cookieEntry in cookies)
                {
                    // CookieCollection enumerates as object, so each entry is cast back to Cookie
                    // before its fields are read.
                    Cookie cookie = cookieEntry as Cookie;
                    list.Add(new RequestCookie(cookie.Name, cookie.Value, cookie.Path));
                }

                return list;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting Cookies:" + e);
            }

            return new List<RequestCookie>();
        }

        /// <see cref="AHttpRequestReflector.GetHeadersObject" />
        protected override IEnumerable GetHeadersObject(Marker<IHttpRequest> request)
        {
            // The request's own header collection is returned as is. Unlike most accessors here
            // there is no catch, so exceptions reach the base class caller.
            var r = request.Value as HttpListenerRequest;
            if (r == null)
            {
                Log.Trace("getHeadersObject() called with a non HttpListenerRequest object.");
                return null;
            }
            return r.Headers;
        }

        /// <see cref="IHttpRequestReflector.getSessionObject" />
        public string getSessionObject(object request, string sessionKey)
        {
            // Session, attribute and postback values are not available from this request type, so
            // these members return null and setAttribute stores nothing.
            return null;
        }

        /// <see cref="IHttpRequestReflector.getSessionObjectIfString" />
        public string getSessionObjectIfString(object request, string sessionKey)
        {
            return null;
        }

        /// <see cref="IHttpRequestReflector.getAllSessionKeysAsEnum" />
        public IEnumerator<string> getAllSessionKeysAsEnum(object request)
        {
            return null;
        }

        /// <see cref="IHttpRequestReflector.getPostBackData" />
        public ADMap<string, string> getPostBackData(object request)
        {
            return null;
        }

        /// <see cref="IHttpRequestReflector.setAttribute" />
        public void setAttribute(object requestObject, string name, object value)
        {
        }

        /// <see cref="IHttpRequestReflector.getAttribute" />
        public string getAttribute(object request, string attributeKey)
        {
            return null;
        }

        /// <see cref="IHttpRequestReflector.getCookiePath" />
        public string getCookiePath(object cookieObject)
        {
            // Cookie path and value are not read from a loose cookie object here; getCookies
            // already carries both in each RequestCookie.
            return null;
        }

        /// <see cref="IHttpRequestReflector.getCookieValue" />
        public string getCookieValue(object cookieObject)
        {
            return null;
        }
        #endregion

        #region IAspDotNetHttpRequestReflector Methods

        /// <see cref="IAspDotNetHttpRequestReflector.GetContentLength" />
        public override long GetContentLength(Marker<IHttpRequest> request)
        {
            // Unlike getContentLength, this uses only the Content-Length value with no stream
            // fallback and no clamping, so -1 comes through when no length is declared.
            return getContentLengthFromRequest(request.Value);
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetStreamLength" />
        public override long GetStreamLength(Marker<IHttpRequest> request)
        {
            // The -1 "unknown" result from getStreamLength is passed through unchanged rather than
            // being replaced by 0.
            return getStreamLength(request.Value);
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetPhysicalApplicationPath" />
        public override string GetPhysicalApplicationPath(Marker<IHttpRequest> request)
        {
            // Physical paths have no counterpart for this request type, so these return null.
            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetPhysicalPath" />
        public override string GetPhysicalPath(Marker<IHttpRequest> request)
        {
            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetRawUrl" />
        public override string GetRawUrl(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetRawUrl() called with a non HttpListenerRequest object.");
                    return null;
                }
                // RawUrl is the path and query as received, not rebuilt from Url, e.g. /a/b?x=1.
                return r.RawUrl;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting RawUrl: " + e);
            }

            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetFilePath" />
        public override string GetFilePath(Marker<IHttpRequest> request)
        {
            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetIsAuthenticated" />
        public override bool GetIsAuthenticated(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetIsAuthenticated() called with a non HttpListenerRequest object.");
                    return false;
                }
                // Any failure reading IsAuthenticated, like a non-request object, reports false.
                return r.IsAuthenticated;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting IsAuthenticated: " + e);
            }

            return false;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetIsLocal" />
        public override bool GetIsLocal(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetIsLocal() called with a non HttpListenerRequest object.");
                    return false;
                }
                // IsLocal is read directly; false also covers non-request objects and read
                // failures.
                return r.IsLocal;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting IsLocal: " + e);
            }

            return false;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetIsSecureConnection" />
        public override bool GetIsSecureConnection(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetIsSecureConnection() called with a non HttpListenerRequest object.");
                    return false;
                }
                // True for connections using TLS; false also covers non-request objects and
                // failures.
                return r.IsSecureConnection;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting IsSecureConnection: " + e);
            }

            return false;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetPath" />
        public override string GetPath(Marker<IHttpRequest> request)
        {
            // Gives the same value as getURI, the escaped path without query, e.g. /a/b.
            return getURI(request.Value);
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetQueryString" />
        public NameValueCollection GetQueryString(object requestObject)
        {
            // Not an override: it takes the bare request object and returns the parsed name/value
            // collection of the query string.
            try
            {
                var r = requestObject as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetQueryString() called with a non HttpListenerRequest object.");
                    return null;
                }
                return r.QueryString;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting QueryString: " + e);
            }

            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetContentType" />
        public override string GetContentType(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetContentType() called with a non HttpListenerRequest object.");
                    return null;
                }
                return r.ContentType;
            }
            catch (Exception e)
            {
                Log.Warn("Problem getting ContentType: " + e);
            }

            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetUrlReferrer" />
        public override string GetUrlReferrer(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetUrlReferrer() called with a non HttpListenerRequest object.");
                    return null;
                }
                // UrlReferrer is null when the Referer header is absent or cannot be parsed, and
                // the null-conditional turns that into a null result without throwing.
                return r.UrlReferrer?.ToString();
            }
            catch (Exception e)
            {
                Log.Warn(e, "Problem getting UrlReferrer");
            }

            return null;
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetUserHostAddress" />
        public override string GetUserHostAddress(Marker<IHttpRequest> request)
        {
            // Delegates to getRemoteAddr, so both report the same UserHostAddress value.
            return getRemoteAddr(request.Value);
        }

        /// <see cref="IAspDotNetHttpRequestReflector.GetUserLanguages" />
        public override string[] GetUserLanguages(Marker<IHttpRequest> request)
        {
            try
            {
                var r = request.Value as HttpListenerRequest;
                if (r == null)
                {
                    Log.Trace("GetUserLanguages() called with a non HttpListenerRequest object.");
                    return null;
                }
                // UserLanguages comes from the Accept-Language header and may itself be null when
                // that header is missing.
                return r.UserLanguages;
            }
            catch (Exception e)
            {
                Log.Warn(e, "Problem getting UserLanguages");
            }

            return null;
        }

        #endregion


    }
}
