/*
 * Collects HTTP request data from a servlet request, or from a Struts parameter map when no
 * servlet request is given, and later copies it into a RequestSegmentData through fillRsd. The
 * data covers parameters, headers, session keys, cookies, URL, session id and user principal. The
 * public constructor does all the collecting by calling gatherData, so every field is final by the
 * time fillRsd or a getter is called. gatherData walks the configs in order: for each enabled
 * config it adds the config's cookie, header and session-key names to sets that persist across
 * configs, then fetches those values and scrubs. Headers and session keys go into the same
 * httpParams map as request parameters, told apart by key prefixes. Configs that qualify for
 * analytics are collected into one list and handed to the analytics collector in a single call
 * after the loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.agent.util.expression.eval;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{
    /// <summary>
    /// Gathers HTTP specific data for the provided servlet request and uses passed in configuration to determine what
    /// data must be collected.
    /// </summary>
    public class HTTPDataGatherer : IRequestDataGatherer
    {
        /// <summary>
        /// One logger for all instances; LOGGER_CONTEXT is a compile-time constant, so this static
        /// initializer can use it even though it is declared below.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger(LOGGER_CONTEXT);

        /// <summary>
        /// Empty instance of HTTPDataGatherer that can be used by other classes that don't want maintain their own Empty instances of the same.
        /// </summary>
        public static readonly HTTPDataGatherer EMPTY_HTTP_GATHERER = new HTTPDataGatherer(AgentCollectionHelper.emptyMap<String, String>(), AgentCollectionHelper.emptyMap<String, String>(), null, null, null);
        public const String LOGGER_CONTEXT = "com.alvirel.HTTPDataGatherer";
        /// <summary>
        /// Matched only against the name of the first requested parameter; see
        /// populateNeededDataForConfig.
        /// </summary>
        public const String PARAM_WILD_CARD = "*";
        /// <summary>
        /// Header values are stored in httpParams under this prefix plus the header name, so header
        /// "User-Agent" becomes key "Header-User-Agent".
        /// </summary>
        public const String HEADER_PREFIX = "Header-";
        public const String HEADER_EMPTY_PREFIX = "";
        /// <summary>
        /// Session values share httpParams with parameters and headers, so a session key "cart" is
        /// stored as "SessionKey-cart" to keep it apart.
        /// </summary>
        public const String SESSION_KEY_PREFIX = "SessionKey-";
        /// <summary>
        /// A requested parameter with this exact name triggers postback-data collection instead of
        /// a normal parameter lookup.
        /// </summary>
        public const String ASP_DOTNET_POSTBACK_DATA_PARAM = "AD_ASP_DOT_NET_POSTBACK";

        public const String PARAM_KEY_PREFIX = "Param-";
        public const String HTTP_KEY_PREFIX = "HTTP-";
        private readonly SensitiveDataScrubber scrubber;
        /// <summary>
        /// May be null; parameters then come from paramsForStruts, and URL, session id, cookies,
        /// headers and session keys are not gathered.
        /// </summary>
        private ServletRequest servletRequest;
        private ADMap<String, String[]> paramsForStruts;
        /// <summary>
        /// Holds request parameters keyed by display name, plus prefixed header and session-key
        /// entries; the private constructor replaces this initial map with the one it is given.
        /// </summary>
        private ADMap<String, String> httpParams = new ADHashMap<String, String>();

        // http cookies
        private ADMap<String, String> cookies;
        private String url;
        private String sessionID;
        /// <summary>
        /// Filled at most once per gatherer: later configs skip principal lookup once it is
        /// non-empty.
        /// </summary>
        private String userPrincipal;
        private AnalyticsConfigState analyticsConfigState;

        /// <summary>
        /// Stores the given values without gathering anything and leaves scrubber null;
        /// EMPTY_HTTP_GATHERER uses it with empty maps and null strings.
        /// </summary>
        private HTTPDataGatherer(ADMap<String, String> httpParams, ADMap<String, String> cookies, String url, String sessionID, String userPrincipal)
        {
            this.httpParams = httpParams;
            this.cookies = cookies;
            this.url = url;
            this.sessionID = sessionID;
            this.userPrincipal = userPrincipal;
            scrubber = null;
        }

        /// <summary>
        /// Creates a gatherer and collects the data required by the given configs
        /// </summary>
        /// <param name="analyticsConfigState"></param>
        /// <param name="analyticsCollector"></param>
        /// <param name="scrubber"></param>
        /// <param name="transactionContext"></param>
        /// <param name="gathererConfig"></param>
        /// <param name="servletRequest"></param>
        /// <param name="paramsForStruts"></param>
        public HTTPDataGatherer(AnalyticsConfigState analyticsConfigState, IAnalyticsCollector analyticsCollector, SensitiveDataScrubber scrubber, ICurrentTransactionContext transactionContext, IList<HTTPRequestDataGathererConfig> gathererConfig, ServletRequest servletRequest, ADMap<String, String[]> paramsForStruts)
        {
            this.analyticsConfigState = analyticsConfigState;
            this.servletRequest = servletRequest;
            this.paramsForStruts = paramsForStruts;
            this.scrubber = scrubber;
            // Must run last, because gatherData reads servletRequest, paramsForStruts, scrubber
            // and analyticsConfigState, which are assigned just above.
            gatherData(transactionContext, analyticsCollector, gathererConfig);
        }

        public virtual void fillRsd(CurrentSegmentData csd, RequestSegmentData rsd)
        {
            // Copies whatever the constructor gathered; values from configs that ran later
            // overwrite earlier ones because url, sessionID and map entries are shared across
            // configs.
            rsd.setURL(url);
            rsd.setSecurityID(userPrincipal);
            rsd.setHttpSessionID(sessionID);
            rsd.setCookies(NameValuePair.convertMap(cookies));
            rsd.setHttpParameters(NameValuePair.convertMap(httpParams));
        }

        /// <summary>
        /// Collects all data (including HTTP request param, session keys, cookies, headers, URL, session id and user principal)
        /// for given configs
        /// Collected data is scrubbed to remove any sensitive data.
        /// </summary>
        private void gatherData(ICurrentTransactionContext transactionContext, IAnalyticsCollector analyticsCollector, IList<HTTPRequestDataGathererConfig> gatherersConfig)
        {
            // skip data collection when it is disabled in the security configuration
            if (SecurityConfig.getInstance().isHttpDataGathererDisabled())
            {
                // Returning here leaves httpParams as an empty map and cookies, url, sessionID and
                // userPrincipal null, and the analytics collector is not called.
                return;
            }

            // Gives up only when neither source exists; with just a Struts map, parameters are
            // still gathered.
            if (servletRequest == null && paramsForStruts == null)
            {
                logger.Debug("Could not find servlet request");
                return;
            }

            // Created on first use, so a null list after the loop means no config qualified and
            // the analytics call is skipped.
            List<HTTPRequestDataGathererConfig> analyticsGathererConfigs = null;
            // These sets accumulate across configs, so each later config re-fetches earlier names
            // too: if config A needs cookie "x" and config B needs "y", the second pass reads
            // both.
            ADHashSet<String> cookiesNeeded = new ADHashSet<String>();
            ADHashSet<String> headersNeeded = new ADHashSet<String>();
            ADHashSet<String> sessionKeysNeeded = new ADHashSet<String>();

            //Do one pass through to gather all required data
            foreach (HTTPRequestDataGathererConfig gathererConfig in gatherersConfig)
            {
                bool isEnabledForAnalytics = gathererConfig.isEnabledForAnalytics();
                bool isEnabledForApm = gathererConfig.isEnabledForApm();
                if (!isEnabledForAnalytics && !isEnabledForApm)
                {       // skip HTTPRequestDataGathererConfig not enable for analytics and not enabled for APM
                    if (logger.IsDebugEnabled)
                    {
                        ILogger __log = logger;
                        ILogger __log_onTrue = logger;
                        ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(76, 1, __log_onTrue, out bool isLogLevelEnabled);
                        if (isLogLevelEnabled)
                        {
                            __inbuiltLogHandler.AppendLiteral("HTTP data gatherer with id ");
                            __inbuiltLogHandler.AppendFormatted(gathererConfig.getId());
                            __inbuiltLogHandler.AppendLiteral(" neither enabled for analytics nor APM; skipping.");
                        }
                        __log.Debug(__inbuiltLogHandler);
                    }
                    continue;
                }

                // Must precede gatherAllDataForConfig so the sets already hold this config's names
                // when values are fetched.
                populateNeededDataForConfig(gathererConfig, cookiesNeeded, headersNeeded, sessionKeysNeeded);

                gatherAllDataForConfig(gathererConfig, cookiesNeeded, headersNeeded, sessionKeysNeeded);

                // All three must hold: analytics running, the current business transaction listed
                // in the analytics BT set, and this config enabled for analytics; the check
                // repeats for each config.
                if ((analyticsCollector.isEnabled() && shouldReportToAnalytics(transactionContext)) && isEnabledForAnalytics)
                {
                    if (analyticsGathererConfigs == null)
                    {
                        analyticsGathererConfigs = new List<HTTPRequestDataGathererConfig>();
                    }
                    analyticsGathererConfigs.Add(gathererConfig);
                }

            }
            // send collected data to analytics only if analytics is running
            if (analyticsGathererConfigs != null)
            {
                // One call with every qualifying config, made after all gathering and scrubbing
                // above is done.
                analyticsCollector.processServletRequest(analyticsGathererConfigs, servletRequest);
            }
        }

        /// <summary>
        /// Determines whether or not the given transaction should be reported to the analytics agent
        /// </summary>
        /// <param name="transactionContext"></param>
        /// <returns></returns>
        private bool shouldReportToAnalytics(ICurrentTransactionContext transactionContext)
        {
            // Without a transaction context nothing is reported to analytics.
            if (transactionContext == null)
            {
                return false;
            }

            AgentBusinessTransaction txn = transactionContext.getTransaction();
            // True only when there is a transaction, a non-null analytics BT set, and that set
            // holds the transaction's id.
            return txn != null && analyticsConfigState.getAnalyticsBTs() != null && analyticsConfigState.getAnalyticsBTs().contains(txn.getId());
        }

        /// <summary>
        /// Populate the cookies, headers, session keys needed to collect from provided config data. Also collects HTTP request params data eagerly as needed
        /// </summary>
        private void populateNeededDataForConfig(HTTPRequestDataGathererConfig gathererConfig, ADHashSet<String> cookiesNeeded, ADHashSet<String> headersNeeded, ADHashSet<String> sessionKeysNeeded)
        {
            // Any exception is logged and ends the rest of this config's setup (for example, a
            // failure while reading parameters means its cookie names are never added), but
            // gatherData still runs gatherAllDataForConfig for it.
            try
            {
                HTTPRequestParameter[] parametersToGather = gathererConfig.getRequestParameters();

                // The wildcard counts only in first position: ["*", "id"] gathers every parameter
                // and ignores "id", while ["id", "*"] looks up "id" and then a parameter literally
                // named "*".
                if (parametersToGather.Length > 0 && parametersToGather[0].getName().Equals(PARAM_WILD_CARD))
                {
                    gatherAllHttpParameters();
                }
                else
                {
                    foreach (HTTPRequestParameter parameterToGather in parametersToGather)
                    {
                        gatherHttpRequestData(parameterToGather);
                    }
                }

                // Set insertion collapses names repeated within or across configs, so each cookie,
                // header or session key is fetched once per pass.
                CollectionHelper.addAll(cookiesNeeded, gathererConfig.getCookieNames());

                CollectionHelper.addAll(headersNeeded, gathererConfig.getHeaders());

                CollectionHelper.addAll(sessionKeysNeeded, gathererConfig.getSessionKeys());

                // Runs only while no principal has been found and a live underlying request
                // exists; the custom expression is tried first and the request's own principal is
                // the fallback.
                if (gathererConfig.isGatherUserPrincipal() && StringOperations.isEmpty(userPrincipal) && servletRequest != null && servletRequest.getRequest() != null)
                {
                    parseUserPricipalEvalExpr(gathererConfig.getUserPrincipalEvalExpression());

                    if (StringOperations.isEmpty(userPrincipal))
                    {
                        userPrincipal = servletRequest.getUserPrincipal();
                    }
                }
            }
            catch (Exception t)
            {
                logger.Error(t, "Error obtaining data for data gatherer");
            }
        }

        /// <summary>
        /// An empty expression leaves userPrincipal unchanged so the caller falls back to the
        /// request's principal.
        /// </summary>
        private void parseUserPricipalEvalExpr(String userPrincipalEvalExpr)
        {
            if (StringOperations.isEmpty(userPrincipalEvalExpr))
            {
                return;
            }

            try
            {
                ParsedExpression expr = ParsedExpression.getParsedExpression(userPrincipalEvalExpr);
                // The expression is evaluated against the underlying request object, and its
                // result is stored as text.
                userPrincipal = expr.evaluate(servletRequest.getRequest()).ToString();
            }
            catch (EvalException e)
            {
                // The first occurrence of an evaluation error is logged at error level; repeated
                // occurrences go to debug only, and userPrincipal keeps its previous value.
                if (!e.isRepeatingException())
                {
                    logger.Error((Exception)e, "EvalException caught trying to evaluate user principal custom expression");
                }
                else if (logger.IsDebugEnabled)
                {
                    logger.Debug(e, "EvalException caught trying to evaluate user principal custom expression");
                }
            }
        }

        private void gatherAllDataForConfig(HTTPRequestDataGathererConfig gathererConfig, ADHashSet<String> cookiesNeeded, ADHashSet<String> headersNeeded, ADHashSet<String> sessionKeysNeeded)
        {
            // Stays null when this config does not ask for the URL, and is then what scrubURI
            // receives.
            string unscrubbedURL = null;
            if (servletRequest != null)
            {
                if (gathererConfig.isGatherURL())
                {
                    // url keeps the URI form while the full URL is held back only as input to the
                    // scrubber, which produces the final url.
                    url = servletRequest.getUri();
                    unscrubbedURL = servletRequest.getUrl();
                }

                if (gathererConfig.isGatherSessionId())
                {
                    sessionID = servletRequest.getSessionID();
                }
            }

            if (servletRequest != null && cookiesNeeded.Count > 0)
            {
                // Created on first need and reused, so cookies from all configs end up in one map.
                if (cookies == null)
                {
                    cookies = new ADHashMap<String, String>();
                }
                gatherCookiesFromServletRequest(cookiesNeeded);
            }

            if (servletRequest != null && headersNeeded.Count > 0)
            {
                gatherHeadersFromServletRequest(headersNeeded);
            }

            if (servletRequest != null && sessionKeysNeeded.Count > 0)
            {
                gatherSessionKeysFromServletRequest(sessionKeysNeeded);
            }

            // Scrubbing repeats after every config, so entries added for earlier configs are
            // scrubbed again; httpParams is scrubbed with the header type, which covers its
            // parameters, headers and session keys alike.
            if (scrubber != null)
            {
                // Scrub everything that might contain something sensitive
                scrubber.scrubDataMap(cookies, SensitiveDataConfig.Type.HTTP_COOKIES);
                scrubber.scrubDataMap(httpParams, SensitiveDataConfig.Type.HTTP_HEADERS); // yes we have an enum item for param scrubbing
                url = scrubber.scrubURI(unscrubbedURL, url);
            }
        }

        // Gather all http parameters
        private void gatherAllHttpParameters()
        {
            // Fills httpParams with every parameter, using the servlet request or the Struts map
            // and the agent properties.
            HTTPDataGathererUtil.gatherAllHTTPParameters(httpParams, paramsForStruts, servletRequest, AgentProperties.getInstance(), logger);
        }

        private void gatherHttpRequestData(HTTPRequestParameter paramToGather)
        {
            // The postback marker is handled before the servlet-request check, so it is routed the
            // same way with or without a servlet request.
            if (ASP_DOTNET_POSTBACK_DATA_PARAM.Equals(paramToGather.getName()))
            {
                HTTPDataGathererUtil.addPostBackData(servletRequest, httpParams, AgentProperties.getInstance());
                return;
            }
            if (servletRequest != null)
            {
                // Multiple values are joined into one comma-separated string under the display
                // name rather than the request name: parameter "q" with display name "Query" and
                // values "a" and "b" is stored as key "Query".
                String[] vals = servletRequest.getParameterValues(paramToGather.getName());
                if (vals != null)
                {
                    if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(33, 2, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("adding parameter name [");__inbuiltLogHandler.AppendFormatted(paramToGather.getDisplayName());__inbuiltLogHandler.AppendLiteral("] value [");__inbuiltLogHandler.AppendFormatted(StringOperations.convertToCommaSeparateString(vals));__inbuiltLogHandler.AppendLiteral("]"); } __log.Debug(__inbuiltLogHandler); }
                    httpParams.put(paramToGather.getDisplayName(), StringOperations.convertToCommaSeparateString(vals));
                }
            }
            else
            {
                // Struts values are used only when there is no servlet request; a parameter absent
                // from the map adds no entry.
                if (paramsForStruts != null)
                {
                    String[] strutsParams = paramsForStruts.get(paramToGather.getName());
                    if (strutsParams != null)
                    {
                        if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(33, 2, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("adding parameter name [");__inbuiltLogHandler.AppendFormatted(paramToGather.getDisplayName());__inbuiltLogHandler.AppendLiteral("] value [");__inbuiltLogHandler.AppendFormatted(CollectionHelper.arrayToString(strutsParams));__inbuiltLogHandler.AppendLiteral("]"); } __log.Debug(__inbuiltLogHandler); }
                        httpParams.put(paramToGather.getDisplayName(), CollectionHelper.arrayToString(strutsParams));
                    }
                }
            }
        }

        private void gatherCookiesFromServletRequest(ADHashSet<String> cookiesNeeded)
        {
            // Adds to the cookies map only the cookies whose names are in cookiesNeeded.
            HTTPDataGathererUtil.gatherAllCookies(cookies, cookiesNeeded, servletRequest, logger);
        }

        private void gatherHeadersFromServletRequest(ADHashSet<String> headersNeeded)
        {
            if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(18, 1, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("collecting headers");__inbuiltLogHandler.AppendFormatted(headersNeeded); } __log.Debug(__inbuiltLogHandler); }
            foreach (String headerNeeded in headersNeeded)
            {
                // A header the request lacks comes back null and adds no entry, so absent headers
                // never appear in the output.
                String headerValue = servletRequest.getHeader(headerNeeded);
                if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(30, 3, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("adding header name [");__inbuiltLogHandler.AppendFormatted(HEADER_PREFIX);__inbuiltLogHandler.AppendFormatted(headerNeeded);__inbuiltLogHandler.AppendLiteral("] value [");__inbuiltLogHandler.AppendFormatted(headerValue);__inbuiltLogHandler.AppendLiteral("]"); } __log.Debug(__inbuiltLogHandler); }
                if (headerValue != null)
                {
                    httpParams.put(HEADER_PREFIX + headerNeeded, headerValue);
                }
            }
        }

        private void gatherSessionKeysFromServletRequest(ADHashSet<String> sessionKeysNeeded)
        {
            if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(23, 1, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("collecting session keys");__inbuiltLogHandler.AppendFormatted(sessionKeysNeeded); } __log.Debug(__inbuiltLogHandler); }
            foreach (String sessionKeyNeeded in sessionKeysNeeded)
            {
                // Read from the request's session; a null result adds nothing, the same as with
                // headers.
                String sessionKey = servletRequest.getSessionObject(sessionKeyNeeded);
                if (logger.IsDebugEnabled) { ILogger __log = logger; ILogger.DebugLogInterpolatedStringHandler __inbuiltLogHandler = new ILogger.DebugLogInterpolatedStringHandler(31, 3, __log, out bool isLogLevelEnabled); if (isLogLevelEnabled) { __inbuiltLogHandler.AppendLiteral("adding session keys [");__inbuiltLogHandler.AppendFormatted(SESSION_KEY_PREFIX);__inbuiltLogHandler.AppendFormatted(sessionKeyNeeded);__inbuiltLogHandler.AppendLiteral("] value [");__inbuiltLogHandler.AppendFormatted(sessionKey);__inbuiltLogHandler.AppendLiteral("]"); } __log.Debug(__inbuiltLogHandler); }
                if (sessionKey != null)
                {
                    httpParams.put(SESSION_KEY_PREFIX + sessionKeyNeeded, sessionKey);
                }
            }
        }

        /// <summary>
        /// Returns the live map, so changes a caller makes are seen by fillRsd.
        /// </summary>
        protected virtual internal ADMap<String, String> getHTTPParams()
        {
            return httpParams;
        }

        /// <summary>
        /// Null when no config requested cookies or gathering stopped early.
        /// </summary>
        protected virtual internal ADMap<String, String> getCookies()
        {
            return cookies;
        }

        /// <summary>
        /// The scrubbed URI form, or null when no config asked for the URL.
        /// </summary>
        protected virtual internal String getURL()
        {
            return url;
        }

        /// <summary>
        /// Null unless some config asked for the session id and a servlet request was present.
        /// </summary>
        public virtual String getSessionID()
        {
             return sessionID;
        }

        /// <summary>
        /// Set from the custom expression or the request principal, or null if neither was tried or
        /// found.
        /// </summary>
        public virtual String getUserPrincipal()
        {
            return userPrincipal;
        }

        /// <summary>
        /// Dumps every field, including all keys and values of paramsForStruts, httpParams and
        /// cookies, one per line; paramsForStruts is printed as received, since scrubbing only
        /// touches cookies, httpParams and url.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder(2048);
            sb.Append("Is scrubber null? ").Append(scrubber == null).Append("\n");
            sb.Append("Is servletRequest null? ").Append(servletRequest == null).Append("\n");
            sb.Append("url=" + url).Append("\n");
            sb.Append("sessionID=").Append(sessionID).Append("\n");
            sb.Append("userPrincipal=").Append(userPrincipal).Append("\n");
            sb.Append("analyticsConfigState=").Append(this.analyticsConfigState).Append("\n");
            sb.Append("paramsForStruts is null? ").Append(paramsForStruts == null).Append("\n");
            if (paramsForStruts != null)
            {
                // Each Struts entry holds an array, so its values are printed through
                // collectionToString.
                foreach (String key in paramsForStruts.Keys)
                {
                    String[] val = paramsForStruts.get(key);
                    sb.Append("   key=").Append(key).Append("\n");
                    sb.Append("   value=").Append(CollectionHelper.collectionToString(val)).Append("\n");
                }
            }
            sb.Append("httpParams is null? ").Append(httpParams == null).Append("\n");
            if (httpParams != null)
            {
                // httpParams holds plain strings, including the prefixed header and session-key
                // entries.
                foreach (String key in httpParams.Keys)
                {
                    String val = httpParams.get(key);
                    sb.Append("   key=").Append(key).Append("\n");
                    sb.Append("   value=").Append(val).Append("\n");
                }
            }
            sb.Append("cookies is null? ").Append(cookies == null).Append("\n");
            if (cookies != null)
            {
                foreach (String key in cookies.Keys)
                {
                    String val = cookies.get(key);
                    sb.Append("   key=").Append(key).Append("\n");
                    sb.Append("   value=").Append(val).Append("\n");
                }
            }
            return sb.ToString();
        }
    }
}
