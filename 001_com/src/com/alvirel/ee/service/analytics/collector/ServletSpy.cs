/*
 * Writes the HTTP part of a captured transaction into a shared StringBuilder as a JSON object
 * named httpData. Each spy call first merges the supplied gatherer configurations into per-call
 * collections and flags: parameter display names, headers, cookies, session keys, principal
 * expressions, and the principal, URL and session ID switches. The append methods then read those
 * collections to decide which request values to emit, and a finally block empties them again.
 * Header, cookie and parameter values pass through the sensitive-data scrubber before size
 * limiting, and parameter values can be type-converted by display name. The merged configuration
 * is only valid between the init and clear steps of one spy call.
 */
using System.Text;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.util.expression.eval;
using com.alvirel.ee.agent.util.scrub;

using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

using com.alvirel.ee.service.analytics.collector.limiter;
using com.alvirel.ee.service.analytics.common;

using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;

using System;
using System.Collections.Generic;

using com.alvirel.ee.service.analytics.collector;

using AlviRel.Log;

using AlviRel.Utils.Collections;


namespace com.alvirel.ee.service.analytics.collector
{

	public class ServletSpy : DynamicFieldSpy
	{
        /// <summary>
        /// Upper bound on emitted URI path segments, read once from the system property named below
        /// when the class is initialised, with 20 passed to safeParseInteger as the fallback.
        /// </summary>
        private static readonly int MAX_URI_SEGMENT_COUNT = StringOperations.safeParseInteger(SystemUtils.getProperty(MAX_URI_SEGMENT_COUNT_PROPERTY), MAX_URI_SEGMENT_COUNT_DEFAULT);
		private const string MAX_URI_SEGMENT_COUNT_PROPERTY = "alvirel.analytics.servletSpy.maxUriSegmentCount";
        private const int MAX_URI_SEGMENT_COUNT_DEFAULT = 20;
        private readonly ILogger logger;
        private readonly SensitiveDataScrubber dataScrubber;
        /// <summary>
        /// Maps each requested parameter name to the key it is written under in the output; filled
        /// by initHttpCollectorConfigs and emptied by clearConfigs.
        /// </summary>
        private readonly LinkedHashMap<string, string> paramsToGather;
        /// <summary>
        /// These four maps are used as sets: only their keys are read and every stored value is
        /// null; principalExtractionExpressions holds expression text rather than names.
        /// </summary>
        private readonly LinkedHashMap<string, object> cookiesToGather;
        private readonly LinkedHashMap<string, object> headersToGather;
        private readonly LinkedHashMap<string, object> sessionObjectsToGather;
        private readonly LinkedHashMap<string, object> principalExtractionExpressions;
        /// <summary>
        /// Supplies per-parameter conversion details, looked up by the parameter's display name in
        /// appendParameters.
        /// </summary>
        private readonly TypeConversionConfigContainer typeConversionConfigContainer;
        
        /// <summary>
        /// Per-call switches set by initHttpCollectorConfigs when any config asks for the item and
        /// reset by clearConfigs; when false the matching JSON field is written as null, or the
        /// path segments as an empty object.
        /// </summary>
        private bool gatherPrincipal;
        private bool gatherUrl;
        private bool gatherSessionId;
        /// <summary>
        /// A parameter with this name is skipped during config merging rather than gathered.
        /// </summary>
        private const string PARAM_WILDCARD = "*";


        /// <summary>
        /// Uses a stringLengthLimiter as the default size limiter for emitted values.
        /// </summary>
        public ServletSpy(ILogger logger, TypeConversionConfigContainer container, SensitiveDataScrubber dataScrubber
        ) : this(logger, new stringLengthLimiter(), container, dataScrubber)
        {}

        public ServletSpy(ILogger logger, stringSizeLimiter charSequenceSizeLimiter, TypeConversionConfigContainer container, SensitiveDataScrubber dataScrubber
        ) : base(charSequenceSizeLimiter)
        {
            this.logger = logger;
            this.dataScrubber = dataScrubber;
            cookiesToGather = new LinkedHashMap<string, object>();
            headersToGather = new LinkedHashMap<string, object>();
            sessionObjectsToGather = new LinkedHashMap<string, object>();
            principalExtractionExpressions = new LinkedHashMap<string, object>();
            paramsToGather = new LinkedHashMap<string, string>();
            typeConversionConfigContainer = container;
        }

