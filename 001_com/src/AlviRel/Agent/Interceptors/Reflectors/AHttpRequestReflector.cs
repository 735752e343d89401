/*
 * Exposes an HTTP request through a fixed, servlet-style set of getters, so callers can read URL,
 * header and user details without depending on the concrete web framework. Subclasses supply the
 * framework-specific values through the abstract members, and the virtual helpers here build on
 * them. Every header lookup goes through GetHeadersObject and expects a NameValueCollection back,
 * and the context path comes from GetRawUrl. The helpers that can fail catch their own exceptions,
 * log a warning and return null, so callers must handle a null result rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Threading;
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Common.Utilities;
using TypeUtils = AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    public abstract class AHttpRequestReflector
    {
        /// <summary>
        /// Set after the first failure in getUserPrincipal, so later failures on this instance are
        /// logged at Debug rather than Warn.
        /// </summary>
        private bool _reportedUserPrincipalIssue;

        public abstract long GetContentLength(TypeUtils.Marker<IHttpRequest> request);
        public abstract long GetStreamLength(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetPhysicalApplicationPath(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetPhysicalPath(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetRawUrl(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetFilePath(TypeUtils.Marker<IHttpRequest> request);
        public abstract bool GetIsAuthenticated(TypeUtils.Marker<IHttpRequest> request);
        public abstract bool GetIsLocal(TypeUtils.Marker<IHttpRequest> request);
        public abstract bool GetIsSecureConnection(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetPath(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetContentType(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetUrlReferrer(TypeUtils.Marker<IHttpRequest> request);
        public abstract string GetUserHostAddress(TypeUtils.Marker<IHttpRequest> request);
        public abstract string[] GetUserLanguages(TypeUtils.Marker<IHttpRequest> request);

        protected abstract ILogger GetLogger();
        /// <summary>
        /// The header helpers below cast this result to NameValueCollection. Any other collection
        /// type becomes null there, which ends as a caught exception and a null result.
        /// </summary>
        protected abstract IEnumerable GetHeadersObject(TypeUtils.Marker<IHttpRequest> request);
        protected abstract IPrincipal GetUserPrincipalFromRequest(TypeUtils.Marker<IHttpRequest> request);

        public virtual string getServletName(object invokedObject)
        {
            return null;
        }

        public virtual string getClassName(object invokedObject)
        {
            return invokedObject == null || invokedObject.GetType() == null ? null : invokedObject.GetType().FullName;
        }

        public virtual string getSimpleClassName(object invokedObject)
        {
            return invokedObject == null || invokedObject.GetType() == null ? null : invokedObject.GetType().Name;
        }

        /// <summary>
        /// The context path here is whatever GetRawUrl returns for the request, not a separate
        /// application prefix.
        /// </summary>
        public virtual string getContextPath(object requestObject)
        {
            return GetRawUrl(TypeUtils.Marker.Mark<IHttpRequest>(requestObject));
        }

        public virtual string getServletPath(object requestObject)
        {
            return null;
        }

        public virtual IEnumerator<string> getHeaders(object requestObject, string headerName)
        {
            // GetValues returns null when the header is absent, so the GetEnumerator call then
            // throws. The catch turns that, like a header object that is not a
            // NameValueCollection, into a logged warning and a null result.
            try
            {
                return ((IEnumerable<string>)(GetHeadersObject(TypeUtils.Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection).GetValues(headerName)).GetEnumerator();
            }
            catch (Exception exception)
            {
                GetLogger().Warn(exception, "Error reading servlet header");
            }

            return default;
        }

        public virtual string getHeader(object requestObject, string headerName)
        {
            try
            {
                // NameValueCollection.Get joins repeated values of the same header with commas and
                // returns null for an absent name.
                return (GetHeadersObject(TypeUtils.Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection).Get(headerName);
            }
            catch (Exception ex)
            {
                GetLogger().Warn("Problem getting header:" + headerName + ":Exception:" + ex);
            }

            return null;
        }

        public virtual IList<string> getHeaderNames(object requestObject)
        {
            try
            {
                var headersCollection = GetHeadersObject(TypeUtils.Marker.Mark<IHttpRequest>(requestObject)) as NameValueCollection;
                var headers = new List<string>();
                // Null or empty keys are skipped so the list holds only usable names. AllKeys
                // lists each key once, so the result has no duplicates.
                foreach (var headerName in headersCollection.AllKeys) 
                {
                    if (!string.IsNullOrEmpty(headerName))
                    {
                        headers.Add(headerName);
                    }
                }
                return headers;
            }
            catch (Exception exception)
            {
                GetLogger().Warn("Problem getting header names:" + exception);
            }
            return null;
        }

        public virtual string getLocalAddr(object requestObject)
        {
            GetLogger().Warn("getLocalAddr() is not implemented.");
            return "";
        }

        public virtual int getLocalPort(object requestObject)
        {
            GetLogger().Warn("getLocalPort() is not implemented.");
            return 0;
        }

        public virtual int getRemotePort(object requestObject)
        {
            GetLogger().Warn("getRemotePort() is not implemented.");
            return 0;
        }

        /// <summary>
        /// Tries three sources in order and returns the first non-empty name: the request's own
        /// principal, then Thread.CurrentPrincipal, then, on Windows only, the current Windows
        /// identity. If all are empty, or any step throws, the result is null.
        /// </summary>
        public string getUserPrincipal(object requestObject)
        {
            try
            {
                var userPrincipalFromRequest = GetUserPrincipalFromRequest(TypeUtils.Marker.Mark<IHttpRequest>(requestObject));
                if (userPrincipalFromRequest != null && userPrincipalFromRequest.Identity != null)
                {
                    var name = userPrincipalFromRequest.Identity.Name;

                    if (!string.IsNullOrEmpty(name))
                    {
                        return name;
                    }
                }

                var principal = Thread.CurrentPrincipal;
                if (principal != null && principal.Identity != null)
                {
                    var name = principal.Identity.Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        return name;
                    }
                }

                if (OsPlatformUtils.IsWindows)
                {
                    var identity = WindowsIdentity.GetCurrent();
                    var idName = identity?.Name;
                    if (!string.IsNullOrEmpty(idName))
                    {
                        return idName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the first failure on this instance is logged as a warning; repeats drop to
                // Debug so the log is not flooded.
                GetLogger().Log(_reportedUserPrincipalIssue ? LogLevel.Debug : LogLevel.Warn, ex, "Problem getting UserPrincipal");
                _reportedUserPrincipalIssue = true;
            }
            return null;
        }
    }
}
