/*
 * Base for writing cookies to an HTTP response: subclasses implement addCookie, and deleteCookie
 * reuses it.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    public abstract class AHttpResponseReflector
    {
        protected static readonly DateTime dtEpoch = new DateTime(1970, 1, 1);

        public abstract void addCookie(object response, RequestCookie cookie);

        /// <summary>
        /// Deletes by sending the same cookie again with max age zero; the passed cookie object
        /// itself is changed.
        /// </summary>
        public void deleteCookie(object response, RequestCookie cookie)
        {
            cookie.setMaxAge(0);
            addCookie(response, cookie);
        }
    }
}
