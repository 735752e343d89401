/*
 * Declares operations on an untyped response object: adding or deleting a cookie, adding a header,
 * and counting EUM cookies.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request {

    public interface IHttpResponseReflector {
        void deleteCookie(Object response, RequestCookie cookie);

        void addCookie(Object response, RequestCookie cookie);

        int getNumberOfEumCookies(Object response);

        void addHeader(Object response, string name, string value);
    }
}
