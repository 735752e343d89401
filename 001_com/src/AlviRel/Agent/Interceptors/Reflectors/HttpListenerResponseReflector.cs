/*
 * Writes headers and cookies onto an HttpListenerResponse, and counts the response's cookies whose
 * names start with ADRUM_BT, for callers that hold the response only as an object. getInstance
 * hands out a single shared instance. Each method first checks that the object really is an
 * HttpListenerResponse; if not, it does nothing or returns 0. Failures are caught and never
 * rethrown, and each kind of failure is logged as a warning only the first time it happens on an
 * instance.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using System.Net;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    class HttpListenerResponseReflector : AHttpResponseReflector, IHttpResponseReflector
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.ws.http.HttpListenerResponseReflector");
        private static readonly HttpListenerResponseReflector Instance = new HttpListenerResponseReflector();

        /// <summary>
        /// Set once the first header failure is logged, so later failures stay silent; the two
        /// flags below do the same for cookies and for counting.
        /// </summary>
        private bool _loggedAddHeaderFailed = false;
        private bool _loggedAddCookieFailed = false;
        private bool _loggedCountCookiesFailed = false;

        internal static HttpListenerResponseReflector getInstance()
        {
            return Instance;
        }

        public void addHeader(object response, string name, string value)
        {
            try
            {
                // Any other response type is ignored without logging.
                if (response is HttpListenerResponse listenerResponse)
                {
                    listenerResponse.AppendHeader(name, value);
                }
            }
            catch (Exception e)
            {
                if (!_loggedAddHeaderFailed)
                {
                    _loggedAddHeaderFailed = true;
                    Log.Warn("Adding the header, " + name + ", failed: " + e.StackTrace);
                }
            }
        }

        public override void addCookie(object response, RequestCookie cookie)
        {
            try
            {
                if (!(response is HttpListenerResponse httpListenerResponse))
                {
                    return;
                }
                var httpCookie = new Cookie(cookie.getName(), cookie.getValue())
                {
                    Path = cookie.getPath()
                };

                // A max age of -1 leaves Expires unset, and 0 sets it to the base-class dtEpoch
                // value. Any other value is read as seconds from now in local time, so 3600
                // expires one hour after this call and -5 lands five seconds in the past.
                if (cookie.getMaxAge() != -1)
                {
                    if (cookie.getMaxAge() == 0)
                    {
                        httpCookie.Expires = dtEpoch;
                    }
                    else
                    {
                        httpCookie.Expires = DateTime.Now.Add(new TimeSpan(0, 0, 0, cookie.getMaxAge()));
                    }
                }

                httpListenerResponse.AppendCookie(httpCookie);
            }
            catch (Exception e)
            {
                if (!_loggedAddCookieFailed)
                {
                    _loggedAddCookieFailed = true;
                    Log.Warn("Adding the cookie, " + cookie.getName() + ", failed: " + e.StackTrace);
                }
            }
        }

        public int getNumberOfEumCookies(object response)
        {
            try
            {
                if (!(response is HttpListenerResponse httpListenerResponse))
                {
                    return 0;
                }
                // Appended cookies are kept in the Cookies collection until the headers are sent.
                int cookieCnt = 0;
                // Counts matches in the Cookies collection; entries that are null or have a null
                // name are skipped.
                foreach (Cookie c in httpListenerResponse.Cookies)
                {
                    if (c != null && c.Name != null && c.Name.StartsWith("ADRUM_BT"))
                    {
                        cookieCnt++;
                    }
                }

                // GetValues returns null when no Set-Cookie header exists, giving the cookie count.
                var vals = httpListenerResponse.Headers.GetValues("Set-Cookie");
                if (vals == null)
                {
                    return cookieCnt;
                }

                int cnt = 0;
                foreach (var val in vals)
                {
                    if (val != null && val.StartsWith("ADRUM_BT"))
                    {
                        cnt++;
                    }
                }
                // A cookie may be seen in the collection, in the Set-Cookie headers, or in both,
                // so the larger of the two counts is returned rather than their sum: 1 in the
                // collection and 2 in the headers gives 2.
                return Math.Max(cnt, cookieCnt);
            }
            catch (Exception e)
            {
                if (!_loggedCountCookiesFailed)
                {
                    _loggedCountCookiesFailed = true;
                    Log.Warn("Counting EUM cookies failed: " + e.StackTrace);
                }
                return 0;
            }
        }
    }
}
