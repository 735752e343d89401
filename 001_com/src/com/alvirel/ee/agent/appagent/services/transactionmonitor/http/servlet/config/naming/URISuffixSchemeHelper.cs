/*
 * Turns a uri-suffix-scheme configuration string into a URISuffixScheme by direct lookup in a map
 * that the static constructor fills once. The keys are the only accepted names, and
 * URIPrefixNamingScheme.getSuffix treats a null result as an unknown scheme and logs it.
 */
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet.config.naming
{
    public class URISuffixSchemeHelper
    {
        private static readonly ADMap<string, URISuffixScheme?> fields = new ADHashMap<string, URISuffixScheme?>();

        static URISuffixSchemeHelper()
        {
            fields.put("uri-segment-number", URISuffixScheme.URI_SEGMENT_NUMBER);
            fields.put("param-value", URISuffixScheme.PARAM_VALUE);
            fields.put("header-value", URISuffixScheme.HEADER_VALUE);
            fields.put("cookie-value", URISuffixScheme.COOKIE_VALUE);
            fields.put("method", URISuffixScheme.METHOD);
            fields.put("remote-user", URISuffixScheme.REMOTE_USER);
            fields.put("last-n-segments", URISuffixScheme.LAST_N_SEGMENTS);
            fields.put("first-n-segments", URISuffixScheme.FIRST_N_SEGMENTS);
            fields.put("remote-host", URISuffixScheme.REMOTE_HOST);
            fields.put("remote-addr", URISuffixScheme.REMOTE_ADDR);
            fields.put("attribute", URISuffixScheme.ATTRIBUTE);
            fields.put("session-key", URISuffixScheme.SESSION_KEY);
            fields.put("custom-expression", URISuffixScheme.CUSTOM_EXPRESSION);
        }

        /// <summary>
        /// Each scheme has exactly one name here. Adding a scheme takes both an entry in this map
        /// and a case in URIPrefixNamingScheme.getSuffix; without the case, the default branch logs
        /// it and returns the prefix.
        /// </summary>
        public static URISuffixScheme? getEnumValue(string input)
        {
            return fields.get(input);
        }
    }
}
