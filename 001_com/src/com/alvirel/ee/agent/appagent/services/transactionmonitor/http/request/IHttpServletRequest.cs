/*
 * Declares the request reads that ServletRequestIntfAccessor forwards one for one. Each matches a
 * reflector method with the request argument dropped, so an object implementing it can be read
 * without reflection. Every member is a read except setAttribute.
 */
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
    /// <summary>
    /// A request object that answers for itself what the request reflectors otherwise read from it;
    /// ServletRequest reads such a request through ServletRequestIntfAccessor.
    /// </summary>
    public interface IHttpServletRequest
    {
        string getHost();
        int getPort();
        int getContentLength();
        string getURI();
        string getURL();
        string getScheme();
        string getSessionID();
        string getUserPrincipal();
        string getHTTPMethod();
        string getRemoteUser();
        string getLocalAddr();
        int getLocalPort();
        string getRemoteAddr();
        int getRemotePort();
        string getPathInfo();
        string getContextPath();
        string getQueryString();
        string getServletPath();
        ADHashSet<string> getParamNames();
        ADMap<string, string[]> getParamMap();
        IList<RequestCookie> getCookies();
        IList<string> getHeaderNames();
        IEnumerator<string> getAllSessionKeysAsEnum();
        ADMap<string, string> getPostBackData();
        /// <summary>
        /// Returns an array, so one parameter can carry several values, while getHeader and
        /// getAttribute each give a single string.
        /// </summary>
        string[] getParameterValues(string name);
        string getSessionObject(string sessionKey);
        string getSessionObjectIfString(string sessionKey);
        string getAttribute(string attributeKey);
        string getHeader(string headerName);
        /// <summary>
        /// The only member that changes the request; the accessor logs just the name at trace level
        /// before calling it, never the value.
        /// </summary>
        void setAttribute(string name, object value);
    }
}
