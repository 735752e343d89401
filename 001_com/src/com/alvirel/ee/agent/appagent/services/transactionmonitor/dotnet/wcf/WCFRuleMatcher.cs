/*
 * Builds a custom business transaction name for a WCF call from the match rule's name/value
 * properties. It tries a URI suffix scheme first, reading parameter, header or cookie values named
 * by the suffix keys from the WCF endpoint reflector. Only if that produces nothing does it fall
 * back to the SOAP suffix scheme. Each found value is joined to the definition name with dots, so
 * the result is either a suffixed name, the plain definition name, or null when the rule or
 * reflector cannot be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Agent.Interceptors.Entry_Points.WCF;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf;
using com.alvirel.ee.transactiondefinition;
using com.alvirel.ee.util;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.wcf
{
    public class WCFRuleMatcher : WebServiceMatcher, IMatchPointNameResolver
    {
        private static readonly ILogger Log = new LazyLogger("com.alvirel.WCFRuleMatcher");

        public WCFRuleMatcher(ITransactionMonitor txMonitor)
        {
        }

        /// <summary>
        /// Rule property names: SUFFIX_SCHEME selects the SOAP scheme, and SUFFIX_KEY holds a comma
        /// separated list of names whose values form the suffix.
        /// </summary>
        private const String SUFFIX_SCHEME = "soap-suffix-scheme";
        private const String SUFFIX_KEY = "suffix-key";
        private const char SUFFIX_DELIM = ',';
        private const String SUFFIX_SEPARATOR = ".";

        /// <summary>
        /// Null means no custom name can be built: the rule has no properties, or the payload's
        /// reflector is not a WCF one. Once both checks pass, the result is never null, because the
        /// SOAP fallback returns at least the definition name.
        /// </summary>
        public String getNameForMatchingPayload(IMatchPointPayload payLoad, IMatchPointRule matchRule, String definitionName, ADBoolean shouldDeferIdentification)
        {
            SOAPPayload soapPayload = (SOAPPayload)payLoad;
            WCFMatchRule wcfMatchRule = (WCFMatchRule)matchRule;

            if (wcfMatchRule.getRuleProperties() == null || wcfMatchRule.getRuleProperties().Length == 0)
            {
                Log.Debug("No rule properties for custom name.");
                return null;
            }

            if (!(soapPayload.getReflector() is WCFEndPointReflector reflector))
            {
                Log.Debug("Cannot use rule properties. Not using WCF endpoint reflector.");
                return null;
            }

            // The rule properties become a map so each scheme can read its settings by name.
            var properties = NameValuePair.convertNameValuePairsToMap(wcfMatchRule.getRuleProperties());
            Log.Debug($"Get name for payload = {payLoad}, matchRule = {matchRule}, definitionName = {definitionName}");

            // A URI suffix wins only if it found at least one value; a configured but empty URI
            // result still falls through to the SOAP scheme.
            if (TryGetUriSuffix(reflector, definitionName, true, properties, shouldDeferIdentification, out string segmentName))
            {
                return segmentName;
            }

            // For example, with definition name Orders and no suffix scheme set, this returns
            // Orders unchanged.
            return GetSoapSuffix(reflector, definitionName, true, properties, shouldDeferIdentification);
        }

        /// <summary>
        /// Returns the prefix with the SOAP suffix appended, or the bare prefix when no SOAP scheme
        /// is set, the scheme is not PARAM_VALUE, or no values were found.
        /// </summary>
        private static String GetSoapSuffix(WCFEndPointReflector reflector, String segmentPrefix, bool alwaysUsePrefix,
            ADMap<String, String> properties, ADBoolean shouldDeferIdentification)
        {
            var soapSuffixScheme = properties.get(SUFFIX_SCHEME);
            var suffixKey = properties.get(SUFFIX_KEY);

            Log.Trace($"Using SOAP suffix scheme {soapSuffixScheme}");

            if (string.IsNullOrEmpty(soapSuffixScheme))
            {
                return segmentPrefix;
            }

            var suffixScheme = SOAPSuffixSchemeHelper.getEnumValue(soapSuffixScheme);
            string suffixValue = null;
            // SOAP PARAM_VALUE reuses the URI PARAM_VALUE lookup, so the suffix comes from the
            // reflector's parameters.
            if (suffixScheme == SOAPSuffixScheme.PARAM_VALUE)
            {
                suffixValue = HandleDelimitedSuffixKey(reflector, segmentPrefix, properties, URISuffixScheme.PARAM_VALUE, suffixKey);
            }
            else
            {
                Log.Warn($"Unknown SOAP suffix scheme: {soapSuffixScheme}");
            }

            return !string.IsNullOrEmpty(suffixValue)
                // if there is a valid suffix, always include the prefix
                ? segmentPrefix + SUFFIX_SEPARATOR + suffixValue
                : segmentPrefix;
        }


        /// <summary>
        /// Sets segmentName and returns true only when the configured URI scheme yields a non-empty
        /// suffix; otherwise segmentName stays null.
        /// </summary>
        private static bool TryGetUriSuffix(WCFEndPointReflector reflector, String segmentPrefix, bool alwaysUsePrefix,
            ADMap<String, String> properties, ADBoolean shouldDeferIdentification, out String segmentName)
        {
            segmentName = null;
            var uriSuffixScheme = properties.get("uri-suffix-scheme");
            var suffixKey = properties.get(SUFFIX_KEY);
            Log.Trace($"Using URI suffix scheme {uriSuffixScheme}");

            if (string.IsNullOrEmpty(uriSuffixScheme))
            {
                return false;
            }

            string suffixValue = null;

            var suffixScheme = URISuffixSchemeHelper.getEnumValue(uriSuffixScheme);
            // The helper's result is nullable; a null value or an unlisted scheme takes the
            // default branch, logs a warning and leaves the suffix null.
            switch (suffixScheme)
            {
                case URISuffixScheme.PARAM_VALUE:
                    suffixValue = HandleDelimitedSuffixKey(reflector, segmentPrefix, properties, suffixScheme.Value,
                        suffixKey);
                    break;
                case URISuffixScheme.HEADER_VALUE:
                    suffixValue = HandleDelimitedSuffixKey(reflector, segmentPrefix, properties, suffixScheme.Value,
                        suffixKey);
                    break;
                case URISuffixScheme.COOKIE_VALUE:
                    suffixValue = HandleDelimitedSuffixKey(reflector, segmentPrefix, properties, suffixScheme.Value,
                        suffixKey);
                    break;
                default:
                {
                    Log.Warn($"Unsupported URI suffix scheme: {uriSuffixScheme}");
                    break;
                }
            }

            // For example, prefix Orders with header values eu and gold gives Orders.eu.gold.
            if (!string.IsNullOrEmpty(suffixValue))
            {
                segmentName = segmentPrefix + SUFFIX_SEPARATOR + suffixValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Joins the values for every listed key, in key order, with dots. For example, suffix key
        /// region,,tier skips the empty middle entry, and if no values match the result is the
        /// empty string.
        /// </summary>
        private static string HandleDelimitedSuffixKey(WCFEndPointReflector reflector, String segmentPrefix,
            ADMap<String, String> properties, URISuffixScheme scheme, String suffixKey)
        {
            var keys = new List<string>();
            var suffix = new List<string>();
            keys.AddRange(suffixKey.Split(SUFFIX_DELIM));
            Log.Trace($"Retrieving keys {suffixKey}");
            foreach (var key in keys)
            {
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                // A key can match several entries, and all of their values are appended in the
                // order the reflector returns them.
                var values = GetSuffixValues(reflector, scheme, key);
                suffix.AddRange(values);
            }

            return String.Join(SUFFIX_SEPARATOR, suffix.ToArray());
        }

        /// <summary>
        /// Names are compared with ==, so matching is exact and case-sensitive; the LINQ query is
        /// lazy but is enumerated at once by the caller's AddRange.
        /// </summary>
        private static IEnumerable<string> GetSuffixValues(WCFEndPointReflector reflector, URISuffixScheme scheme, string suffixKey)
        {
            switch (scheme)
            {
                case URISuffixScheme.PARAM_VALUE:
                    return reflector.getParameters().Where(p => p.getName() == suffixKey).Select(p => p.getValue());
                case URISuffixScheme.HEADER_VALUE:
                    return reflector.getHeaders().Where(h => h.getName() == suffixKey)
                        .Select(h => h.getValue());
                case URISuffixScheme.COOKIE_VALUE:
                    return reflector.getCookies().Where(h => h.getName() == suffixKey).Select(h => h.getValue());
                default:
                    return Enumerable.Empty<string>();
            }
        }
    }
}
