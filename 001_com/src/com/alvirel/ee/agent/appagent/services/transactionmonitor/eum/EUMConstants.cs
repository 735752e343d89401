/*
 * Holds compile-time string constants: an EUM cookie, header and request parameter name, a run of
 * lowercase hyphenated keys, and three mixed-case attribute names, plus a nested two-value enum.
 * Because these are const, their values are copied into any compiled code that reads them, so
 * changing one requires rebuilding every user.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    public class EUMConstants
    {
        public const string LOCATION_COOKIE_NAME = "ralbevelgeo";
        public const string DATA_HEADER_NAME = "ralbeveljsheader";
        public const string DISABLE_EUM_PARAM_NAME = "ralbevel-disable-eum";

        public const string ENABLE_EUM = "enable-eum";
        public const string ENABLE_EUM_DEBUG = "enable-eum-debug";
        public const string ENABLE_EUM_COOKIE = "enable-eum-cookie";
        public const string ENABLE_EUM_USER_AGENT_FILTERING = "enable-eum-user-agent-filtering";
        public const string EUM_USER_AGENT_WHITELIST = "eum-user-agent-whitelist";
        public const string EUM_APP_KEY = "eum-app-key";
        public const string EUM_BEACON_URL = "eum-beacon-url";
        public const string EUM_ASYNC_JS_URL = "eum-async-js-url";
        public const string EUM_GEO_RESOLVER_URL = "eum-geo-resolver-url";
        /// <summary>
        /// The constant name drops the per-response suffix that its value carries.
        /// </summary>
        public const string EUM_MAX_COOKIE_LIMIT = "eum-max-cookie-limit-per-response";
        public const string ENABLE_ASYNC2_EUM_CONTEXT_LOOKUP = "enable-async2-eum-context-lookup";
        public const string ENABLE_NEW_BT_EXCLUDE_LOGIC = "enable-new-bt-exclude-logic";
        public const string ENABLE_EUM_BT_DURATION = "enable-eum-bt-duration";
        public const string EUM_SEND_IMAGE_BEACON = "eum-send-image-beacon";
        /// <summary>
        /// Unlike the name, the value keeps the eum- prefix shared by the keys above.
        /// </summary>
        public const string RESET = "eum-reset";
        /// <summary>
        /// These three values share a mixed-case prefix, unlike the hyphenated keys before them.
        /// </summary>
        public const string ATTRIBUTE_JS_HEADER = "AlviRel_JS_HEADER";
        public const string ATTRIBUTE_STARTTIME = "AlviRel_TX_START";
        public const string ATTRIBUTE_JS_FOOTER = "AlviRel_JS_FOOTER";

        public const string COOKIE_CONSENT = "cookie-consent-required";

        public const string ALWAYS_ADD_EUM_METADATA_IN_HTTP_HEADERS = "always-add-eum-metadata-in-http-headers";


        /// <summary>
        /// Nested, so it is referenced as EUMConstants.ContextInitType; with default numbering
        /// SERVLET is 0 and GRAILS is 1.
        /// </summary>
        public enum ContextInitType
        {
            SERVLET,
            GRAILS
        }
    }
}