		/// <summary>
		/// Returns without writing anything when any argument is null or the config list is empty,
		/// so the builder then gets no httpData entry at all. Exceptions from the append steps
		/// propagate to the caller, but the finally block still clears the merged configuration.
		/// </summary>
		internal virtual void spy(StringBuilder sb, ServletRequest servletRequest, List<HTTPRequestDataGathererConfig> gathererConfigs)
		{
			if(sb == null || servletRequest == null || gathererConfigs == null || gathererConfigs.Count < 1) {
				return;
			}

			try {
                // Must run before any append step, because every one of them reads the collections
                // and flags filled here.
                initHttpCollectorConfigs(gathererConfigs);

                string urlRaw = servletRequest.getUrl();
                string uriRaw = servletRequest.getUri();
                // Both scrubbed forms are derived from the raw URL; the url field uses the
                // scrubbed URL and the path segments use the scrubbed URI.
                string scrubbedUrl = dataScrubber.scrubURL(urlRaw);
                string scrubbedUri = dataScrubber.scrubURI(urlRaw, uriRaw);

                appendArrayElement(sb);
                sb.Append("\"httpData\":{\n");
                // Cookies go first because they are the only entry written without a leading
                // comma; every later append starts with ',' so this order keeps the object valid
                // JSON.
                appendCookies(sb, servletRequest);

                appendHeaders(sb, servletRequest);

                appendParameters(sb, servletRequest);

                appendPrincipal(sb, servletRequest);

                sb.Append(",\"sessionId\":");
                // The session ID is only read from the request when some config asked for it;
                // otherwise null is written.
                appendSizeLimitedNullable(sb, gatherSessionId ? servletRequest.getSessionID() : null);

                appendSessionObjects(sb, servletRequest);

                sb.Append(",\"url\":");
                appendSizeLimitedNullable(sb, gatherUrl ? scrubbedUrl : null);

                // Whether segments are emitted depends on gatherUrl, which is checked inside the
                // method.
                appendUriPathSegments(sb, scrubbedUri, MAX_URI_SEGMENT_COUNT);

                sb.Append("\n}");
            } finally {
                // Runs even when an append step throws, so configuration from this request cannot
                // carry over into the next call.
                clearConfigs();
            }
        }

