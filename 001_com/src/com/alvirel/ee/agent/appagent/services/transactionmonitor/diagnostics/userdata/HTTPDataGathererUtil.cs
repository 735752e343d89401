/*
 * Static helpers copy request data from a ServletRequest into maps the caller supplies. They cover
 * HTTP parameters (each name's values merged into one string), post-back data when the agent runs
 * on .NET, cookies filtered by a set of names, and headers stored under a prefixed key. Every
 * method fills its map in place with put. The overloads that take no filter build the full name
 * set from the request and hand it to the filtering version.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{
    public class HTTPDataGathererUtil
    {
        /// <summary>
        /// Collects http parameters and adds them to the given map.
        /// If the servletRequest is null use paramsForStruts
        /// </summary>
        public static void gatherAllHTTPParameters(ADMap<string, string> httpParams, ADMap<string, string[]> paramsForStruts,
            ServletRequest servletRequest, IAgentProperties agentProperties, ILogger logger) {
            logger.Debug("collecting all http parameters");
            // A present request is the only source used. paramsForStruts is then ignored even when
            // it holds entries.
            if (servletRequest != null) {
                ADHashSet<string> paramenterNames = servletRequest.getHttpParamNames();
                if (paramenterNames != null) {
                    foreach (string parameterKey in paramenterNames)
                    {
                        string[] parameterValues = servletRequest.getParameterValues(parameterKey);

                        logger.Debug($"adding parameter name [{parameterKey}] value {parameterValues}");
                        // All values for one name become a single string via
                        // convertToCommaSeparateString. This keeps the map at one string per
                        // parameter name.
                        httpParams.put(parameterKey, StringOperations.convertToCommaSeparateString(parameterValues));
                    }
                }
                else {
                    logger.Debug("No http params found");
                }
            }
            else if (paramsForStruts != null && paramsForStruts.Count > 0) {
                var enumerator = paramsForStruts.Keys.GetEnumerator();
                while (enumerator.MoveNext()) {
                    var parameterKey = Convert.ToString(enumerator.Current);
                    // Struts values are already arrays keyed by name. Each array is flattened with
                    // arrayToString before it is stored.
                    httpParams.put(parameterKey,
                        CollectionHelper.arrayToString<string>(paramsForStruts.get(parameterKey)));
                }
            }

            // This runs after either branch, including when neither source gave parameters. Its
            // entries are merged into the same httpParams map.
            addPostBackData(servletRequest, httpParams, agentProperties);
        }

        public static void addPostBackData(ServletRequest servletRequest, ADMap<string, string> httpParams, IAgentProperties agentProperties) {
            // this is supported only for dotnet
            if (agentProperties.isDotNet()) {
                // The request reflector reads post-back data from the underlying request object. A
                // null result leaves httpParams unchanged.
                ADMap<string, string> postbackDataMap = servletRequest.getRequestReflector().getPostBackData(servletRequest.getRequest());
                if (postbackDataMap != null) {
                    CollectionHelper.putAll(httpParams, postbackDataMap);
                }
            }
        }

        /// <summary>
        /// Only cookies whose names are in cookiesNeeded are copied. If the request holds several
        /// cookies with the same name, each put replaces the previous value, so the last one is
        /// kept.
        /// </summary>
        public static void gatherAllCookies(ADMap<string, string> cookies, ADHashSet<string> cookiesNeeded, ServletRequest servletRequest, ILogger logger) {
            // The guard skips building the interpolated debug strings when debug logging is off.
            if (logger.IsDebugEnabled) {
                logger.Debug($"collecting cookies{cookiesNeeded}");
            }
            foreach (RequestCookie cookie in servletRequest.getCookies()) {
                if (cookiesNeeded.contains(cookie.getName())) {
                    if (logger.IsDebugEnabled) {
                        logger.Debug($"adding parameter name [{cookie.getName()}] value [{cookie.getValue()}]");
                    }
                    cookies.put(cookie.getName(), cookie.getValue());
                }
            }
        }

        public static void gatherAllCookies(ADMap<string, string> cookies, ServletRequest servletRequest, ILogger logger)
        {
            // Every cookie name in the request goes into the set, so the filtering overload passes
            // all cookies through.
            ADHashSet<string> cookiesNeeded = new ADHashSet<string>();
            foreach (RequestCookie cookie in servletRequest.getCookies()) {
                cookiesNeeded.add(cookie.getName());
            }
            gatherAllCookies(cookies, cookiesNeeded, servletRequest, logger);
        }

        public static void gatherAllHeadersWithPrefix(ADMap<string, string> headers, ServletRequest servletRequest, string prefix, ILogger logger) {
            // The filter set is built from all header names the request reports, so every header
            // is collected.
            gatherAllHeadersWithPrefix(new ADHashSet<string>(servletRequest.getHeaderNames()), headers, servletRequest, prefix, logger);
        }

        public static void gatherAllHeadersWithPrefix(ADHashSet<string> headersNeeded, ADMap<string, string> headers, ServletRequest servletRequest, string prefix, ILogger logger) {
            if (logger.IsDebugEnabled) {
                logger.Debug($"collecting headers{headersNeeded}");
            }
            foreach (string header in headersNeeded) {
                string headerValue = servletRequest.getHeader(header);
                if (logger.IsDebugEnabled) {
                    logger.Debug($"adding header name [{prefix}{header}] value [{headerValue}]");
                }
                // The stored key is prefix plus header name. For example, prefix "req_" and header
                // "Host" give the key "req_Host", which separates these entries from others in the
                // same map.
                headers.put(prefix + header, headerValue);
            }
        }
    }
}
