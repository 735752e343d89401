/*
 * Writes headers and cookies onto an ASP.NET HttpResponse and counts the ADRUM_BT Set-Cookie
 * headers already on it. Both writers first read the private _headersWritten flag and skip the
 * write once it is true. Any exception is caught and sent to a rate-limited warning logger. Cookie
 * data comes from RequestCookie getters, so a wrapped cookie's reflection lookups run here.
 * Private members of HttpResponse and HttpCookie are reached through delegates that are built once
 * and reused.
 */
using AlviRel.Agent.Conf;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading;
using System.Web;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
    /// <summary>
    /// Adds headers and cookies to the response for asp.net
    /// </summary>
	public class ResponseReflector : AHttpResponseReflector, IHttpResponseReflector
    {
        public const string ADRUM_BT = "ADRUM_BT";
        public const string SET_COOKIE = "Set-Cookie";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ws.http.ResponseReflector");
        private static readonly ResponseReflector Instance = new ResponseReflector();
        private static ILogger _exceptionLogger;
        /// <summary>
        /// Created on first use and then reused, this wraps Log in a RateLimitLogger for the
        /// warnings written by the methods below.
        /// </summary>
        private static ILogger ExceptionLogger => LazyInitializer.EnsureInitialized(ref _exceptionLogger, () => new RateLimitLogger(Log, 1, 1000 * 60 * 60));

        internal static ResponseReflector getInstance() { return Instance; }

        static bool _eumAutoHttpOnlyToFalse = false;
        public static bool EumAutoHttpOnlyToFalse
        {
            get => _eumAutoHttpOnlyToFalse;
            // Logs and stores only when the value actually changes.
            set
            {
                if (_eumAutoHttpOnlyToFalse != value)
                {
                    Log.Info($"Auto-set HttOnly to false for EUM on ASP.NET setting updated to {value}");
                    _eumAutoHttpOnlyToFalse = value;
                }
            }
        }

        private static readonly string aspHeadersWritten = "_headersWritten";
        /// <summary>
        /// The getter for the private _headers field is built once. If the field is missing, the
        /// null delegate is what gets cached, so GetHeaders returns null and getNumberOfEumCookies
        /// reports zero.
        /// </summary>
        static Lazy<Func<HttpResponse, NameValueCollection>> _headerGetter = new Lazy<Func<HttpResponse, NameValueCollection>>(
            () =>
            {
                var getter = DynamicMethodUtils.CreateGetterDelegate<NameValueCollection, HttpResponse>("_headers", BindingFlags.NonPublic | BindingFlags.Instance);
                if (getter == null) Log.Error($"Cannot find _headers in the HttpResponse object");
                return getter;
            }, LazyThreadSafetyMode.PublicationOnly);
        private NameValueCollection GetHeaders(HttpResponse owner)
        {
            if (_headerGetter.Value is null) return null;

            return _headerGetter.Value(owner);
        }
        
        private bool checkIfAlreadyWritten(object response)
        {
            // If the lookup does not yield a bool, the cast throws, and the callers' catch blocks
            // turn that into a logged warning.
            return (bool)ReflectionUtility.invokeSimplePropertyOrFieldGetter(response, aspHeadersWritten, false);

        }

        internal void AddCookieToCollection(HttpCookieCollection httpCookies, RequestCookie cookie) 
        {
            // HttpCookieCollection.Get returns the response cookie with this name, adding a new
            // one if none exists, so the values below land on the outgoing cookie.
            HttpCookie responseCookie = httpCookies.Get(cookie.getName());
            responseCookie.Value = cookie.getValue();
            responseCookie.Path = cookie.getPath();
            // A max age of 0 sets Expires to dtEpoch. Any other value except -1 counts seconds
            // from now; for example, 3600 gives an expiry one hour ahead.
            if (cookie.getMaxAge() != -1)
            {
                if (cookie.getMaxAge() == 0)
                {
                    responseCookie.Expires = dtEpoch;
                }
                else
                {
                    responseCookie.Expires = DateTime.Now.Add(new TimeSpan(0, 0, 0, cookie.getMaxAge()));
                }
            }
            //this one attribute of ADRUM cookies needs to be changed for EUM
            if (EumAutoHttpOnlyToFalse && cookie.getName().StartsWith(ADRUM_BT)) 
            {
                responseCookie.HttpOnly = false;
            }
            // The Shareable setter is resolved on the first call and kept in the static field,
            // then every cookie written here is marked shareable.
            DynamicMethodUtils.InitOnceSetterDelegate(ref _setCookieShareable, typeof(HttpCookie), "Shareable", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            _setCookieShareable.Call(responseCookie, true);
        }
        static DynamicMethodUtils.SafeSetterDelegate<HttpCookie, bool> _setCookieShareable;

        public void addHeader(object response, string headerName, string encoded)
        {
            try
            {
                // Unlike addCookie, a response that is not an HttpResponse fails the cast below
                // and ends in the warning log instead of returning quietly.
                if (!checkIfAlreadyWritten(response))
                {
                    HttpResponse httpResponse = (HttpResponse)response;

                    httpResponse.AppendHeader(headerName, encoded);
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.Warn(e, $"Failed to add header {headerName} to response.");
            }
        }
        public override void addCookie(object response, RequestCookie cookie)
        {
            try
            {
                if (!checkIfAlreadyWritten(response))
                {
                    HttpResponse httpResponse_ = response as HttpResponse;
                    if (httpResponse_ == null)
                    {
                        return;
                    }
                    AddCookieToCollection(httpResponse_.Cookies, cookie);

                }

            }
            catch (Exception e)
            {
                ExceptionLogger.Warn(e, $"Failed to add cookie {cookie.getName()} to response.");
            }
        }


        /// <summary>
        /// Returns 0 for a response that is not an HttpResponse, a missing header collection, no
        /// Set-Cookie values, or any exception.
        /// </summary>
        public int getNumberOfEumCookies(object response_)
        {
            HttpResponse response = response_ as HttpResponse;

            if (response == null) 
            {
                return 0;
            }

            try
            {
                var headers = this.GetHeaders(response);

                if (headers is null) return 0;

                var cookieHeaders = headers.GetValues(ResponseReflector.SET_COOKIE);

                if (cookieHeaders is null) return 0;

                var eumCookieCount = 0;
                // Each Set-Cookie value starting with ADRUM_BT counts once; for example,
                // "ADRUM_BT1=a" and "sid=b" give 1.
                foreach (var cookieHeader in cookieHeaders)
                {
                    if (cookieHeader != null && cookieHeader.StartsWith(ResponseReflector.ADRUM_BT)) eumCookieCount++;
                }

                return eumCookieCount;
            }
            catch (Exception e)
            {
                ExceptionLogger.Warn(e, $"Error reading cookies from EUM response");
            }

            return 0;
        }
    }
}
