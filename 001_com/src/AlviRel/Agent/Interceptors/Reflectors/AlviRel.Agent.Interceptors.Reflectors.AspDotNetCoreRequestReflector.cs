/*
 * Exposes an ASP.NET Core request, received as an untyped object, to the agent's transaction
 * monitoring. It reads host, path, query, form, cookies, headers, session and context items
 * through static getters, each built from a member name. Every public method wraps the incoming
 * object with Marker.Mark<IHttpRequest> and passes that handle to private helpers or getters.
 * Parsing of the query, form, cookie and header collections is handed to
 * AspDotNetCoreRequestReflectorHelper. Overrides of AHttpRequestReflector members supply values to
 * the base class, and GetStreamLength and the physical-path methods return fixed -1 or null. Many
 * lookups catch exceptions, log a warning and return null or an empty list, so callers must expect
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <summary>
    /// Reflector for ASP.NET Core IHttpRequest
    /// </summary>
    public class AspDotNetCoreRequestReflector : AHttpRequestReflector, IAspDotNetCoreRequestReflector
    {
        /// <summary>
        /// One logger shared by every instance; GetLogger hands the same object to the base class.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.http.AspDotNetCoreRequestReflector");

        /// <summary>
        /// _getHost feeds getHost, while _getHostString ("HostValue") is used when building full
        /// and raw URLs.
        /// </summary>
        private static readonly MarkedGetter<string, IHttpRequest> _getHost = new MarkedGetter<string, IHttpRequest>("Host");
        /// <summary>
        /// Nullable so a missing port surfaces as null; getPort turns that into 0.
        /// </summary>
        private static readonly MarkedGetter<int?, IHttpRequest> _getPort = new MarkedGetter<int?, IHttpRequest>("Port");
        private static readonly MarkedGetter<string, IHttpRequest> _getHostString = new MarkedGetter<string, IHttpRequest>("HostValue");
        private static readonly MarkedGetter<string, IHttpRequest> _getScheme = new MarkedGetter<string, IHttpRequest>("Scheme");

        private static readonly MarkedGetter<string, IHttpRequest> _getMethod = new MarkedGetter<string, IHttpRequest>("Method");
        private static readonly MarkedGetter<string, IHttpRequest> _getRemoteUser = new MarkedGetter<string, IHttpRequest>("RemoteUser");

        private static readonly MarkedGetter<System.Net.IPAddress, IHttpRequest> _getRemoteAddress = new MarkedGetter<System.Net.IPAddress, IHttpRequest>("RemoteAddress");
        private static readonly MarkedGetter<System.Net.IPAddress, IHttpRequest> _getLocalAddress = new MarkedGetter<System.Net.IPAddress, IHttpRequest>("LocalAddress");

        private static readonly MarkedGetter<string, IHttpRequest> _getQueryString = new MarkedGetter<string, IHttpRequest>("QueryString");
        private static readonly MarkedGetter<IEnumerable, IHttpRequest> _getQueryCollection = new MarkedGetter<IEnumerable, IHttpRequest>("Query");
        private static readonly MarkedGetter<IEnumerable, IHttpRequest> _getFormCollection = new MarkedGetter<IEnumerable, IHttpRequest>("Form");
        /// <summary>
        /// Checked before the Form getter is invoked, so form data is only read for form content
        /// types.
        /// </summary>
        private static readonly MarkedGetter<bool, IHttpRequest> _getHasFormContentType = new MarkedGetter<bool, IHttpRequest>("HasFormContentType");

        /// <summary>
        /// Cookies are read as string key/value pairs, the shape the cookie helpers and getCookies
        /// iterate.
        /// </summary>
        private static readonly MarkedGetter<IEnumerable<KeyValuePair<string, string>>, IHttpRequest> _getPropCookies = new MarkedGetter<IEnumerable<KeyValuePair<string, string>>, IHttpRequest>("Cookies");

        /// <summary>
        /// getSessionID reads the session id from this cookie, not from the Session object.
        /// </summary>
        private const string AspNetSessionIdCookieName = "ASP.NET_SessionId";

        private static readonly MarkedGetter<object, IHttpRequest> _getSession = new MarkedGetter<object, IHttpRequest>("Session");
        /// <summary>
        /// Unlike the request getters, this one is invoked on the session object returned by
        /// _getSession, and its binding flags also allow non-public and static members.
        /// </summary>
        private static readonly SafeGetter<IEnumerable<string>> _getSessionKeys = new SafeGetter<IEnumerable<string>>(
            RuntimeTargets.AspNetCore.ISession, "Keys",
            false,
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Shared by setAttribute and getAttribute, so a value stored by one is visible to the
        /// other for the same request.
        /// </summary>
        private static readonly MarkedGetter<IDictionary<object, object>, IHttpRequest> _getHttpContextItems = new MarkedGetter<IDictionary<object, object>, IHttpRequest>("Items");

        private static readonly MarkedGetter<IEnumerable, IHttpRequest> _getPropHeaders = new MarkedGetter<IEnumerable, IHttpRequest>("Headers");

        /// <summary>
        /// Nullable; GetContentLength maps null to -1.
        /// </summary>
        private static readonly MarkedGetter<long?, IHttpRequest> _getContentLength = new MarkedGetter<long?, IHttpRequest>("ContentLength");

        private static readonly MarkedGetter<bool, IHttpRequest> _getIsAuthenticated = new MarkedGetter<bool, IHttpRequest>("IsAuthenticated");
        private static readonly MarkedGetter<bool, IHttpRequest> _getIsHttps = new MarkedGetter<bool, IHttpRequest>("IsHttps");

        private static readonly MarkedGetter<string, IHttpRequest> _getPathBase = new MarkedGetter<string, IHttpRequest>("PathBase");
        private static readonly MarkedGetter<string, IHttpRequest> _getPath = new MarkedGetter<string, IHttpRequest>("Path");

        private static readonly MarkedGetter<string, IHttpRequest> _getPropContentType = new MarkedGetter<string, IHttpRequest>("ContentType");

        private static readonly MarkedGetter<IPrincipal, IHttpRequest> _getUser = new MarkedGetter<IPrincipal, IHttpRequest>("User");

        public string getHost(object request)
        {
            return _getHost.Invoke(Marker.Mark<IHttpRequest>(request));
        }

        public int getPort(object request)
        {
            // A null port, e.g. when the host carries no explicit port, gives 0 rather than a
            // scheme default.
            return _getPort.Invoke(Marker.Mark<IHttpRequest>(request)) ?? 0;
        }

        public int getContentLength(object request)
        {
            // An unknown length of -1 stays -1 after the cast.
            return (int)GetContentLength(Marker.Mark<IHttpRequest>(request));
        }

        private string GetUri(Marker<IHttpRequest> request)
        {
            // Joining is left to the helper; the query string is never part of this URI.
            return AspDotNetCoreRequestReflectorHelper.CombinePathWithPathBase(GetPathBase(request), GetPath(request));
        }

        public string getURI(object request)
        {
            return GetUri(Marker.Mark<IHttpRequest>(request));
        }

        public string getURL(object request)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);
            // Null parts become empty strings, except a missing host, which becomes
            // "UNKNOWN-HOST", so the result always contains the scheme delimiter.
            var scheme = GetScheme(reqHandle) ?? string.Empty;
            var host = GetHostString(reqHandle) ?? "UNKNOWN-HOST";
            var pathBase = GetPathBase(reqHandle) ?? string.Empty;
            var path = GetPath(reqHandle) ?? string.Empty;
            var queryString = GetQueryString(reqHandle) ?? string.Empty;

            return new System.Text.StringBuilder(scheme.Length + Uri.SchemeDelimiter.Length + host.Length + pathBase.Length + path.Length + queryString.Length)
                .Append(scheme)
                .Append(Uri.SchemeDelimiter)
                .Append(host)
                .Append(pathBase)
                .Append(path)
                .Append(queryString)
                .ToString();
        }

        private string GetHostString(Marker<IHttpRequest> request)
        {
            return _getHostString.Invoke(request);
        }

        private string GetScheme(Marker<IHttpRequest> request)
        {
            return _getScheme.Invoke(request);
        }

        public string getScheme(object request)
        {
            return GetScheme(Marker.Mark<IHttpRequest>(request));
        }

        public string getSessionID(object request)
        {
            // Returns null when the cookie is absent or the cookie collection cannot be read.
            return GetCookieValue(Marker.Mark<IHttpRequest>(request), AspNetSessionIdCookieName);
        }

        public string getHTTPMethod(object request)
        {
            return _getMethod.Invoke(Marker.Mark<IHttpRequest>(request));
        }

        public string getRemoteUser(object request)
        {
            return _getRemoteUser.Invoke(Marker.Mark<IHttpRequest>(request));
        }

        public string getRemoteAddr(object request)
        {
            // Same string as GetUserHostAddress, null when the remote address is unknown.
            return GetUserHostAddress(Marker.Mark<IHttpRequest>(request));
        }

        public override string getLocalAddr(object request)
        {
            var localAddr = _getLocalAddress.Invoke(Marker.Mark<IHttpRequest>(request));
            // Null when the local address is unknown.
            return localAddr?.ToString();
        }

        public string getPathInfo(object request)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);
            string path = GetPath(reqHandle);
            string pathBase = GetPathBase(reqHandle);
            // Strips PathBase only when both values are non-empty and Path starts with it,
            // ignoring case. Example: Path "/App/orders" with PathBase "/app" gives "/orders". Any
            // other case returns null.
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(pathBase) && path.StartsWith(pathBase, StringComparison.OrdinalIgnoreCase))
            {
                return path.Substring(pathBase.Length);
            }
            return null;
        }

        private string GetQueryString(Marker<IHttpRequest> request)
        {
            return _getQueryString.Invoke(request);
        }

        public string getQueryString(object request)
        {
            return GetQueryString(Marker.Mark<IHttpRequest>(request));
        }

        /// <summary>
        /// Sources are tried in order: query, form, cookie, header. The first non-null result wins,
        /// so a query parameter hides a form field, cookie or header of the same name.
        /// </summary>
        public string[] getParameterValues(object request, string name)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);

            IList<string> result;
            var query = GetQueryCollection(reqHandle);
            if (query != null)
            {
                result = AspDotNetCoreRequestReflectorHelper.GetQueryParameterValues(query, name);
                if (result != null)
                {
                    return result.ToArray();
                }
            }

            // Null unless the request has a form content type.
            var form = GetFormCollection(reqHandle);
            if (form != null)
            {
                result = AspDotNetCoreRequestReflectorHelper.GetFormValues(form, name);
                if (result != null)
                {
                    return result.ToArray();
                }
            }

            var cookie = GetCookieValue(reqHandle, name);
            if (cookie != null)
            {
                // A cookie always yields exactly one value.
                return new[] { cookie };
            }

            var header = GetHeaders(reqHandle, name);
            if (header != null)
            {
                return header.ToArray();
            }

            // Null when no source has the name.
            return null;
        }

        /// <summary>
        /// Collects names from query, form, cookies and headers. The set removes names that appear
        /// in more than one source.
        /// </summary>
        public ADHashSet<string> getParamNames(object request)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);
            var allNames = new ADHashSet<string>();

            var query = GetQueryCollection(reqHandle);
            if (query != null)
            {
                AddKeysToSet(allNames, AspDotNetCoreRequestReflectorHelper.GetQueryKeys(query));
            }

            var form = GetFormCollection(reqHandle);
            if (form != null)
            {
                AddKeysToSet(allNames, AspDotNetCoreRequestReflectorHelper.GetFormKeys(form));
            }

            var cookie = GetCookiesObject(reqHandle);
            if (cookie != null)
            {
                AddKeysToSet(allNames, AspDotNetCoreRequestReflectorHelper.GetCookieKeys(cookie));
            }

            // getHeaderNames logs and returns null on failure; AddKeysToSet ignores a null
            // collection.
            AddKeysToSet(allNames, getHeaderNames(request));

            return allNames;
        }

        private void AddKeysToSet(ADHashSet<string> names, ICollection<string> keyCollection)
        {
            // Null and empty collections add nothing; null or empty keys are skipped below.
            if (keyCollection == null || keyCollection.Count == 0)
            {
                return;
            }

            foreach (var key in keyCollection)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    names.add(key);
                }
            }
        }

        public ADMap<string, string[]> getParamMap(object request)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);

            try
            {
                // Headers are not part of this map, unlike getParamNames and getParameterValues.
                // Any failure is logged and yields null.
                return AspDotNetCoreRequestReflectorHelper.GetParameters(
                    GetQueryCollection(reqHandle), GetFormCollection(reqHandle), GetCookiesObject(reqHandle));
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting Param Map:" + t);
            }
            return null;
        }

        private IEnumerable GetQueryCollection(Marker<IHttpRequest> request)
        {
            return _getQueryCollection.Invoke(request);
        }

        private IEnumerable GetFormCollection(Marker<IHttpRequest> request)
        {
            // if not form content type, follow the same condition as the native Request.Form property
            if (!_getHasFormContentType.Invoke(request))
            {
                return null;
            }

            // Read only after the content-type check above passes.
            return _getFormCollection.Invoke(request);
        }

        public IList<RequestCookie> getCookies(object request)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);

            try
            {
                var cookieMap = GetCookiesObject(reqHandle);
                var cookieList = new List<RequestCookie>();
                // GetCookiesObject returns null when reading fails; enumerating null then throws
                // here, and the catch returns an empty list.
                foreach (KeyValuePair<string, string> entry in cookieMap)
                {
                    // The third RequestCookie argument is always null here.
                    cookieList.Add(new RequestCookie(entry.Key, entry.Value, null));
                }
                return cookieList;
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting Cookies:" + t);
            }
            return new List<RequestCookie>();
        }

        private IEnumerable<KeyValuePair<string, string>> GetCookiesObject(Marker<IHttpRequest> request)
        {
            // Exceptions are logged here so every caller receives null instead of an exception.
            try
            {
                return _getPropCookies.Invoke(request);
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting Cookies Object from request:" + t);
            }
            return null;
        }

        private string GetCookieValue(Marker<IHttpRequest> request, string cookieName)
        {
            try
            {
                // The helper may receive a null cookie collection when reading cookies failed.
                return AspDotNetCoreRequestReflectorHelper.GetCookieValue(GetCookiesObject(request), cookieName);
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting Cookies Object from request:" + t);
            }
            return null;
        }

        public string getSessionObject(object request, string sessionKey)
        {
            var reqHandle = Marker.Mark<IHttpRequest>(request);

            try
            {
                // Any failure, including one inside the helper, is logged and yields null.
                return AspDotNetCoreRequestReflectorHelper.GetSessionValue(_getSession.Invoke(reqHandle), sessionKey);
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error retrieving session object");
            }
            return null;
        }

        public string getSessionObjectIfString(object request, string sessionKey)
        {
            // Delegates unchanged, so the result is whatever getSessionObject returns for the same
            // key.
            return getSessionObject(request, sessionKey);
        }

        public IEnumerator<string> getAllSessionKeysAsEnum(object request)
        {
            try
            {
                var session = _getSession.Invoke(Marker.Mark<IHttpRequest>(request));
                if (session != null)
                {
                    // Null when there is no session or the Keys getter returns null.
                    return _getSessionKeys.Invoke(session)?.GetEnumerator();
                }
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error retrieving session object");
            }
            return null;
        }

        public ADMap<string, string> getPostBackData(object request)
        {
            try
            {
                // GetFormCollection gives null for non-form requests, and the helper receives that
                // null.
                return AspDotNetCoreRequestReflectorHelper.GetFormData(GetFormCollection(Marker.Mark<IHttpRequest>(request)));
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting postback data:" + t);
            }
            return null;
        }

        public void setAttribute(object request, string name, object value)
        {
            // Setting a key that already exists replaces its value.
            // Nothing is stored when Items is null.
            var items = _getHttpContextItems.Invoke(Marker.Mark<IHttpRequest>(request));
            if (items != null)
            {
                items[name] = value;
            }
        }

        public string getAttribute(object request, string attributeKey)
        {
            var items = _getHttpContextItems.Invoke(Marker.Mark<IHttpRequest>(request));
            // Null when Items is null or the stored value is null; otherwise the stored value's
            // ToString().
            return items?[attributeKey]?.ToString();
        }

        public override IEnumerator<string> getHeaders(object request, string headerName)
        {
            // Null when the headers collection is missing or the lookup failed.
            return GetHeaders(Marker.Mark<IHttpRequest>(request), headerName)?.GetEnumerator();
        }

        private IList<string> GetHeaders(Marker<IHttpRequest> request, string headerName)
        {
            try
            {
                // A missing headers collection returns null without calling the helper.
                var headers = GetHeadersObject(request);
                if (headers == null)
                {
                    return null;
                }
                return AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headers, headerName);
            }
            catch (Exception e)
            {
                Log.Warn(e, "Error reading servlet header");
            }
            return null;
        }

        private string GetHeader(Marker<IHttpRequest> request, string headerName)
        {
            try
            {
                var headers = GetHeadersObject(request);
                if (headers == null)
                {
                    return null;
                }

                // Values come from the same helper GetHeaders uses; failures are logged with the
                // header name.
                IList<string> value = AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headers, headerName);
                if (value != null)
                {
                    return value.ToString();
                }
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting header:" + headerName + ":Exception:" + t);
            }
            return null;
        }

        public override string getHeader(object request, string headerName)
        {
            return GetHeader(Marker.Mark<IHttpRequest>(request), headerName);
        }

        public override IList<string> getHeaderNames(object request)
        {
            try
            {
                // The helper may receive null when the request exposes no headers.
                return AspDotNetCoreRequestReflectorHelper.GetHeaderNames(GetHeadersObject(Marker.Mark<IHttpRequest>(request)));
            }
            catch (Exception t)
            {
                Log.Warn("Problem getting header names:" + t);
            }
            return null;
        }

        protected override IEnumerable GetHeadersObject(Marker<IHttpRequest> request)
        {
            // Also used by the base class through this override.
            return _getPropHeaders.Invoke(request);
        }

        public override long GetContentLength(Marker<IHttpRequest> request)
        {
            // -1 marks a request with no known Content-Length.
            return _getContentLength.Invoke(request) ?? -1;
        }

        public override long GetStreamLength(Marker<IHttpRequest> request)
        {
            // Always -1 for this request type.
            return -1;
        }

        public override string GetPhysicalApplicationPath(Marker<IHttpRequest> request)
        {
            // Always null for this request type.
            return null;
        }

        public override string GetPhysicalPath(Marker<IHttpRequest> request)
        {
            // Always null for this request type.
            return null;
        }

        public override string GetRawUrl(Marker<IHttpRequest> request)
        {
            // No scheme is added, and null parts concatenate as empty. Example: "example.com:8443"
            // + "/app/orders" + "?id=5" gives "example.com:8443/app/orders?id=5".
            return GetHostString(request) + GetUri(request) + GetQueryString(request);
        }

        public override string GetFilePath(Marker<IHttpRequest> request)
        {
            // Path without PathBase, unlike getURI.
            return GetPath(request);
        }

        public override bool GetIsAuthenticated(Marker<IHttpRequest> request)
        {
            return _getIsAuthenticated.Invoke(request);
        }

        public override bool GetIsLocal(Marker<IHttpRequest> request)
        {
            var remoteAddress = _getRemoteAddress.Invoke(request);
            var localAddress = _getLocalAddress.Invoke(request);
            return (remoteAddress != null && localAddress != null && remoteAddress.Equals(localAddress))
                || (localAddress == null && remoteAddress != null && System.Net.IPAddress.IsLoopback(remoteAddress))
                || (localAddress == null && remoteAddress == null);
        }

        public override bool GetIsSecureConnection(Marker<IHttpRequest> request)
        {
            // Taken from the request's IsHttps flag, not from the scheme string.
            return _getIsHttps.Invoke(request);
        }

        private string GetPathBase(Marker<IHttpRequest> request)
        {
            return _getPathBase.Invoke(request);
        }

        public override string GetPath(Marker<IHttpRequest> request)
        {
            return _getPath.Invoke(request);
        }

        public override string GetContentType(Marker<IHttpRequest> request)
        {
            return _getPropContentType.Invoke(request);
        }

        public override string GetUrlReferrer(Marker<IHttpRequest> request)
        {
            // "Referer" is the HTTP header's own spelling.
            return GetHeader(request, "Referer");
        }

        public override string GetUserHostAddress(Marker<IHttpRequest> request)
        {
            var remoteAddr = _getRemoteAddress.Invoke(request);
            return remoteAddr != null ? remoteAddr.ToString() : null;
        }

        public override string[] GetUserLanguages(Marker<IHttpRequest> request)
        {
            var headers = GetHeadersObject(request);
            // Returns null when there are no headers or no Accept-Language values.
            if (headers == null)
            {
                return null;
            }
            // Reads Accept-Language; each value the helper returns becomes one array element, with
            // no quality-weight parsing here.
            var contentLanguageHeaders = AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headers, "Accept-Language");
            if (contentLanguageHeaders != null)
            {
                return contentLanguageHeaders.ToArray();
            }
            return null;
        }

        protected override ILogger GetLogger()
        {
            // Returns the shared static logger.
            return Log;
        }

        protected override IPrincipal GetUserPrincipalFromRequest(Marker<IHttpRequest> request)
        {
            // The principal comes from the request's "User" member and may be null.
            return _getUser.Invoke(request);
        }
    }
}
