using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.csspecific.collections;
using System.Text;
using Log = AlviRel.Log.LazyLogger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    /// <summary>
    /// This class injects meta data into the response sent to the end user. The metadata is used by various EUM 
    /// scripts when building EUM requests sent by the agent to the controller.
    /// </summary>
    public class EUMMetadataInjector
    {
        /// <summary>
        /// Stands in for the footer attribute value, so the footer text is built when the page
        /// renders the attribute, not when the attribute is set.
        /// </summary>
        internal class FooterDelegate
        {
            private const string ERROR_FOOTER_MESSAGE = "<!-- AlviRel EUM footer goes here. Error: No Transaction. -->";

            private readonly string clientRequestGUID;
            private readonly ITransactionMonitor transactionMonitor;

            public FooterDelegate(string clientRequestGUID,
                ITransactionMonitor transactionMonitor)
            {
                this.clientRequestGUID = clientRequestGUID;
                this.transactionMonitor = transactionMonitor;
            }

            /// <summary>
            /// Rendering calls this; it yields the real footer only while the current EUM context
            /// still carries the GUID this delegate was created with, and the error comment
            /// otherwise.
            /// </summary>
            public override string ToString()
            {
                IEndUserDataContext curEum = transactionMonitor.getEUMContext();
                /*
                 * We can proceed to generate a footer only if our client GUID tag matches the current CTC's client GUID.
                 * Otherwise, this object may have been set as attribute during injection, but the call to generate
                 * the footer has been invoked after it has been popped off the CTC stack - resulting in a null CTC.
                 * By validating the client GUID tag, we ensure that this object is still being invoked within the context
                 * of its active CTC.
                 */
                if (clientRequestGUID.Equals(curEum.getClientRequestGUID()))
                {
                    // The context is notified before the footer is generated, so generation sees
                    // the about-to-inject state.
                    curEum.notifyAboutToInjectFooter();
                    return curEum.generateFooter(null).ToString();
                }

                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FooterDelegate called in the wrong state: current thread's EUMContext is no longer in " +
                                 "the request in which the delegate was created.");
                }
                return ERROR_FOOTER_MESSAGE;
            }
        }

        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration;
        private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor;
        private readonly com.alvirel.ee.util.csspecific.collections.ADMap<string, System.Text.StringBuilder> subCookieBuilders;
        private int nAjaxResponseHeadersWritten;

        /// <summary>
        /// This flag keeps track of whether we have injected the header attribute for the current call.
        /// </summary>
        private bool injectedHeaderAttribute;

        /// <summary>
        /// The only states that need to be reset when a transaction completes are:
        /// - <see cref="subCookieBuilders"/> gets cleared out
        /// - <see cref="nAjaxResponseHeadersWritten"/> gets set to 0
        /// - <see cref="injectedHeaderAttribute"/> gets set to false
        /// Consequently, if the values of the http browser request and response objects' functions, the agentEUMConfiguration, 
        /// and the transactionMonitor were to change, no harm would be done. Therefore, we do not care that different threads
        /// could be calling these functions at the same time.
        /// Note that a thread pool running transactions might allow for this instance to be created by one thread but used by
        /// a different thread later, which means that thread safety is important. However, no two threads will ever use this 
        /// class at the same time because it would be used by different transactions.
        /// </summary>
        public EUMMetadataInjector(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor) : this(agentEUMConfiguration, transactionMonitor, 0)
        {
        }

        /// <summary>
        /// This exists to facilitate testing of the class and to be able to pass in the number of headers that have
        /// already been written.
        /// </summary>
        protected internal EUMMetadataInjector(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor, int nAjaxResponseHeadersWritten)
        {
            this.agentEUMConfiguration = agentEUMConfiguration;
            this.transactionMonitor = transactionMonitor;
            this.nAjaxResponseHeadersWritten = nAjaxResponseHeadersWritten;
            this.subCookieBuilders = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, System.Text.StringBuilder>();
        }

        /// <summary>
        /// This exists to facilitate testing of the class with a given cookie consent setting.
        /// </summary>
        protected internal EUMMetadataInjector(com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.AgentEUMConfiguration agentEUMConfiguration, com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor, bool cookieConsentRequired)
        {
            this.agentEUMConfiguration = agentEUMConfiguration;
            this.transactionMonitor = transactionMonitor;
            this.agentEUMConfiguration.setCookieConsentRequired(cookieConsentRequired);
            this.subCookieBuilders = new com.alvirel.ee.util.csspecific.collections.ADHashMap<string, System.Text.StringBuilder>();
        }

        /// <summary>
        /// Injects a request attribute that can be used later in the response to print out EUM metadata.
        /// </summary>
        public virtual void tryInjectMetadata_attributeDelegate(string transactionEntryPointType, object request, 
            string clientRequestGUID, IHttpRequestReflector requestReflector)
        {
            // A null request, or an entry point type for which attribute injection is off, sets no
            // attributes at all.
            if (request != null && agentEUMConfiguration.getAttributeInjectionConfig().isEnabledForServlet(transactionEntryPointType))
            {
                // The header attribute is skipped once injectedHeaderAttribute is true, but the
                // footer delegate below is replaced on every call.
                if (!injectedHeaderAttribute)
                {
                    requestReflector.setAttribute(request, "AlviRel_JS_HEADER", agentEUMConfiguration.getInjectedJS());
                }
                FooterDelegate delFoot = new FooterDelegate(clientRequestGUID, transactionMonitor);
                requestReflector.setAttribute(request, "AlviRel_JS_FOOTER", delFoot);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first false: request and reflector present, cookies
        /// enabled, consent given, then the user agent filter.
        /// </summary>
        internal virtual bool okayToWriteCookie(object request, IHttpRequestReflector requestReflector)
        {
            if (request == null || requestReflector == null)
            {
                return false;
            }
            //Check if cookie is enabled
            if (!agentEUMConfiguration.isCookieEnabled())
            {
                return false;
            }

            bool cookieConsentRequired = agentEUMConfiguration.isCookieConsentRequired();
            /*
            * The user's consent to set cookie info in the browser comes from javascript as an allow_bt_cookie request
            * cookie. If that cookie is present, its value decides; if it is missing, the cookie is only sent when
            * consent is not required.
            */
            if (!checkCookieConsent(request, requestReflector, cookieConsentRequired))
            {
                return false;
            }

            // With filtering off, any user agent may receive the cookie, including a missing one.
            if (!agentEUMConfiguration.isUserAgentFilteringEnabled())
            {
                return true;
            }

            string userAgent = getUserAgentString(request, requestReflector);
            System.Collections.Generic.IList<string> userAgentWhiteList = agentEUMConfiguration.getUserAgentWhiteList();
            // An empty or missing User-Agent matches no pattern, so it falls through to false
            // whenever filtering is on.
            if (StringOperations.isNotEmpty(userAgent))
            {
                foreach (string userAgentPattern in userAgentWhiteList)
                {
                    // This is a plain substring test, so a pattern "Chrome" matches any User-Agent
                    // that contains it; an empty pattern matches every non-empty User-Agent.
                    if (userAgent.Contains(userAgentPattern))
                    {
                        return true;
                    }
                }
            }

            if (logger.IsDebugEnabled)
			{
				logger.Debug($"Not to send response cookie because none of the pattern in {com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString(com.alvirel.ee.util.collections.CollectionHelper.collectionToArray<string>(userAgentWhiteList, new string[userAgentWhiteList.Count]))} is found in the request User-Agent string [{userAgent}] ");
			}
            return false;
        }

        /// <summary>
        /// A configured limit of 0 means unlimited. Otherwise a cookie is allowed only while the
        /// count is below the limit; with a limit of 3, counts 0 to 2 pass and 3 is refused.
        /// </summary>
        internal virtual bool isWithinCookieLimits(object response, IHttpResponseReflector responseReflector)
        {
            int limit = agentEUMConfiguration.getMaxNumCookiesInResponse();
            if (limit == 0)
            {
                return true; // this indicates no limit.
            }
            int currentNumCookies = responseReflector.getNumberOfEumCookies(response);
            if (currentNumCookies < limit)
            {
                return true;
            }
            logger.Debug($"Exceeded cookie limit of [{limit}] as number of TorleLin cookies on response is {currentNumCookies}");
            return false;
        }

        /// <summary>
        /// Check if user has given his/her consent for us to set a cookie in the response
        /// </summary>
        private bool checkCookieConsent(object request, IHttpRequestReflector requestReflector,
            bool isCookieConsentRequired)
        {
            // The first cookie named allow_bt_cookie decides, and later duplicates are ignored.
            System.Collections.Generic.IList<RequestCookie> requestCookies = requestReflector.getCookies(request);
            if (requestCookies != null)
            {
                foreach (RequestCookie requestCookie in requestCookies)
                {
                    if (requestCookie != null)
                    {
                        if (("allow_bt_cookie").Equals(requestCookie.getName()))
                        {
                            // safeParseBoolean accepts only "True" or "False" in any case, with
                            // surrounding spaces allowed; any other value, or a null value,
                            // gives false.
                            return StringOperations.safeParseBoolean(requestCookie.getValue(), false);
                        }
                    }
                }
            }
            //if allow_bt_cookie isnt found in the request, return based on whether allow_bt_cookie is required or not.
            return !isCookieConsentRequired;
        }

        private string getUserAgentString(object request, IHttpRequestReflector requestReflector)
        {
            //Try the capitalized header name first and fall back to the lower-case one.
            string userAgent = requestReflector.getHeader(request, "User-Agent");
            if (StringOperations.isNotEmpty(userAgent))
            {
                return userAgent;
            }
            // The lower-case name is tried only when the first lookup is null or empty, and its
            // result can itself be null.
            return requestReflector.getHeader(request, "user-agent");
        }

        /// <summary>
        /// Writes the EUM metadata as a response header for Ajax requests (or always, if so configured) and as a
        /// sub-cookie for other non-mobile requests, as long as the cookie limits allow it.
        /// </summary>
        public virtual void tryInjectMetadata_responseHeader(string value, object request, object response, bool ajaxRequest, bool useSecureCookies, string cookieName,
            IHttpRequestReflector requestReflector, IHttpResponseReflector responseReflector, bool isMobileRequest, bool okayToWriteCookie)
        {
            if ((request == null) || (response == null))
            {
                return;
            }

            if ((requestReflector == null) || (responseReflector == null))
            {
                logger.Debug($"Will not write cookies - request: {request}, response: {response}, " +
                             $"requestReflector: {requestReflector}, responseReflector: {responseReflector}");

                return;
            }

            // We will add the message if this is an Ajax request or if we're told to always add EUM headers
            if (alwaysAddXHRHeaders() || ajaxRequest)
            {
                writeEumHttpHeader(value, response, responseReflector);
            }

            // Ajax and mobile requests never get the sub-cookie; the limit is checked last, so the
            // response is only inspected once the other conditions hold.
            if (!ajaxRequest && !isMobileRequest && okayToWriteCookie && isWithinCookieLimits(response, responseReflector))
            {
                // The value is added to this transaction's builder before the cookie is written,
                // so each write sends every value collected so far for this cookie name.
                addSubCookie(request, value, cookieName, requestReflector);
                writeEUMCookie(response, useSecureCookies, cookieName, responseReflector);
            }
        }

        internal virtual bool alwaysAddXHRHeaders()
        {
            return agentEUMConfiguration.alwaysAddXHRHeaders();
        }

        internal virtual void writeEumHttpHeader(string value, object response, IHttpResponseReflector responseReflector)
        {
            // Header names carry a running index, ADRUM_0, ADRUM_1 and so on, so repeated headers
            // in one transaction do not overwrite each other; reset() starts it again at 0.
            responseReflector.addHeader(response, "ADRUM_" + nAjaxResponseHeadersWritten, value);
            ++nAjaxResponseHeadersWritten;
        }

        internal virtual void addSubCookie(object request, string value, string cookieName, IHttpRequestReflector requestReflector)
        {
            if (!subCookieBuilders.containsKey(cookieName))
            {
                subCookieBuilders.put(cookieName, new StringBuilder());
            }

            StringBuilder curSubCookieBuilder = subCookieBuilders.@get(cookieName);
            // Only the first value for a cookie name gets the "R:" prefix. The Referer is stored
            // as its length, so a 42-character Referer gives "R:42|".
            if (curSubCookieBuilder.Length == 0)
            {
                string hName = hashCookieName(requestReflector.getHeader(request,
                    "Referer"));
                curSubCookieBuilder.Append("R").Append(":").
                    Append(hName).Append("|");
            }
            // Each value ends in "|". For example "R:42|a|b|" is later sent as "R:42|a|b".
            curSubCookieBuilder.Append(value).Append("|");
        }

        internal virtual void writeEUMCookie(object response, bool useSecureCookies,
            string cookieName,IHttpResponseReflector responseReflector)
        {
            StringBuilder curSubCookieBuilder = subCookieBuilders.@get(cookieName);
            // Drops the trailing "|". This assumes addSubCookie has already made a non-empty
            // builder for this name.
            string cookieValue = StringOperations.builderSubstr(curSubCookieBuilder,
                curSubCookieBuilder.Length - 1);
            addCookieToResponse(response, cookieName, cookieValue, useSecureCookies, responseReflector);
        }

        public virtual void addCookieToResponse(object response, string cookieName, string cookieValue,
            bool useSecureCookies, IHttpResponseReflector responseReflector)
        {
            RequestCookie respCookie = new RequestCookie(cookieName, cookieValue);
            // The 30 here is passed as the max age, so the cookie is meant to last only briefly in
            // the browser.
            respCookie.setMaxAge(30);
            respCookie.setSecure(useSecureCookies);
	        // Scope the cookie to the root path so that it does not depend on the specific context.
	        respCookie.setPath("/");
            responseReflector.addCookie(response, respCookie);
        }

        private string hashCookieName(string name)
        {
            // A null Referer gives "0", and any other gives its character count, so an empty
            // Referer also gives "0".
            return name==null ?"0" : Convert.ToString(name.Length);
        }
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMMetadataInjector");
        /// <summary>
        /// This flag is static, so only the first null-name occurrence in the process is logged as
        /// a warning; later ones are logged at debug level.
        /// </summary>
        private static bool loggedNullCookieNameOnce = false;
        public virtual com.alvirel.ee.util.csspecific.collections.ADMap<string, System.Text.StringBuilder> getSubCookieBuilders()
        {
            return subCookieBuilders;
        }

        /// <summary>
        /// Deletes every cookie on the request whose name matches the given pattern. See also [EUM-16186]
        /// </summary>
        public virtual void deleteStaleMetadataCookies(object request, object response, com.alvirel.ee.util.stringop.StringRegexOperations.Matcher cookieRegex,
            bool useSecureCookies, IHttpRequestReflector requestReflector, IHttpResponseReflector responseReflector)
        {
            // Cookies with no name are skipped, and only one log line is written per call, however
            // many there are.
            bool noname = false;
            System.Collections.Generic.IList<RequestCookie> cookies = requestReflector.getCookies(request);
            if (cookies != null && cookies.Count > 0)
            {
                foreach (RequestCookie ck in cookies)
                {
                    if ((ck == null) || (ck.getName() == null))
                    {
                        noname = true;
                    }
                    else
                    {
                        if (cookieRegex.reset(ck.getName()).matches())
                        {
                            // Path and Secure are set to match how addCookieToResponse wrote the
                            // cookie, so the deletion targets that same cookie.
                            ck.setPath("/");
                            ck.setSecure(useSecureCookies);
                            responseReflector.deleteCookie(response, ck);
                        }
                    }
                }
            }

            if (noname)
            {
                string message = "Cookie cannot be matched as the name is null";
                if (loggedNullCookieNameOnce)
                {
                    logger.Debug(message);
                }
                else
                {
                    logger.Warn(message);
                    loggedNullCookieNameOnce = true;
                }
            }

        }
        /// <summary>
        /// Clears the per-transaction state so the same instance can serve the next transaction.
        /// </summary>
        public virtual void reset()
        {
            nAjaxResponseHeadersWritten = 0;
            injectedHeaderAttribute = false;
            subCookieBuilders.clear();
        }
    }
}
