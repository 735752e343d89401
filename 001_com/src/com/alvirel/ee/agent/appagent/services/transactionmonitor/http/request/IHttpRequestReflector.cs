/*
 * Reads HTTP request details from requests passed as plain object, so each implementation decides
 * which concrete request type it handles. Values come back as strings, ints or collections:
 * address parts, ports, parameters, cookies, header names, session values, post-back data and
 * attributes. It extends IBasicRequestReflector, adding these members to that contract.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{

    public interface IHttpRequestReflector : IBasicRequestReflector
    {
        /// <summary>
        /// The first three members take the invoked object, not the request, and describe its class
        /// or servlet.
        /// </summary>
        string getClassName(object invokedObject);
        string getSimpleClassName(object invokedObject);
        string getServletName(object invokedObject);
        string getHost(object request);
        int getPort(object request);
        int getContentLength(object request);
        string getURI(object request);
        string getURL(object request);
        string getScheme(object request);
        string getSessionID(object request);
        string getUserPrincipal(object request);
        string getHTTPMethod(object request);
        string getRemoteUser(object request);
        string getLocalAddr(object request);
        int getLocalPort(object request);
        string getRemoteAddr(object request);
        int getRemotePort(object request);
        string getPathInfo(object request);
        string getContextPath(object request);
        string getQueryString(object request);
        string getServletPath(object request);

        /// <summary>
        /// Returns an array because one parameter name can carry several values.
        /// </summary>
        string[] getParameterValues(object request, string name);

        ADHashSet<string> getParamNames(object request);

        ADMap<string, string[]> getParamMap(object request);

        IList<RequestCookie> getCookies(object request);
        IList<string> getHeaderNames(object request);

        string getSessionObject(object request, string sessionKey);
        string getSessionObjectIfString(object request, string sessionKey);

        IEnumerator<string> getAllSessionKeysAsEnum(object request);

        ADMap<string, string> getPostBackData(object request);

        /// <summary>
        /// Stores any object as the value, while getAttribute hands values back as string.
        /// </summary>
        void setAttribute(object requestObject, string name, object value);
        string getAttribute(object request, string attributeKey);
    }
}