        /// <summary>
        /// Walks the list from the end and sets each slot to null after reading it, so afterwards
        /// the caller's list holds only nulls; null entries are skipped. The boolean flags are ORed
        /// across configs, so if any one config asks for the URL it is gathered.
        /// </summary>
        internal virtual void initHttpCollectorConfigs(List<HTTPRequestDataGathererConfig> gathererConfigs)
        {
            for (int i = gathererConfigs.Count - 1; i >= 0; --i)
            {
                HTTPRequestDataGathererConfig gathererConfig = gathererConfigs[i];
                gathererConfigs[i] = null;
                if (gathererConfig != null)
                {
                    HTTPRequestParameter[] requestParameters = gathererConfig.getRequestParameters();

                    if (requestParameters != null && requestParameters.Length != 0)
                    {
                        for (int j = 0; j < requestParameters.Length; ++j)
                        {
                            HTTPRequestParameter param = requestParameters[j];
                            string name = param.getName();
                            if(!name.Equals(PARAM_WILDCARD))
                            {
                                string displayName = param.getDisplayName();
                            
                                // A null or empty display name falls back to the parameter name,
                                // so a parameter "id" with no display name is written under "id".
                                if (string.ReferenceEquals(displayName, null) || displayName.Length == 0)
                                {
                                    displayName = name;
                                }

                                paramsToGather.put(name, displayName);
                            }
                        }
                    }

                    addArrayToSet(gathererConfig.getHeaders(), headersToGather);
                    addArrayToSet(gathererConfig.getCookieNames(), cookiesToGather);
                    addArrayToSet(gathererConfig.getSessionKeys(), sessionObjectsToGather);

                    if (gathererConfig.isGatherUserPrincipal())
                    {
                        this.gatherPrincipal = true;

                        // Only non-empty expressions are recorded; with none recorded,
                        // appendPrincipal goes straight to the request's user principal.
                        if (StringOperations.isNotEmpty(gathererConfig.getUserPrincipalEvalExpression()))
                        {
                            this.principalExtractionExpressions.put(gathererConfig.getUserPrincipalEvalExpression(), null);
                        }
                    }

                    if (gathererConfig.isGatherURL())
                    {
                        this.gatherUrl = true;
                    }

                    if (gathererConfig.isGatherSessionId())
                    {
                        this.gatherSessionId = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clear all known configurations in preparation for a different ServletSpy use case
        /// </summary>
        internal virtual void clearConfigs()
        {
            this.paramsToGather.clear();
            this.cookiesToGather.clear();
            this.headersToGather.clear();
            this.sessionObjectsToGather.clear();
            this.principalExtractionExpressions.clear();
            this.gatherPrincipal = false;
            this.gatherUrl = false;
            this.gatherSessionId = false;
        }

        /// <summary>
        /// Every configured header produces a key even when the request lacks it. Its value goes
        /// through getScrubbedDataValue for HTTP headers and is then size-limited; count only
        /// decides whether to prefix a comma.
        /// </summary>
        internal virtual StringBuilder appendHeaders(StringBuilder sb, ServletRequest sr)
        {
            sb.Append(",\"headers\":");
            sb.Append('{');
            int count = 0;
            if (headersToGather.Count > 0)
            {
                IEnumerable<string> keys = headersToGather.Keys;
                foreach (string key in keys)
                {
                    if (count > 0)
                    {
                        sb.Append(',');
                    }
                    string getHeader = sr.getHeader(key);
                    appendNullable(sb, key);
                    sb.Append(':');
                    appendSizeLimitedNullable(sb,
                            dataScrubber.getScrubbedDataValue(key, getHeader, SensitiveDataConfig.Type.HTTP_HEADERS));
                    ++count;
                }
            }

            sb.Append('}');
            return sb;
        }

        /// <summary>
        /// Works like appendHeaders, but values come from the session and are not passed through
        /// the scrubber.
        /// </summary>
        internal virtual StringBuilder appendSessionObjects(StringBuilder sb, ServletRequest sr)
        {
            sb.Append(",\"sessionObjects\":");
            sb.Append('{');
            int count = 0;
            if (sessionObjectsToGather.Count > 0)
            {
                IEnumerable<string> keys = sessionObjectsToGather.Keys;
                foreach (string key in keys)
                {
                    if (count > 0)
                    {
                        sb.Append(',');
                    }
                    string sessionObject = sr.getSessionObject(key);
                    appendNullable(sb, key);
                    sb.Append(':');
                    appendSizeLimitedNullable(sb, sessionObject);
                    ++count;
                }
            }
            sb.Append('}');
            return sb;
        }

        /// <summary>
        /// Only writes the braces; the pairs come from the private overload below.
        /// </summary>
        internal virtual StringBuilder appendParameters(StringBuilder sb, ServletRequest sr)
        {
            sb.Append(",\"parameters\":");
            sb.Append('{');
            appendParameters(this.paramsToGather, sb, sr);
            sb.Append('}');
            
            return sb;
        }

        /// <summary>
        /// Iterates the request's cookies rather than the configured names, so a configured cookie
        /// absent from the request is omitted instead of written as null. With no configured cookie
        /// names, the request cookies are never read and {} is written.
        /// </summary>
        internal virtual StringBuilder appendCookies(StringBuilder sb, ServletRequest sr)
        {
            sb.Append("\"cookies\":");
            sb.Append('{');
            int count = 0;
            if (cookiesToGather.Count > 0)
            {
                ICollection<RequestCookie> cookies = sr.getCookies();
                if (cookies != null && cookies.Count > 0)
                {
                    foreach (RequestCookie cookie in cookies)
                    {
                        string name = cookie.getName();
                        if (cookiesToGather.containsKey(name))
                        {
                            if (count > 0)
                            {
                                sb.Append(',');
                            }
                            appendNullable(sb, name);
                            sb.Append(':');
                            appendSizeLimitedNullable(sb,
                                    dataScrubber.getScrubbedDataValue(name, cookie.getValue(),
                                            SensitiveDataConfig.Type.HTTP_COOKIES));
                            count++;
                        }
                    }
                }
            }

            sb.Append('}');
            return sb;
        }


        /// <summary>
        /// Splits the path on '/' into numbered keys segment0, segment1 and so on, ignoring a
        /// leading and a trailing slash. For "/a//b/" the output is segment0 "a", segment1 "" for
        /// the empty part of the double slash, and segment2 "b", which is flushed after the loop
        /// because the final slash is skipped. A null, empty or lone "/" URI, or gatherUrl false,
        /// yields {}.
        /// </summary>
        internal virtual StringBuilder appendUriPathSegments(StringBuilder sb, string uri, int segmentLimit)
        {
            sb.Append(",\"uriPathSegments\":{");

            if (gatherUrl && !string.ReferenceEquals(uri, null) && uri.Length != 0)
            {
                if (uri.Length != 1 || uri[0] != '/')
                {
                    bool first = true;
                    int index = 0;

                    // Half-open range [segmentStart, segmentEnd) of the current segment; -1 means
                    // no characters have been collected since the last separator.
                    int segmentStart = -1;
                    int segmentEnd = -1;

                    for (int i = 0; i < uri.Length; i++)
                    {
                        if (uri[i] == '/')
                        {
                            if ((i == 0) || (i == uri.Length - 1))
                            {
                                // Omit leading and trailing slashes
                                continue;
                            }

                            if (first)
                            {
                                first = false;
                            }
                            else
                            {
                                sb.Append(",");
                            }

                            sb.Append("\"segment").Append(index).Append("\":");

                            if (segmentStart != -1)
                            {
                                // We've encountered a segment
                                abbreviateAndAppendNullable(sb, uri, segmentStart, segmentEnd);

                                segmentStart = -1;
                                segmentEnd = -1;
                            }
                            else
                            {
                                // The URI contained a double slash, which results in an empty segment
                                sb.Append("\"\"");
                            }

                            index++;
                            // The break only happens right after a segment was flushed, which
                            // resets segmentStart, so the tail step after the loop adds nothing.
                            // For a positive limit the output therefore holds at most segmentLimit
                            // segments.
                            if (index >= segmentLimit)
                            {
                                //Have reached the limit, stop processing for performance reasons.
                                break;
                            }
                        }
                        else
                        {
                            if (segmentStart == -1)
                            {
                                segmentStart = i;
                                segmentEnd = i + 1;
                            }
                            else
                            {
                                segmentEnd = i + 1;
                            }
                        }
                    }

                    // Flushes a last segment that is not followed by a slash, with a comma only if
                    // an earlier segment was written.
                    if (segmentStart != -1)
                    {
                        if (!first)
                        {
                            sb.Append(",");
                        }

                        sb.Append("\"segment").Append(index).Append("\":");
                        abbreviateAndAppendNullable(sb, uri, segmentStart, segmentEnd);
                    }
                }
            }

            sb.Append('}');
            return sb;
        }

        /// <summary>
        /// Appends the principal to the StringBuilder sb. The first principal extraction expression that evaluates
        /// to a non-empty value on the request is used; otherwise the request's user principal is appended.
        /// </summary>
        /// <param name="sb"> the StringBuilder to which the principal is appended to. </param>
        /// <param name="sr"> the request the principal is taken from. </param>
        /// <returns> parameter sb after it has been appended with the principal. 
        /// If <see cref="gatherPrincipal"/> hasn't been set, null is appended.</returns>
        internal virtual StringBuilder appendPrincipal(StringBuilder sb, ServletRequest sr)
        {
            sb.Append(",\"principal\":");

            if (gatherPrincipal)
            {
                if (sr.getRequest() != null)
                {
                    // Expressions are tried in the map's key order. An EvalException is logged and
                    // the next expression is tried, while other exceptions propagate out of spy.
                    foreach (string expressionStr in principalExtractionExpressions.Keys)
                    {
                        try
                        {
                            string test =
                                    ParsedExpression.getParsedExpression(expressionStr).evaluate(sr.getRequest())
                                            .ToString();
                            if (StringOperations.isNotEmpty(test))
                            {
                                appendSizeLimitedNullable(sb, test);
                                return sb;
                            }
                        }
                        catch (EvalException e)
                        {
                            logger.Warn(e, "Error encountered attempting to evaluate principal extraction expression");
                        }
                    }
                }

                // Reached when there is no underlying request, no expression was configured, or
                // none produced non-empty text.
                appendSizeLimitedNullable(sb, sr.getUserPrincipal());
            }
            else
            {
                appendSizeLimitedNullable(sb, null);
            }
            
            return sb;
        }

        /// <summary>
        /// Writes a displayName:value pair for each configured parameter. Values are looked up by
        /// the request parameter name, but type conversion is looked up by the display name. One
        /// value is written bare, several as a JSON array that skips null entries (values "1",
        /// null, "3" give two elements), and a missing or empty value list is written as null.
        /// </summary>
        private void appendParameters(LinkedHashMap<string, string> paramsToGather, StringBuilder sb, ServletRequest sr)
        {
            int count = 0;
            if (paramsToGather != null && paramsToGather.Count > 0)
            {
                ADMap<string, TypeConversionDetail> httpParamTypeConversions =
                        this.typeConversionConfigContainer.getHttpParamTypeConversions();
                string url = sr.getUrl();

                foreach (string paramKey in paramsToGather.Keys)
                {
                    string[] paramValues = sr.getParameterValues(paramKey);

                    // Fall back to the query string when the parameter was not found on the request
                    if (paramValues == null)
                    {
                        paramValues = sr.getParameterValuesFromQueryString(paramKey);
                    }

                    if (count > 0)
                    {
                        sb.Append(',');
                    }
                    
                    string displayName = paramsToGather.get(paramKey);
                    appendNullable(sb, displayName);
                    sb.Append(':');
                    if (paramValues != null && paramValues.Length != 0)
                    {
                        // The scrubber may replace values, so the length checked below is that of
                        // the scrubbed array, not the raw one.
                        string[] scrubbedParamValues =
                                dataScrubber.getOriginalOrScrubbedParamValues(url, paramKey, paramValues);
                        int len = scrubbedParamValues.Length;
                        TypeConversionDetail typeDetail = httpParamTypeConversions.get(displayName);
                        if (len == 1)
                        {
                            appendTypeConvertedFieldIfExistsAndEnabled(sb, displayName, scrubbedParamValues[0],
                                    typeDetail);
                        }
                        else if (len > 1)
                        {
                            sb.Append('[');
                            int j = 0;
                            foreach (string value in scrubbedParamValues)
                            {
                                if (value != null)
                                {
                                    if (j > 0)
                                    {
                                        sb.Append(',');
                                    }
                                    appendTypeConvertedFieldIfExistsAndEnabled(sb, displayName, value, typeDetail);
                                    ++j;
                                }
                            }
                            sb.Append(']');
                        }
                    }
                    else
                    {
                        appendSizeLimitedNullable(sb, null);
                    }
                    ++count;
                }
            }
        }

        /// <summary>
        /// Stores each array element as a key with a null value, turning the map into a set; a null
        /// map and a null or empty array are ignored.
        /// </summary>
        private void addArrayToSet<T>(T[] array, LinkedHashMap<T, object> set)
        {
            if (set != null && array != null && array.Length != 0)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    set.put(array[i], null);
                }
            }
        }

        /// <summary>
        /// There are three outcomes. With no conversion detail the raw string is written, and with
        /// an enabled detail castField's result is written. A disabled detail, or a cast that
        /// returns null, writes null.
        /// </summary>
        private void appendTypeConvertedFieldIfExistsAndEnabled(StringBuilder sb, string key, string value,
                TypeConversionDetail optTypeDetail
        )
        {
            object val = null;

            if (optTypeDetail != null)
            {
                if (optTypeDetail.isEnabled())
                {
                    object typedVal = TypeConversionUtil.castField(key, value, optTypeDetail);
                    if (typedVal != null)
                    {
                        val = typedVal;
                    }
                }
            }
            else
            {
                val = value;
            }

            appendSizeLimitedNullable(sb, val);
        }
	}

}
