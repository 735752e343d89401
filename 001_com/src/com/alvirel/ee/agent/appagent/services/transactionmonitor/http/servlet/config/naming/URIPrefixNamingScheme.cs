/*
 * Builds the suffix part of a URI-based transaction name and joins it to a given prefix with a
 * dot. The uri-suffix-scheme property chooses the source of the suffix: a header, cookie,
 * attribute, session value or parameter, the HTTP method, the remote address, host or user, URI
 * segments, or a custom expression. When the parameters of a POST are needed but the application
 * has not read them yet, naming is deferred. In that case a copy of the rule goes to
 * ServletTransactionAcceptor, the caller's ADBoolean is set and null is returned. If no
 * transaction monitor was supplied, the global one is fetched lazily.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using static com.alvirel.ee.util.stringop.StringOperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class URIPrefixNamingScheme
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.URIPrefixNamingScheme");
        /// <summary>
        /// Property keys in the rule map: the suffix scheme name, and its key. Depending on the
        /// scheme, the key is a name, comma-separated names, a count or segment numbers; the
        /// delimiter key is read only for lists of segments.
        /// </summary>
        public const string URI_SUFFIX_SCHEME = "uri-suffix-scheme";
        public const string URI_SUFFIX_KEY = "suffix-key";
        private const string DELIMITER = "delimiter";

        /// <summary>
        /// Separates several keys in one suffix-key value; SUFFIX_SEPARATOR joins the prefix, the
        /// suffix and multiple values.
        /// </summary>
        private const char SUFFIX_DELIM = ',';
        private const string SUFFIX_DELIM_STR = ",";
        private const string SUFFIX_SEPARATOR = ".";

        private const string DEFER_NAMING_MARKER = "__defer naming__";
        /// <summary>
        /// A sentinel that getSuffixValues returns to signal deferral. handleDelimitedSuffixKey
        /// compares it by reference, so only this instance counts, and it must never be changed
        /// after the static constructor.
        /// </summary>
        private static readonly IList<string> DEFER_NAMING_MARKER_LIST = new List<string>();

        static URIPrefixNamingScheme()
        {
            DEFER_NAMING_MARKER_LIST.Add(DEFER_NAMING_MARKER);
        }
        /// <summary>
        /// Not readonly, because it is filled lazily from the global service when null.
        /// </summary>
        private ITransactionMonitor txMonitor;
        private readonly AgentProperties agentProperties;

        public URIPrefixNamingScheme(ITransactionMonitor txMonitor) : this(txMonitor, AgentProperties.getInstance()) { }

        public URIPrefixNamingScheme(ITransactionMonitor txMonitor, AgentProperties agentProperties)
        {
            this.agentProperties = agentProperties;
            this.txMonitor = txMonitor;
        }

        /// <summary>
        /// Returns the prefix unchanged when there are no properties, no suffix scheme, no request,
        /// an unknown scheme or an empty suffix; otherwise it returns prefix + "." + suffix. Null
        /// means naming was deferred or, for segment numbers with alwaysUsePrefix false, that no
        /// segment was found. For example, prefix /orders with scheme method and a GET request
        /// gives /orders.GET.
        /// </summary>
        public virtual string getSuffix(ServletRequest servletRequest, string segmentPrefix, bool alwaysUsePrefix, ADMap<string, string> properties, ADBoolean shouldDeferIdentification)
        {
            if (properties == null) return segmentPrefix;
            String suffixScheme = properties.get(URI_SUFFIX_SCHEME);
            String suffixKey = properties.get(URI_SUFFIX_KEY);

            if (isEmpty(suffixScheme) || servletRequest == null) return segmentPrefix;

            URISuffixScheme? uriSchemeEnum = URISuffixSchemeHelper.getEnumValue(suffixScheme);
            String suffix = null;

            if (uriSchemeEnum != null)
            {
                switch (uriSchemeEnum)
                {
                    case URISuffixScheme.HEADER_VALUE:
                    case URISuffixScheme.COOKIE_VALUE:
                    case URISuffixScheme.ATTRIBUTE:
                    case URISuffixScheme.SESSION_KEY:
                        // The key may list several names separated by commas; their values are
                        // joined with dots.
                        suffix = handleDelimitedSuffixKey(servletRequest, segmentPrefix, properties, uriSchemeEnum, suffixKey);
                        break;
                    case URISuffixScheme.METHOD:
                        suffix = servletRequest.getHttpMethod();
                        break;
                    case URISuffixScheme.PARAM_VALUE:
                        suffix = handleDelimitedSuffixKey(servletRequest, segmentPrefix, properties, uriSchemeEnum, suffixKey);
                        // handleDelimitedSuffixKey returns null explicitly only when reading is
                        // deferred, so the caller is told to defer instead of falling back to the
                        // prefix.
                        if(suffix == null)
                        {
                            if(shouldDeferIdentification != null)
                                shouldDeferIdentification.set(true);
                            return null;
                        }
                        break;
                    case URISuffixScheme.REMOTE_ADDR:
                        suffix = servletRequest.getRemoteAddr();
                        break;
                    case URISuffixScheme.REMOTE_HOST:
                        suffix = servletRequest.getHost();
                        break;
                    case URISuffixScheme.REMOTE_USER:
                        suffix = servletRequest.getRemoteUser();
                        break;
                    case URISuffixScheme.FIRST_N_SEGMENTS:
                        // A missing or unparsable count becomes 0. The segments come from the full
                        // request URI, not from the prefix.
                        int firstNSegmentsInt = StringOperations.safeParseInteger(suffixKey, 0);
                        suffix = StringOperations.getFirstNSegmentName(servletRequest.getUri(), firstNSegmentsInt);
                        break;
                    case URISuffixScheme.LAST_N_SEGMENTS:
                        int lastNSegmentsInt = StringOperations.safeParseInteger(suffixKey, 0);
                        suffix = StringOperations.getLastNSegmentName(servletRequest.getUri(), lastNSegmentsInt);
                        break;
                    case URISuffixScheme.URI_SEGMENT_NUMBER:
                        // A comma in the key selects a list of segments, joined with the
                        // configured delimiter. Otherwise the key is one segment number: 0 or an
                        // unparsable value gives no suffix, while key 2 takes segment 2 through
                        // getSegment with '/' as the separator.
                        char[] charArray = suffixKey.ToCharArray();
                        bool containsDelimiter = false;
                        foreach (char c in charArray)
                        {
                            if (c == SUFFIX_DELIM)
                            {
                                containsDelimiter = true;
                                break;
                            }
                        }
                        if (containsDelimiter)
                        {
                            suffix = UriOperations.getSegments(servletRequest.getUri(), suffixKey, properties.get(DELIMITER));
                        }
                        else
                        {
                            int uriScheme = StringOperations.safeParseInteger(suffixKey, 0);
                            if (uriScheme == 0)
                            {
                                suffix = null;
                            }
                            else
                            {
                                suffix = UriOperations.getSegment(servletRequest.getUri(), uriScheme, '/');
                            }
                        }
                        // When the caller passed an already segmented prefix, the segment result
                        // replaces the prefix instead of extending it, and may be null.
                        if(!alwaysUsePrefix)
                        {
                            return suffix;
                        }
                        break;
                    case URISuffixScheme.CUSTOM_EXPRESSION:
                        // Lazy lookup, because the constructor may have received null.
                        if (txMonitor == null)
                        {
                            txMonitor = TransactionMonitoringService.getTransactionMonitor();
                        }
                        // Only expressions that mention getParameter are deferred, and only under
                        // the same conditions as parameter suffixes; all other expressions are
                        // resolved at once against the request.
                        if (suffixKey.Contains("getParameter") && shouldDeferReadingParameters(servletRequest, txMonitor))
                        {
                            setupDeferredTransactionIdentification(servletRequest, properties, segmentPrefix);
                            if (shouldDeferIdentification != null)
                            {
                                shouldDeferIdentification.set(true);
                            }
                            return null;
                        }
                        // Placeholders in the expression are resolved against properties backed by
                        // this request.
                        suffix = StringOperations.resolvePropertiesIfAny(suffixKey, new PropertiesCustom(servletRequest));
                        break;
                    default:
                        // An enum value without a case leaves suffix null, so the prefix is
                        // returned alone.
                        logger.Warn($"Unknown URI scheme: {suffixScheme}");
                        break;
                }
            }
            else
            {
                logger.Warn($"Unknown URI scheme: {suffixScheme}");
            }
            // Empty suffixes are dropped, so the name never ends in a bare dot.
            if (!isEmpty(suffix))
            {
                return segmentPrefix + SUFFIX_SEPARATOR + suffix;
            }
            return segmentPrefix;
        }

        //This will handle attributes, cookie, header, session and param.
        private string handleDelimitedSuffixKey(ServletRequest servletRequest, string segmentPrefix, ADMap<string,string> properties, URISuffixScheme? scheme, string suffixKey)
        {
            // Splits the key on commas and collects values key by key, in order; one key may add
            // several values, as with multi-valued parameters. For example, cookie keys a,b
            // holding x and y give x.y. The first deferral aborts the whole suffix with null, so
            // deferral is set up only once.
            List<string> suffixKeys = new List<string>();
            List<string> suffixValues = new List<string>();
            if (suffixKey.IndexOf(SUFFIX_DELIM) == -1)
            {
                suffixKeys.Add(suffixKey);
            }
            else
            {
                IStringTokenizer keysTokenizer = StringOperations.createStringTokenizer(suffixKey, SUFFIX_DELIM_STR);
                while (keysTokenizer.hasMoreTokens())
                {
                    suffixKeys.Add(keysTokenizer.nextToken());
                }
            }
            foreach (string suffixKeyStr in suffixKeys)
            {
                IList<string> vals = getSuffixValues(servletRequest, segmentPrefix, properties, scheme, suffixKeyStr);
                // A reference check against the sentinel; an ordinary list holding the marker text
                // would not match.
                if(vals == DEFER_NAMING_MARKER_LIST)
                {
                    return null;
                }
                CollectionHelper.addAll(suffixValues, vals);
            }
            return StringOperations.join(suffixValues, SUFFIX_SEPARATOR);
        }

        private IList<string> getSuffixValues(ServletRequest servletRequest, string segmentPrefix, ADMap<string, string> properties, URISuffixScheme? scheme, string suffixKey)
        {
            // Lazy lookup, because the monitor is needed by shouldDeferReadingParameters below.
            if (txMonitor == null)
            {
                txMonitor = TransactionMonitoringService.getTransactionMonitor();
            }

            IList<string> suffixValues = new List<string>();
            if (scheme.HasValue)
            {
                switch (scheme)
                {
                    case URISuffixScheme.COOKIE_VALUE:
                        // A missing value adds nothing, so that key contributes no part to the
                        // joined suffix.
                        String cookieVal = servletRequest.getCookieValue(suffixKey);
                        if (cookieVal != null)
                        {
                            suffixValues.Add(cookieVal);
                        }
                        break;
                    case URISuffixScheme.HEADER_VALUE:
                        if (servletRequest.getHeader(suffixKey) != null)
                        {
                            suffixValues.Add(servletRequest.getHeader(suffixKey));
                        }
                        break;
                    case URISuffixScheme.SESSION_KEY:
                        if (servletRequest.getSessionObject(suffixKey) != null)
                        {
                            suffixValues.Add(servletRequest.getSessionObject(suffixKey));
                        }
                        break;
                    case URISuffixScheme.ATTRIBUTE:
                        if (servletRequest.getAttribute(suffixKey) != null)
                        {
                            suffixValues.Add(servletRequest.getAttribute(suffixKey));
                        }
                        break;
                    case URISuffixScheme.PARAM_VALUE:
                        // Defers only when parameters may not be read yet and the key is absent
                        // from the query string; a key found in the query string is read right
                        // away, even for a POST.
                        if( shouldDeferReadingParameters(servletRequest, txMonitor) && servletRequest.getParameterValuesFromQueryString(suffixKey) == null)
                        {
                            //The parameter was not supplied in the URL string
                            setupDeferredTransactionIdentification(servletRequest, properties, segmentPrefix);
                            return DEFER_NAMING_MARKER_LIST;
                        }

                        String[] paramVal = servletRequest.getParameterValues(suffixKey);
                        if (paramVal != null)
                        {
                            CollectionHelper.addAll(suffixValues, paramVal);
                        }
                        break;
                }
            }
            return suffixValues;
        }

        /// <summary>
        /// True only for a POST whose parameters the application has not loaded yet, when the old
        /// split-on-getParameter rule is off, and outside .NET.
        /// </summary>
        public virtual bool shouldDeferReadingParameters(ServletRequest servletRequest, ITransactionMonitor txMonitor)
        {
            return "POST".Equals(servletRequest.getHttpMethod())
                && !servletRequest.isAppHasLoadedParameters()
                && !txMonitor.isUseOldServletSplitOnGetParameterRule()
                && !agentProperties.isDotNet()
                ;
        }

        /// <summary>
        /// Copies the current rule properties into a fresh ServletMatchRule and registers deferred
        /// identification with the prefix. It picks the transient, live-mode or regular path from
        /// the request kind, and only the transient and live-mode paths also receive the request.
        /// </summary>
        private void setupDeferredTransactionIdentification(ServletRequest servletRequest, ADMap<string, string> properties, string segmentPrefix)
        {
            //Copy properties to a separate ServletMatchRule
            ServletMatchRule newMatchRule = new ServletMatchRule();
            newMatchRule.setRuleProperties(NameValuePair.convertMap(properties));

            //Call ServletTransactionAcceptor
            if (servletRequest.isTransientBTRequest())
            {
                ServletTransactionAcceptor.deferTransactionIdentificationForTransientBT(txMonitor, newMatchRule, segmentPrefix, true, servletRequest);
            }
            else if (servletRequest.isLiveModeBTRequest())
            {
                ServletTransactionAcceptor.deferTransactionIdentificationForLiveModeBT(txMonitor, newMatchRule, segmentPrefix, true, servletRequest);
            }
            else
            {
                ServletTransactionAcceptor.deferTransactionIdentification(txMonitor, newMatchRule, segmentPrefix, true);
            }
        }
    }
}
