/*
 * Answers servlet-style questions about an incoming request by casting an opaque request object to
 * IHttpRequest and reading its members. The questions cover host, ports, paths, parameters,
 * cookies, headers, session values, attributes and user identity, and the collection work goes to
 * AspDotNetCoreRequestReflectorHelper. Nearly every method checks that cast first and returns
 * null, 0, -1 or an empty collection when it fails, so callers get neutral values instead of
 * exceptions. Most methods that walk form, session, header or cookie data catch exceptions and log
 * a warning. The only mutable state is a per-instance flag that turns repeated user-principal
 * failures from warnings into debug messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflectors;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    /// <summary>
    /// Implements IAspDotNetCoreRequestReflector for ASP.NET Core requests that reach it as
    /// IHttpRequest objects, or as Marker&lt;IHttpRequest&gt; in the last four public methods.
    /// </summary>
    internal class AspDotNetCoreDynamicRequestReflector : IAspDotNetCoreRequestReflector
    {
        /// <summary>
        /// Static logger shared by all instances, used for trace output of collected key names and
        /// for warnings from caught exceptions.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.http.AspDotNetCoreDynamicRequestReflector");
        /// <summary>
        /// getSessionID reads the session ID from this request cookie, not from the Session object.
        /// </summary>
        private const string AspNetSessionIdCookieName = "ASP.NET_SessionId";

        // Track whether we have already reported issues getting user principal
        private bool _reportedUserPrincipalIssue = false;

        public string getServletName(object invokedObject)
        {
            // ASP.NET Core doesn't have the Servlet model, so we could never return anything
            return null;
        }

        /// <summary>
        /// Only works when invokedObject is a ReflectedObject&lt;object&gt; whose Object is
        /// non-null; any other input yields null. The result is the namespace-qualified type name
        /// of the wrapped instance.
        /// </summary>
        public string getClassName(object invokedObject)
        {
            return (invokedObject as ReflectedObject<object>)?.Object?.GetType().FullName;
        }

        /// <summary>
        /// Same lookup as getClassName, but returns the type name without its namespace.
        /// </summary>
        public string getSimpleClassName(object invokedObject)
        {
            return (invokedObject as ReflectedObject<object>)?.Object?.GetType().Name;
        }

        /// <summary>
        /// Virtual so a derived reflector can return something else; by default this gives the same
        /// value as getServletPath and getURI.
        /// </summary>
        public virtual string getContextPath(object requestObject)
        {
            // In ASP.NET Core, what was in ASP.NET (WebForms) would be considered
            // the "ServletPath"
            return getURI(requestObject);
        }

        public virtual string getServletPath(object requestObject)
        {
            // In ASP.NET, "ServletPath" was used also, but this information
            // is also the same as getURI in ASP.NET Core.
            return getURI(requestObject);
        }

        public string getHost(object requestObject)
        {
            return (requestObject as IHttpRequest)?.Host;
        }

        public int getPort(object requestObject)
        {
            // Returns 0 when the object is not an IHttpRequest or Port yields null.
            return (requestObject as IHttpRequest)?.Port ?? 0;
        }

        public int getContentLength(object requestObject)
        {
            // ContentLength goes through int? so that a non-request, or a request with no known
            // length, gives -1 rather than 0.
            return (int?)(requestObject as IHttpRequest)?.ContentLength ?? -1;
        }

        public string getURI(object requestObject)
        {
            // Returns a combined proper URL (using all segments)
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }
            // The result contains both PathBase and Path; the rules for joining them belong to the
            // helper.
            return AspDotNetCoreRequestReflectorHelper.CombinePathWithPathBase(request.PathBase, request.Path);
        }

        public string getURL(object requestObject)
        {
            // Return the Full URL of the request... (AbsoluteUri internally)
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }
            // Unlike getURI, this is the full URL as built by IHttpRequest.GetUri.
            return request.GetUri();
        }

        public string getScheme(object requestObject)
        {
            return (requestObject as IHttpRequest)?.Scheme;
        }

        public string getSessionID(object requestObject)
        {
            // Returns null when the request carries no cookie with this name.
            return GetCookieValue(requestObject, AspNetSessionIdCookieName);
        }

        public string getHTTPMethod(object requestObject)
        {
            return (requestObject as IHttpRequest)?.Method;
        }

        public string getRemoteUser(object requestObject)
        {
            return (requestObject as IHttpRequest)?.RemoteUser;
        }

        public string getRemoteAddr(object requestObject)
        {
            return (requestObject as IHttpRequest)?.RemoteAddress?.ToString();
        }

        public int getRemotePort(object requestObject)
        {
            return (requestObject as IHttpRequest)?.RemotePort ?? 0;
        }

        public string getLocalAddr(object requestObject)
        {
            return (requestObject as IHttpRequest)?.LocalAddress?.ToString();
        }

        public int getLocalPort(object requestObject)
        {
            return (requestObject as IHttpRequest)?.LocalPort ?? 0;
        }

        public string getPathInfo(object requestObject)
        {
            // Return everything after the start of the request path
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            // Path and PathBase are read once into locals so the test and the Substring use the
            // same values.
            string path = request.Path;
            string pathBase = request.PathBase;
            // A suffix is returned only when both parts are non-empty and Path starts with
            // PathBase, ignoring case. Example: Path "/App/orders/5" and PathBase "/app" give
            // "/orders/5". An empty PathBase gives null, not the whole path.
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(pathBase) &&
                path.StartsWith(pathBase, StringComparison.OrdinalIgnoreCase))
            {
                return path.Substring(pathBase.Length);
            }
            return null;
        }

        public string getQueryString(object requestObject)
        {
            // Return the QueryString part of the URL (everything after the '?')
            return (requestObject as IHttpRequest)?.QueryString;
        }

        /// <summary>
        /// Searches four sources in a fixed order: query string, form, cookies, headers. The first
        /// source that yields a non-null result wins, and sources are never merged. So a name
        /// present in both the query string and a header returns only the query values. Null means
        /// the name was found nowhere or the object is not a request.
        /// </summary>
        public string[] getParameterValues(object requestObject, string name)
        {
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            // First attempt from query string values
            IList<string> queryValues;
            // Query is handled as a plain IEnumerable; the helper interprets its entries and
            // returns null when the name is absent.
            IEnumerable queryStringValues = request.Query;
            if (queryStringValues != null)
            {
                queryValues = AspDotNetCoreRequestReflectorHelper.GetQueryParameterValues(queryStringValues, name);
                if (queryValues != null)
                {
                    return queryValues.ToArray();
                }
            }

            // Second attempt from form values (in POST's)
            IEnumerable formData = request.HasFormContentType ? request.Form : null;
            if (formData != null) // Could be null if there is no form content type
            {
                queryValues = AspDotNetCoreRequestReflectorHelper.GetFormValues(formData, name);
                if (queryValues != null)
                {
                    return queryValues.ToArray();
                }
            }

            // Next attempt from cookie values
            string cookieValue = GetCookieValue(request, name);
            if (cookieValue != null)
            {
                // A cookie holds a single value, so it is wrapped in a one-element array.
                return new string[] { cookieValue };
            }

            // Last attempt from header values
            IReflectedDictionary<string, IEnumerable<string>> headerValues = request.GetHeaders();
            if (headerValues != null)
            {
                // A null lookup result is treated as header not present, and the search falls
                // through to the final null.
                IEnumerable<string> headerValuesEnum = headerValues[name];
                if (headerValuesEnum != null)
                {
                    return headerValuesEnum.ToArray();
                }
            }

            // No luck found finding values for the requested key
            return null;
        }

        /// <summary>
        /// Unlike getParameterValues, this merges names from all four sources into one set, so a
        /// name seen in both the query and a header appears once. A non-request gives an empty set,
        /// not null. This method has no try/catch, so exceptions from the helpers reach the caller.
        /// </summary>
        public ADHashSet<string> getParamNames(object requestObject)
        {
            // Collects all keys found in querystring or formdata collection
            // QueryString and Form values can be non-unique (with arrays), so we need to combine them into a hashset
            if (!(requestObject is IHttpRequest request))
            {
                return new ADHashSet<string>();
            }

            ADHashSet<string> names = new ADHashSet<string>();

            // Add keys from the query string
            IEnumerable requestKeys = request.Query;
            if (requestKeys != null)
            {
                ICollection<string> queryStringKeys = AspDotNetCoreRequestReflectorHelper.GetQueryKeys(requestKeys);
                Log.Trace($"Query keys = {string.Join(",", queryStringKeys.ToArray())}");
                AddKeysToSet(names, queryStringKeys);
            }

            // Add keys from the formd data (if it's POST/PUT)
            IEnumerable formRequestKeys = request.HasFormContentType ? request.Form : null;
            if (formRequestKeys != null)
            {
                ICollection<string> formDataKeys = AspDotNetCoreRequestReflectorHelper.GetFormKeys(formRequestKeys);
                Log.Trace($"Form keys = {string.Join(",", formDataKeys.ToArray())}");
                AddKeysToSet(names, formDataKeys);
            }

            // Add keys from cookies
            IEnumerable<KeyValuePair<string,string>> cookies = request.Cookies;
            if (cookies != null)
            {
                ICollection<string> cookieKeys = AspDotNetCoreRequestReflectorHelper.GetCookieKeys(cookies);
                Log.Trace($"Cookie keys = {string.Join(",", cookieKeys.ToArray())}");
                AddKeysToSet(names, cookieKeys);
            }

            // Add keys from headers
            IReflectedDictionary<string, IEnumerable<string>> headers = request.GetHeaders();
            if (headers != null)
            {
                // Header names come straight from the reflected dictionary's Keys, not through a
                // helper.
                IEnumerable<string> headerNames = headers.Keys;
                Log.Trace($"Header names = {string.Join(",", headerNames.ToArray())}");
                AddKeysToSet(names, headerNames);
            }

            return names;
        }

        /// <summary>
        /// Builds the map from query, form and cookies only; headers are not passed in, unlike
        /// getParamNames. A non-request gives an empty map, but a failure while building gives null
        /// after a warning.
        /// </summary>
        public ADMap<string, string[]> getParamMap(object requestObject)
        {
            // All request values are combined. Ones with the same keys are combined into a string array
            if (!(requestObject is IHttpRequest request))
            {
                return new ADHashMap<string, string[]>();
            }

            try
            {
                return AspDotNetCoreRequestReflectorHelper.GetParameters(
                    request.Query,
                    request.HasFormContentType ? request.Form : null,
                    request.Cookies
                );
            }
            catch (Exception ex)
            {
                Log.Warn("Failure trying to build parameter map: " + ex?.ToString());
            }
            return null;
        }

        /// <summary>
        /// Never returns null. A non-request, a null cookie collection and an exception each give
        /// an empty list.
        /// </summary>
        public IList<RequestCookie> getCookies(object requestObject)
        {
            // Returns matching cookies that were supplied in the request
            if (!(requestObject is IHttpRequest request))
            {
                return new List<RequestCookie>();
            }

            try
            {
                IEnumerable<KeyValuePair<string, string>> cookies = request.Cookies;

                if (cookies != null)
                {
                    // Return the request cookies
                    List<RequestCookie> requestCookies = new List<RequestCookie>();

                    // Enumeration happens inside the try, so an exception partway through discards
                    // the cookies already copied and returns an empty list.
                    foreach (var cookie in cookies)
                    {
                        // Domain is not easily obtained. Just put in null
                        requestCookies.Add(new RequestCookie(cookie.Key, cookie.Value, null));
                    }
                    return requestCookies;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Probelm getting cookies: " + ex?.ToString());
            }

            return new List<RequestCookie>();
        }

        public string getSessionObject(object requestObject, string sessionKey)
        {
            // Retrieve a value from session object (if it exists)
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                // Both reading request.Session and the helper lookup are inside the try, so a
                // failure from either returns null.
                return AspDotNetCoreRequestReflectorHelper.GetSessionValue(request.Session, sessionKey);
            }
            catch (Exception ex)
            {
                Log.Warn("Error retrieving session object: " + ex?.ToString());
            }
            return null;
        }

        public string getSessionObjectIfString(object requestObject, string sessionKey)
        {
            // Just returns getSessionObjct since both options return a string
            return getSessionObject(requestObject, sessionKey);
        }

        public IEnumerator<string> getAllSessionKeysAsEnum(object requestObject)
        {
            // Named "All" but session keys is a small collection, so returning all is acceptable
            return (requestObject as IHttpRequest)?.SessionKeys?.GetEnumerator();
        }

        public ADMap<string, string> getPostBackData(object requestObject)
        {
            // Non-form requests return null, so the form is read only when it holds form data.
            if (!(requestObject is IHttpRequest request) || !request.HasFormContentType)
            {
                return null;
            }

            try
            {
                return AspDotNetCoreRequestReflectorHelper.GetFormData(request.Form);
            }
            catch (Exception ex)
            {
                Log.Warn("Error retrieving form data: " + ex?.ToString());
            }
            return null;
        }

        public void setAttribute(object requestObject, string name, object value)
        {
            // Attach metadata to request properties/items
            if (!(requestObject is IHttpRequest request))
            {
                return;
            }

            try
            {
                // With no Items collection the value is dropped silently. An existing entry with
                // the same name is overwritten.
                if (request.Items != null)
                {
                    request.Items[name] = value;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Error setting context item (attribute): " + ex?.ToString());
            }
        }

        public string getAttribute(object requestObject, string attributeKey)
        {
            // Retrieve metadata from request properties/items
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                var contextItems = request.Items;
                // The ContainsKey check lets a missing key return null without indexing. A stored
                // value comes back as its ToString text, so a non-string attribute set by
                // setAttribute is not returned unchanged.
                if (contextItems != null && contextItems.ContainsKey(attributeKey))
                {
                    return contextItems[attributeKey]?.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Error getting context item (attribute): " + ex?.ToString());
            }
            return null;
        }


        /// <summary>
        /// Returns an enumerator over the helper's values for one header. A non-request, missing
        /// headers or any caught exception gives null.
        /// </summary>
        public IEnumerator<string> getHeaders(object requestObject, string headerName)
        {
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                IEnumerable headers = request.Headers;
                if (headers == null)
                {
                    return null;
                }

                return AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headers, headerName).GetEnumerator();
            }
            catch (Exception ex)
            {
                Log.Warn("Error getting header values: " + ex?.ToString());
            }
            return null;
        }

        public string getHeader(object requestObject, string headerName)
        {
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                IEnumerable headers = request.Headers;
                if (headers == null)
                {
                    return null;
                }

                // The helper's result is held as object and converted with ToString. How several
                // values for one header are joined depends on the type the helper returns.
                object headerValues = AspDotNetCoreRequestReflectorHelper.GetHeaderValues(headers, headerName);
                return headerValues?.ToString();
            }
            catch (Exception ex)
            {
                Log.Warn($"Error getting header values for {headerName}: {ex}");
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a non-request and after a logged failure, so callers cannot tell
        /// these cases apart.
        /// </summary>
        public IList<string> getHeaderNames(object requestObject)
        {
            // Returns all header names associated with the request
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                return AspDotNetCoreRequestReflectorHelper.GetHeaderNames(request.Headers);
            }
            catch (Exception ex)
            {
                Log.Warn("Problem getting header names: " + ex?.ToString());
            }
            return null;
        }

        /// <summary>
        /// Tries three identities in order and returns the first non-empty name: the request's
        /// User, then Thread.CurrentPrincipal, then on Windows only the current Windows identity.
        /// The last step can name the account the process runs under rather than the caller. On
        /// other platforms the search ends after the thread principal.
        /// </summary>
        public string getUserPrincipal(object requestObject)
        {
            // Attempt to get a user name associated with the request...
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            try
            {
                // Checks the http request's principal identity name
                var httpPrincipal = request.User;
                if (httpPrincipal != null)
                {
                    var httpIdentity = httpPrincipal.Identity;
                    if (httpIdentity != null)
                    {
                        string httpIdentityName = httpIdentity.Name;
                        if (!string.IsNullOrEmpty(httpIdentityName))
                        {
                            return httpIdentityName;
                        }
                    }
                }

                // Checks the current thread's principal identity name
                IPrincipal currentPrincipal = Thread.CurrentPrincipal;
                if (currentPrincipal != null)
                {
                    var currentIdentity = currentPrincipal.Identity;
                    if (currentIdentity != null)
                    {
                        string currentIdentityName = currentIdentity.Name;
                        if (!string.IsNullOrEmpty(currentIdentityName))
                        {
                            return currentIdentityName;
                        }
                    }
                }

                // Last ditch attempt - check the windows identity
                if (OsPlatformUtils.IsWindows)
                {
                    // WindowsIdentity.GetCurrent gives the identity of the current thread or
                    // process, not anything taken from the request.
                    IIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
                    if (windowsIdentity != null)
                    {
                        string windowsIdentityName = windowsIdentity.Name;
                        if (!string.IsNullOrEmpty(windowsIdentityName))
                        {
                            return windowsIdentityName;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                // Issue with getting user and will be called for every request that does not identify a principal
                // Report once with WARN and then downgrade to debug
                Log.Log(_reportedUserPrincipalIssue ? LogLevel.Debug : LogLevel.Warn, ex, "Problem getting UserPrincipal");
                // The flag is set only after logging, so the first failure is logged at Warn and
                // every later one at Debug.
                _reportedUserPrincipalIssue = true;
            }
            return null;
        }

        /// <summary>
        /// The Marker wrapper carries the request in Value; the cast is checked again, so a wrong
        /// type yields null.
        /// </summary>
        public string GetContentType(Marker<IHttpRequest> request)
        {
            return (request.Value as IHttpRequest)?.ContentType;
        }

        public string GetPath(Marker<IHttpRequest> request)
        {
            // Only Path is returned, without PathBase, unlike getURI.
            return (request.Value as IHttpRequest)?.Path;
        }

        public string GetRawUrl(Marker<IHttpRequest> request)
        {
            if (!(request.Value is IHttpRequest httpRequest))
            {
                return null;
            }
            // Parts are joined with no separators and no scheme. For example, HostValue
            // "localhost:5000", Path "/a" and a QueryString of "?x=1" give "localhost:5000/a?x=1";
            // the question mark appears only if QueryString contains it.
            return $"{httpRequest.HostValue}{httpRequest.Path}{httpRequest.QueryString}";
        }

        public string GetUrlReferrer(Marker<IHttpRequest> request)
        {
            // "Referer" is the HTTP header's own spelling. Going through getHeader keeps its null
            // and error handling.
            return getHeader(request.Value, "Referer");
        }

        #region Helper Methods

        /// <summary>
        /// Takes object so that public methods can pass either the raw argument or a request that
        /// is already cast; anything other than an IHttpRequest gives null.
        /// </summary>
        private string GetCookieValue(object requestObject, string cookieName)
        {
            if (!(requestObject is IHttpRequest request))
            {
                return null;
            }

            return AspDotNetCoreRequestReflectorHelper.GetCookieValue(request.Cookies, cookieName);
        }

        /// <summary>
        /// Skips a null collection and null or empty keys. The set is what keeps a name that
        /// appears in several sources from being listed more than once.
        /// </summary>
        private void AddKeysToSet(ADHashSet<string> names, IEnumerable<string> keyCollection)
        {
            if (keyCollection == null)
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

        #endregion
    }
}
