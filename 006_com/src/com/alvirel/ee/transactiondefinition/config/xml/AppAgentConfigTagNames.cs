/*
 * Holds the XML element names, and a few literal tag fragments, used in application agent
 * configuration, grouped by topic: identity and registration, transaction monitoring, SLA, call
 * graph, data gatherers, async transactions, analytics, federation and more. Nothing here runs. A
 * value written under one name is found only by lookups that use the same string, so each value
 * must match wherever it is written and read. Most members are const strings, which are inlined
 * into referring code when it is built; one is a static field read at runtime.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
    using com.alvirel.ee.transactiondefinition.config.xml.boot;
    using System;


    /// <summary>
    /// Derives from TagNames, so the names declared there can be used unqualified here, and also
    /// through this class's name; the class adds only names, no behavior.
    /// </summary>
    public class AppAgentConfigTagNames : TagNames
    {
        /// <summary>
        /// Identity element names; each value is the constant name in lower case with hyphens, a
        /// pattern many entries below follow but not all.
        /// </summary>
        public const string APPLICATION_ID = "application-id";
        public const string COMPONENT_ID = "component-id";
        public const string MACHINE_ID = "machine-id";
        public const string SERVER_ID = "server-id";
        public const string VENDOR_ID = "vendor-id";
        public const string APP_AGENT_INIT = "app-agent-init";
        public const string APP_AGENT_REREGISTRATION = "app-agent-reregistration";
        public const string FULL_CONFIG_UPDATE_REQUESTED = "full-config-update-requested";
        public const string UNIQUE_HOST_IDENTIFIER = "unique-host-identifier";
        public const string INSTALL_DIR = "install-dir";
        public const string OS_INFO = "os-info";
        public const string JVM_INFO = "jvm-info";
        public const string JVM_ARGS = "jvm-args";
        /// <summary>
        /// The constant name and its value differ here: the element is auto-naming-mode, and that
        /// is what the XML carries, whatever the constant is called.
        /// </summary>
        public const string AUTO_RESOLUTION = "auto-naming-mode";
        /////////////////////////////////
        public const string TRANSACTION_MONITORING_SERVICE = "transaction-monitoring-service";
        /// <summary>
        /// Tier-scoped counterpart of the line above: the same value with a tier-vs- prefix. The
        /// same form is used for the BT exclude configuration and the transaction config timestamp.
        /// </summary>
        public const string TIER_VS_TRANSACTION_MONITORING_SERVICE = "tier-vs-transaction-monitoring-service";

        /// <summary>
        /// IP_CONFIGURATION_START_TAG and IP_CONFIGURATION_END_TAG spell this same name as literal
        /// tags, so all three must change together.
        /// </summary>
        public const string IP_CONFIGURATION = "ip-configuration";
        /// <summary>
        /// Declared static rather than const, unlike its neighbours. Its value is read at runtime,
        /// any code that reaches it can reassign it, and it cannot serve as a switch case label or
        /// an attribute argument. The value is camelCase, not hyphenated like the element names
        /// around it.
        /// </summary>
        public static String APPLICATION_CONFIGURATION_SUFFIX = "applicationConfiguration";
        public const string SNAPSHOT_CONFIGURATION_SERVICE = "snapshot-configuration";
        public const string SNAPSHOT_ON_DEMAND_CONFIGURATION_SERVICE = "snapshot-on-demand-configuration";
        public const string AGENT_PROXY_SERVICE = "agent-proxy-service";
        /// <summary>
        /// Marked Obsolete, so each reference to it draws a build warning.
        /// NEW_BACKEND_RESOLUTION_SERVICE below is a different string, and XML written under one
        /// name is not matched by lookups for the other.
        /// </summary>
        [Obsolete]
        public const string BACKEND_RESOLUTION_SERVICE = "backend-resolution-service";

        public const string NEW_BACKEND_RESOLUTION_SERVICE = "new-backend-resolution-service";

        public const string BT_SLA_CONFIG = "bt-sla-config";
        /// <summary>
        /// Name and value disagree: BT_CONFIG_SERVICE is the element bt-sla-configuration, and the
        /// continuing variant on the next line inserts continuing- into that value, not into
        /// bt-config.
        /// </summary>
        public const string BT_CONFIG_SERVICE = "bt-sla-configuration";
        public const string BT_CONTINUING_CONFIG_SERVICE = "bt-continuing-sla-configuration";
        public const string BT_EXCLUDE_CONFIGURATION = "bt-exclude-configuration";

        public const string TIER_VS_BT_EXCLUDE_CONFIGURATION = "tier-vs-bt-exclude-configuration";
        public const string BT_BACKGROUND_CONFIGURATION = "bt-background-configuration";
        /// <summary>
        /// Plural and singular forms for a list and its entries. The same pairing recurs below for
        /// SLAs, excluded and always-show packages, backend tiers, custom loggers, exit point
        /// definitions, POCO gatherers and info point configs.
        /// </summary>
        public const string BT_EXCLUDES = "bt-excludes";
        public const string BT_EXCLUDE = "bt-exclude";

        public const string COMPONENT_IP_MAPPING = "component-ip-mapping";
        public const string IP_MAPPING = "ip-mapping";
        public const string SNAPSHOT_CONFIG = "snapshot-config";
        public const string COMPONENT = "component";
        public const string NODE_COMPONENT_ID = "node-component-id";
        public const string IP = "ip";
        public const string PORT = "port";
        /// <summary>
        /// Hyphenated as time-stamp, while other timestamp names below are written as timestamp,
        /// for example bt-config-timestamp, so each name must be taken from its constant rather
        /// than retyped.
        /// </summary>
        public const string TIME_STAMP = "time-stamp";
        /// <summary>
        /// Complete literal tags including the angle brackets. Each equals TIME_STAMP wrapped in
        /// brackets, so a start tag with attributes, such as one carrying an id, would not match
        /// it.
        /// </summary>
        public const string TIME_STAMP_START_TAG = "<time-stamp>";
        public const string TIME_STAMP_END_TAG = "</time-stamp>";

        public const string IP_CONFIGURATION_START_TAG = "<ip-configuration>";
        public const string IP_CONFIGURATION_END_TAG = "</ip-configuration>";
        public const string TRANSACTION_CONFIG_TIME_STAMP = "transaction-config-time-stamp";
        public const string TIER_VS_TRANSACTION_CONFIG_TIME_STAMP = "tier-vs-transaction-config-time-stamp";
        public const string JMX_CONFIG_TIME_STAMP = "jmx-config-time-stamp";
        public const string JMX_DOMAINS = "jmx-domains";
        public const string JMX_CONFIG = "jmx-config";
        public const string JMX_UPDATED_CONFIG = "jmx-updated-config";
        public const string JMX_DELETED_CONFIG = "jmx-deleted-config";

        public const string IP_CONFIG_TIME_STAMP = "ip-config-time-stamp";
        public const string BT_CONFIG_TIMESTAMP = "bt-config-timestamp";
        public const string BT_CONFIG_NON_ORIGINATING_TIMESTAMP = "bt-config-non-originating-timestamp";
        /// <summary>
        /// Left open, without the closing bracket, so it also matches a start tag that carries
        /// attributes. As a result, a plain substring search for it also hits
        /// TRANSACTION_GROUP_START_TAG at the same position. The end tag includes the closing
        /// bracket, so it does not match the group's end tag.
        /// </summary>
        public const string TRANSACTION_START_TAG = "<transaction";
        public const string TRANSACTION_END_TAG = "</transaction>";
        public const string TRANSACTION_GROUP_START_TAG = "<transaction-group";
        public const string TRANSACTION_GROUP_END_TAG = "</transaction-group>";
        /// <summary>
        /// Also left open for attributes, like TRANSACTION_START_TAG; only the end tag is closed.
        /// </summary>
        public const string EXCLUDES_START_TAG = "<excludes";
        public const string EXCLUDES_END_TAG = "</excludes>";
        public const string QUOTE = "\"";
        /// <summary>
        /// Unlike the transaction start tags, this one is closed with a bracket, so it matches only
        /// a business-transactions tag written without attributes.
        /// </summary>
        public const string TRANSACTION_DEFINITION_CONFIG_START_TAG = "<business-transactions>";
        public const string TRANSACTION_DEFINITION_CONFIG_END_TAG = "</business-transactions>";

        public const string COMPONENT_IP_CONFIG = "component-ip-config";

        public const string SLA_POLICY = "sla-policy";
        public const string ON_WARNING = "on-warning";
        public const string MAX = "max";
        /// <summary>
        /// The -in-min suffix here and on FREQUENCY_IN_MIN puts the unit, minutes, into the element
        /// name itself.
        /// </summary>
        public const string DURATION_IN_MIN = "duration-in-min";
        public const string OCCURRENCE_POLICY = "occurrence-policy";
        public const string FREQUENCY = "frequency";
        public const string TIME_POLICY = "time-policy";
        public const string FREQUENCY_IN_MIN = "frequency-in-min";
        public const string ID = "id";
        public const string COLLECT = "collect";
        public const string TIME_THRESHOLD = "time-threshold";
        public const string ERROR_THRESHOLD = "error-threshold";
        public const string BT_SLAS = "bt-slas";
        public const string BT_SLA = "bt-sla";
        /// <summary>
        /// The warning and critical variants of the time and error thresholds are four separate
        /// elements, apart from the plain TIME_THRESHOLD and ERROR_THRESHOLD above.
        /// </summary>
        public const string WARNING_TIME_THRESHOLD = "warning-time-threshold";
        public const string WARNING_ERROR_THRESHOLD = "warning-error-threshold";
        public const string CRITICAL_TIME_THRESHOLD = "critical-time-threshold";
        public const string CRITICAL_ERROR_THRESHOLD = "critical-error-threshold";

        /////
        //Transaction Monitoring Service
        public const string APPLICATION_CONFIGURATION_TIMESTAMP = "application-configuration-timestamp";
        public const string CALLGRAPH_CONFIGURATION_SERVICE = "callgraph-configuration-service";
        /// <summary>
        /// The value, application-name-vs-app-wide-configuration-map, differs from the constant
        /// name; the timestamp map on the next line uses the same application-name-vs- prefix.
        /// </summary>
        public const string APPLICATION_WIDE_CONFIGURATION_MAP = "application-name-vs-app-wide-configuration-map";
        public const string APPLICATION_CONFIG_TIMESTAMP_MAP = "application-name-vs-config-timestamps";
        public const string CALL_GRAPH_CONFIG = "call-graph-config";
        public const string SLA_QUIET_TIME = "sla-quiet-time";
        public const string SAMPLING_RATE = "sampling-rate";
        public const string SHOW_RAW_SQL = "show-raw-sql";
        public const string HOTSPOTS_ENABLED = "hotspots-enabled";
        public const string EXCLUDED_PACKAGES = "excluded-packages";
        public const string EXCLUDED_PACKAGE = "excluded-package";
        public const string ALWAYS_SHOW_PACKAGES = "always-show-packages";
        public const string ALWAYS_SHOW_PACKAGE = "always-show-package";
        public const string BACKEND_TIERS = "backend-tiers";
        public const string BACKEND_TIER = "backend-tier";
        /// <summary>
        /// Constant name and value differ: the element is tier-id-properties.
        /// </summary>
        public const string TIER_IDENTITY = "tier-id-properties";
        public const string NODE = "node";
        public const string SNAPSHOT_COLLECTION_POLICY_CONFIG_TIME_STAMP = "snapshot-collection-policy-config-time-stamp";
        /// <summary>
        /// These two have a bt- prefix in their values though not in their names. The
        /// application-level error configuration further below is a separate element,
        /// app-error-configuration.
        /// </summary>
        public const string ERROR_CONFIGURATION = "bt-error-configuration";
        public const string STALL_CONFIGURATION = "bt-stall-configuration";
        public const string INSTRUMENTATION_LEVEL = "instrumentation-level";
        public const string SERVER_VERSION = "server-version";
        public const string ACCOUNT_EDITION = "account-edition";

        ///////////////////////////////////////
        //bootstrap requests and settings
        public const string USE_NEW_ASYNC_ACTIVITY_TRACKING = "use-new-async-activity-tracking";
        public const string AGENT_VERSION = "agent-version";
        public const string NODE_NAME_PREFIX = "node-name-prefix";
        public const string REUSE_NODE_NAME = "reuse-node-name";
        public const string EPHEMERAL_NODE = "ephemeral-node";
        public const string APP_ERROR_CONFIGURATION = "app-error-configuration";
        ///////////////////////////////////////
        public const string CUSTOM_LOGGER_DEFINITIONS = "custom-logger-definitions";
        public const string CUSTOM_LOGGER_DEFINITION = "custom-logger-definition";
        public const string CONTROLLER_VERSION = "controller-version";
        public const string CONTROLLER_PROFILE = "controller-profile";
        public const string DISABLE = "disable";
        public const string METHOD_PARAM_EXCEPTION_INDEX = "method-param-exception-index";

        ///////////////////////////////////////////////////////////////
        /// POJO / Method Data Gatherling related configs            //
        ///////////////////////////////////////////////////////////////
        public const string POJO_METHOD_DEFINITION = "pojo-method-definition";
        public const string METHOD_PARAMETER_TYPES = "method-parameter-types";
        public const string METHOD_INVOCATION_DATA_MATCH_CONDITIONS = "method-invocation-data-match-conditions";
        public const string METHOD_INVOCATION_DATA_MATCH_CONDITION = "method-invocation-data-match-condition";
        /// <summary>
        /// The basic match pattern and string match sit beside an extended type and pattern,
        /// mirroring the basic and extended fields that ParserUtil sets on StringMatch.
        /// </summary>
        public const string MATCH_PATTERN = "match-pattern";
        public const string STRING_MATCH = "string-match";
        public const string EXTENDED_MATCH_TYPE = "extended-match-type";
        public const string EXTENDED_MATCH_PATTERN = "extended-match-pattern";
        public const string METHOD_DATA_GATHERER_CONFIG = "method-data-gatherer-config";
        public const string GATHERER_TYPE = "gatherer-type";
        public const string RETURN_VALUE = "return-value";
        public const string POSITION = "position";
        public const string OBJECT_DATA_TRANSFORMER = "object-data-transformer";
        public const string TRANSFORMER_TYPE = "transformer-type";
        public const string USE_TO_STRING = "use-to-string";
        public const string OBJECT_STATE_GETTER_METHODS = "object-state-getter-methods";
        public const string FIELD_NAME = "field-name";
        public const string USER_DEFINED_NAME = "user-defined-name";
        public const string ITEM = "item";
        /// <summary>
        /// The constant is singular but the value is plural, custom-exit-point-configurations, and
        /// it sits next to the separate custom-exit-point-definitions list.
        /// </summary>
        public const string CUSTOM_EXIT_POINT_CONFIGURATION = "custom-exit-point-configurations";
        public const string CUSTOM_EXIT_POINT_DEFINITIONS = "custom-exit-point-definitions";
        public const string CUSTOM_EXIT_POINT_DEFINITION = "custom-exit-point-definition";
        public const string INSTRUMENTATION_POINT = "instrumentation-point";
        public const string APPLY_FOR_ALL_TRANSACTIONS = "apply-for-all-transactions";
        public const string BUSINESS_TRANSACTION_IDS = "business-transaction-ids";
        public const string DATA_GATHERER_CONFIGURATIONS = "data-gatherer-configurations";
        public const string DATA_GATHERER_CONFIG = "data-gatherer-config";
        public const string POCO_DATA_GATHERERS = "poco-data-gatherers";
        public const string POCO_DATA_GATHERER = "poco-data-gatherer";
        public const string EXIT_POINT_IDENTIFIERS = "exit-point-identifiers";

        public const string INFO_POINT_GATHERER_CONFIGS = "info-point-gatherer-configs";
        public const string INFO_POINT_GATHERER_CONFIG = "info-point-gatherer-config";
        public const string INFO_POINT_METRIC_DEFINITIONS = "info-point-metric-definitions";
        public const string INFO_POINT_METRIC_DEFINITION = "info-point-metric-definition";
        public const string METRIC_ID = "metric-id";
        public const string METRIC_TIME_ROLLUP_TYPE = "metric-time-rollup-type";


        ///////////////////////////////////////////////////////////////////////////////
        /// Async transaction config                                                //
        ///////////////////////////////////////////////////////////////////////////////
        public const string ASYNC_TRANSACTION_CONFIGS = "async-transaction-configs";
        /// <summary>
        /// The value has configs, plural, before -change-timestamp, unlike the constant name.
        /// </summary>
        public const string ASYNC_TRANSACTION_CONFIG_CHANGE_TIMESTAMP = "async-transaction-configs-change-timestamp";


        /// <summary>
        /// Back end attributes
        /// </summary>
        public const string AUTO_DISCOVERY_BACKEND_CONFIG_TIMESTAMP = "auto-discovery-backend-conf-timestamp";

        /////////////////
        //EUM Config

        public const string EUM_CONFIGURATION = "eum-configuration";

        public const string ACCOUNT_PROFILE_TIMESTAMP = "account-profile-timestamp";
        public const string ACCOUNT_PROFILE = "account-profile";

        /// <summary>
        /// The element is contextual-logging, without the enabled suffix that the constant name
        /// carries.
        /// </summary>
        public const string CONTEXTUAL_LOGGING_ENABLED = "contextual-logging";

        /// <summary>
        /// The request list and its timestamp differ in number: process-snapshot-requests against
        /// process-snapshot-request-timestamp.
        /// </summary>
        public const string PROCESS_SNAPSHOT_REQUESTS = "process-snapshot-requests";
        public const string PROCESS_SNAPSHOTS_REQUEST_TIMESTAMP = "process-snapshot-request-timestamp";

        /// <summary>
        /// Both values drop the -config suffix of their constant names.
        /// </summary>
        public const string ACCOUNT_GUID_CONFIG = "account-guid";
        public const string CTRL_GUID_CONFIG = "controller-guid";

        //Limit the maximum number of transactions that can be discovered, there is a corresponding quota on the controller as well
        public const string DISCOVERED_BT_LIMIT = "discovered-bt-limit";

        ///////////////////////////////////////////////////////////////////////////////
        /// Agentless Analytics Configuration                                       //
        ///////////////////////////////////////////////////////////////////////////////
        public const string ANALYTICS_CONFIG = "analytics-config";
        public const string ANALYTICS_CONFIG_TIMESTAMP = "analytics-config-timestamp";

        // Federation related information
        // The federation Config is only sent if it exists otherwise a flag which just says that the config doesn't exist is sent
        public const string FEDERATION_CONFIG = "federation-config";
        public const string FEDERATION_CONFIG_TIMESTAMP = "federation-config-timestamp";
        public const string FEDERATION_CONFIG_EXISTS_FLAG = "federation-config-exists";

        /// <summary>
        /// NPM Settings
        /// </summary>
        [Obsolete]
        public const string NPM_CONFIG = "npm-config";
        /// <summary>
        /// Obsolete along with NPM_CONFIG above, as are both netviz names below.
        /// </summary>
        [Obsolete]
        public const string NPM_CONFIG_TIMESTAMP = "npm-config-timestamp";

        /// <summary>
        /// Netviz configuration
        /// </summary>
        [Obsolete]
        public const string NETVIZ_CONFIG_REQUEST = "netviz-config-request";
        /// <summary>
        /// Netviz configuration
        /// </summary>
        [Obsolete]
        public const string NETVIZ_CONFIG_RESPONSE = "netviz-config-response";

        /// <summary>
        /// Analytics Dynamic Service configuration
        /// </summary>
        public const string ANALYTICS_DYNAMIC_SVC_CONFIG = "analytics-dynamic-service-config";
        /// <summary>
        /// Each analytics section has its own timestamp element, formed by adding -timestamp to the
        /// section value, both here and for BT type conversion below.
        /// </summary>
        public const string ANALYTICS_DYNAMIC_SVC_CONFIG_TIMESTAMP = "analytics-dynamic-service-config-timestamp";

        /// <summary>
        /// Analytics BT Conversion Config
        /// </summary>
        public const string ANALYTICS_BT_TYPE_CONVERSION_CONFIG = "analytics-bt-type-conversion-config";
        public const string ANALYTICS_BT_TYPE_CONVERSION_CONFIG_TIMESTAMP = "analytics-bt-type-conversion-config-timestamp";

        /// <summary>
        /// Feature support response
        /// </summary>
        public const string AGENT_SUPPORTED_FEATURES = "agent-supported-features";
        public const string TAGS = "tags";
    }

}
