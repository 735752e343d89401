/*
 * Collects the texts of transaction-monitoring settings: correlation, JDBC tracking, servlet, EJB
 * and Spring entry classes, backend discovery, snapshot and metric limits, async instrumentation,
 * GC visibility and log enrichment. Most members are const strings; a few are const bool or int
 * values whose names end in _DEFAULT or begin with DEFAULT_. One member is a static readonly
 * nullable enum, and its type is the only one from outside this class that the code names. Nothing
 * here reads or validates a setting.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.spi;

namespace com.alvirel.ee.config
{
    /// <summary>
    /// Unlike the abstract tag holder, this class is concrete and has the implicit public
    /// constructor, yet an instance carries no state. Every member is const (implicitly static) or
    /// static readonly, so all access goes through the type name.
    /// </summary>
    public class TransactionMonitorProperty
    {
        public const string MAX_TRANSACTIONS_PROPERTY = "max-business-transactions";
        public const string CORRELATE_TRANSACTION = "enable-transaction-correlation";
        public const string BT_DATA_REQUEST = "bt-data-request";
        public const string ENABLE_JMS_RECEIVE_CORRELATION = "enable-jms-receive-correlation";
        public const string ENABLE_COMPLETION_LISTENER_CORRELATION = "enable-completion-listener-correlation";
        public const string COLLECT_USER_DATA_SYNC = "collect-user-data-sync";
        public const string MIN_SLOW_REQUEST_CAPTURE_TIME = "min-slow-request-capture-time";
        public const string SHOULD_RENAME_ASYNC_SEGMENTS_ON_RUN = "should-rename-async-segments-on-run";

        /// <summary>
        /// The five JDBC object-kind texts share the 'jdbc-' prefix. JDBC_ID_KEEP_ALIVE_MINS writes
        /// 'jdbcid' as one word, and a lookup must reproduce that exactly.
        /// </summary>
        public const string JDBC_CONNECTIONS = "jdbc-connections";
        public const string JDBC_STATEMENTS = "jdbc-statements";
        public const string JDBC_RESULTSETS = "jdbc-resultsets";
        public const string JDBC_PREPARED_STATEMENTS = "jdbc-prepared-statements";
        public const string JDBC_CALLABLE_STATEMENTS = "jdbc-callable-statements";
        public const string JDBC_ID_KEEP_ALIVE_MINS = "jdbcid-keep-alive-mins";
        public const string JDBC_DBCAM_INTEGRATION_ENABLED = "jdbc-dbcam-integration-enabled";

        public const string COMMON_SQL_CACHE = "common-sql-cache";
        public const string CAPTURE_RAW_SQL = "capture-raw-sql";
        public const string ANALYTICS_SQL_CPM_LIMIT = "analytics-sql-cpm-limit";

        public const string ENABLE_RESULTSET_TRACKING = "enable-resultset-tracking";
        public const string CORRELATION_ENTRY_POINT_HEADER_TYPE = "correlation-entry-point-header-type";
        /// <summary>
        /// The text is 'delete-orphaned-crc-after', without the word interval. The next identifier,
        /// LAST_DITCH_CRC_DELETION_METHODS, holds 'last-ditch-transaction-disposal-methods', so
        /// neither text echoes its identifier.
        /// </summary>
        public const string DELETE_ORPHANED_CRC_INTERVAL = "delete-orphaned-crc-after";
        public const string LAST_DITCH_CRC_DELETION_METHODS = "last-ditch-transaction-disposal-methods";

        /// <summary>
        /// Several entry-point class lists come in pairs, each with a 'dynamic-' twin: servlet
        /// filter, servlet, EJB, message listener and Spring bean. The completion listeners and the
        /// Spring integration receive markers have no twin.
        /// </summary>
        public const string ENABLE_SERVLET_FILTER = "enable-servlet-filter";
        public const string SERVLET_FILTER_CLASSES = "servlet-filter-classes";
        public const string DYNAMIC_SERVLET_FILTER_CLASSES = "dynamic-servlet-filter-classes";
        public const string SERVLET_CLASSES = "servlet-classes";
        public const string DYNAMIC_SERVLET_CLASSES = "dynamic-servlet-classes";
        public const string EJB_CLASSES = "ejb-classes";
        public const string DYNAMIC_EJB_CLASSES = "dynamic-ejb-classes";
        /// <summary>
        /// The text is just 'message-listeners'; the word custom appears only in the identifier.
        /// </summary>
        public const string CUSTOM_MESSAGE_LISTENERS = "message-listeners";
        public const string DYNAMIC_MESSAGE_LISTENERS = "dynamic-message-listeners";
        public const string COMPLETION_MESSAGE_LISTENERS = "completion-message-listeners";
        public const string SPRING_BEAN_CLASSES = "spring-bean-classes";
        public const string DYNAMIC_SPRING_BEAN_CLASSES = "dynamic-spring-bean-classes";
        public const string SPRING_INTEGRATION_RECEIVE_MARKER_CLASSES = "spring-integration-receive-marker-classes";
        public const string ENABLE_DEFAULT_HTTP_ERROR_CODES = "enable-default-http-error-code-reporter";
        public const string CAPTURE_ERROR_URLS = "capture-error-urls";
        public const string PREREGISTER_CUSTOM_BT = "pre-register-custom-bt";
        public const string DOWNSTREAM_TX_DETECTION_ENABLED = "downstream-tx-detection-enabled";
        public const string CAPTURE_SET_STATUS = "capture-set-status";
        public const string ENABLE_BT_CPU_TIME_MONITORING = "enable-bt-cpu-time-monitoring";
        /// <summary>
        /// The _DEFAULT constant that follows a key holds the value matched to that key by name,
        /// here false. Being const, it is inlined at compile time, so a changed default reaches
        /// other assemblies only after they are rebuilt.
        /// </summary>
        public const string ENABLE_BT_BLOCK_AND_WAIT_TIME_MONITORING = "enable-bt-block-wait-time-monitoring";
        public const bool ENABLE_BT_BLOCK_AND_WAIT_TIME_MONITORING_DEFAULT = false;
        public const string SLOW_REQUEST_THRESHOLD = "slow-request-threshold";
        public const string SLOW_REQUEST_MONITOR_INTERVAL = "slow-request-monitor-interval";
        public const string SLOW_REQUEST_DEVIATION = "slow-request-deviation";
        public const string DEBUG_INTERCEPTORS = "debug-interceptors";
        public const string PRINT_CLASSES = "print-class-info";
        public const string BT_REGISTRATION_INTERVAL = "bt-registration-interval-in-seconds";
        public const string BT_REGISTRATION_DELAYED_INTERVAL = "bt-registration-delayed-interval-in-seconds";
        public const string HTTP_BACKEND_RESOLUTION_FIRST_N_SEGMENTS = "http-backend-uri-resolution-first-n-segments";
        public const string HTTP_BACKEND_RESOLUTION_LAST_N_SEGMENTS = "http-backend-uri-resolution-last-n-segments";

        public const string EJB2_EXCLUDE_EXTENDING_CLASSES = "ejb2-exclude-extending-classes";
        public const string EJB2_EXCLUDE_CLASS_NAMES = "ejb2-exclude-class-names";
        
        public const string MAX_DISCOVERED_BACKENDS = "max-discovered-backends";
        /// <summary>
        /// The order is reversed from the _DEFAULT pattern, with a DEFAULT_ prefix. The int value,
        /// 300, sits directly after the max-discovered-backends key.
        /// </summary>
        public const int DEFAULT_MAX_DISCOVERED_BACKENDS = 300;

        public const string ENABLE_AXIS2_TRANSPORT_CORRELATION = "enable-axis2-transport-correlation";
        /// <summary>
        /// No key text in this class matches this default by name; it stands alone as a bool set to
        /// true.
        /// </summary>
        public const bool GROUP_UNMONITORED_BACKENDS_DEFAULT = true;
        public const string MAX_DEPTH_TO_SCAN_FOR_CONNECTION = "max-depth-to-scan-for-connection";
        public const string MAX_LOG_MESSAGES_PER_SNAPSHOT = "max-log-messages-per-snapshot";

        public const string DISABLE_CORRELATION_SPLIT = "disable-correlation-split";
        public const string IGNORE_EXITCALL_ON_REENTRY = "ignore-exitcall-on-reentry";
        public const string THREAD_CORRELATION = "thread-correlation";
        public const string THREAD_CORRELATION_CLASSES = "thread-correlation-classes";
        public const string THREAD_CORRELATION_CLASSES_EXCLUDE = "thread-correlation-classes-exclude";

        public const string DISABLE_OOTB_TURBO_INTERCEPTORS = "disable-ootb-turbo-interceptors";

        /// <summary>
        /// Here the default comes before its key. The value is 300, and the key text names its unit
        /// as seconds.
        /// </summary>
        public const int DEFAULT_DEADLOCK_DETECTION_INTERVAL = 300;
        public const string DEADLOCK_DETECTION_INTERVAL = "deadlock-detection-interval-in-seconds";

        public const string THREAD_CPU_CAPTURE_OVERHEAD_THRESHOLD_IN_MILLIS = "thread-cpu-capture-overhead-threshold-in-ms";
        public const string MIN_ART_TO_CAPTURE_BT_CPU = "min-art-to-capture-bt-cpu";

        public const string MAX_PREPARED_STATEMENT_GLOBAL_CACHE_SIZE = "max-prepared-statement-cache-size";
        public const string MAX_PREPARED_STATEMENT_SQL_LENGTH = "max-prepared-statement-sql-length";

        public const string DISABLE_TOP_BACKEND_MONITORING = "disable-top-backend-monitoring";
        public const string MAX_TOP_BACKENDS_TO_PROCESS = "max-top-backends-to-process";

        public const string USE_POOLING_HASHMAPS = "use-pooling-hashmaps";

        public const string MAX_DEFERRED_EXIT_CALLS = "max-deferred-exit-calls";
        public const string SAVE_ALL_EXIT_CALLS = "save-all-exit-calls";
        public const string MAX_DATA_GATHERERS = "max-data-gatherers";
        public const string MAX_DATA_POINTS_PER_GATHERER = "max-data-points-per-gatherer";
        public const string MAX_DATA_LENGTH_PER_GATHERER = "max-data-length-per-gatherer";
        public const string MAX_SAVED_EXIT_CALLS = "max-saved-exit-calls";
        public const string ENABLE_SOAP_HEADER_CORRELATION = "enable-soap-header-correlation";
        public const string PAUSE_BEFORE_RESET_PROPERTY = "pause-before-reset";
        public const string USE_NEW_ASYNC_CORRELATION = "use-new-async-correlation";
        public const string REPORT_NANO_SECOND_METRICS_FOR_BACKENDS = "report-nano-sec-metrics-for-backends";
        public const string ENABLE_LAST_DITCH_BTCLEANUP_INTERCEPTOR = "enable-last-ditch-cleanup-interceptor";
        public const string USE_LOCAL_ONLY_SQL_CACHE = "use-local-only-sql-cache";
        public const string MAX_ASYNC_TASK_REGISTRATIONS_ALLOWED = "max-async-task-registrations-allowed";
        public const string FALL_BACK_TO_WS_SERVICE_URI = "fall-back-to-ws-service-uri";
        public const string PERCENTILE_METHOD_OPTION = "percentile-method-option";
        public const string DISABLE_PERCENTILE_METRICS = "disable-percentile-metrics";
        /// <summary>
        /// The _PROP_NAME identifiers do not echo their texts: this one holds
        /// 'background-transaction-reporter-sync', and the next holds 'async-all-metrics'.
        /// </summary>
        public const string SYNC_METRIC_AGGREGATOR_PROP_NAME = "background-transaction-reporter-sync";
        public const string ASYNC_METRICS_PROP_NAME = "async-all-metrics";
        public const string ENABLE_SPRING_INTEGRATION_ENTRY_POINTS = "enable-spring-integration-entry-points";
        public const string PAUSE_TRANSACTION_MONITORING = "pause-transaction-monitoring";
        public const string USE_OLD_SERVLET_SPLIT_FOR_GET_PARM_VALUE_RULE_PROP_NAME = "use-old-servlet-split-for-get-parm-value-rule";


        public const string MAX_CORRELATION_HEADER_SIZE = "max-correlation-header-size";

        public const string MAX_SNAPSHOT_SEQUENCE_SIZE = "max-snapshot-sequence-size";
        
        public const string MAX_INPROCESS_SEGMENTS = "max-in-process-segments";

        public const string USE_NEW_EJB3_NAMING_RULE = "use-new-ejb3-naming-rule";

        public const string MAX_METRIC_NAME_LENGTH = "max-metric-name-length";

        public const string DISABLE_SOCKET_COLLECTION_PROP_NAME = "disable-socket-collection";

        public const string WEBOBJECTS_URI_CONSTRUCTION_SCHEME = "webobjects-uri-construction-scheme";
        public const string MAX_TRANSIENT_URL_CAPTURES_ALLOWED = "max-transient-url-captures-allowed";

        public const string MAX_INTROSPECTION_DATA_LIMIT="max-introspection-data-limit";
        public const string MAX_INTROSPECTION_PROFILE_DATA_LIMIT="max-introspection-profile-data-limit";

        public const string SUPPORT_CROSS_APP_CORRELATION = "support-cross-app-correlation";

        public const string SUPPORT_FEDERATED_APP_CORRELATION = "support-federated-app-correlation";

        public const string TRACK_ASYNC_INSIDE_CUSTOM_EXIT  = "track-async-inside-custom-exit";

        public const string CHECK_BT_EXCLUDES_EARLY  = "check-bt-excludes-early";

        public const string REPORT_ASYNC_PROCESSING_TIME  = "report-async-processing-time";

        /// <summary>
        /// Async, Spring bean and EJB instrumentation each get an overall cap text and a
        /// '-by-package' cap text, six distinct texts in all.
        /// </summary>
        public const string MAX_ASYNC_TRANSFORMED_CLASSES = "max-async-transformed-classes";
        public const string MAX_ASYNC_TRANSFORMED_CLASSES_BY_PACKAGE = "max-async-transformed-classes-by-package";
        /// <summary>
        /// The text mixes separators and ends in 'noteffective_threshold' with an underscore. A
        /// lookup must use this exact spelling rather than an all-hyphen form.
        /// </summary>
        public const string ASYNC_INSTRUMENTATION_NOTEFFECTIVE_THRESHOLD = "async-instrumentation-noteffective_threshold";

        public const string MAX_SPRING_BEAN_TRANSFORMED_CLASSES = "max-spring-bean-transformed-classes";
        public const string MAX_SPRING_BEAN_TRANSFORMED_CLASSES_BY_PACKAGE = "max-spring-bean-transformed-classes-by-package";

        public const string MAX_EJB_TRANSFORMED_CLASSES = "max-ejb-transformed-classes";
        public const string MAX_EJB_TRANSFORMED_CLASSES_BY_PACKAGE = "max-ejb-transformed-classes-by-package";


        //DEBUG/LOG PROPERTIES
        public const string INFO_PROVIDER_DISABLED = "transaction-monitor-info-provider-mbean-disabled";
        /// <summary>
        /// Both texts in this debug/log group begin with 'transaction-monitor-info-provider'. One
        /// ends in 'mbean-disabled' and the other in 'detailed'.
        /// </summary>
        public const string INFO_PROVIDER_DETAILED = "transaction-monitor-info-provider-detailed";
        //DEBUG/LOG PROPERTIES-END
        
        public const string MAX_BACKEND_HOST_NAME_LENGTH = "max-backend-host-name-length";

        /// <summary>
        /// The heap-count texts share the 'heap-count-' prefix. The switch ends in 'bci-enable'
        /// instead of beginning with 'enable-' like most switches in this class.
        /// </summary>
        public const string HEAP_COUNT_ENABLED_PROPERTY = "heap-count-bci-enable";
        public const string HEAP_COUNT_CLASSES_TO_TRACK_PROPERTY = "heap-count-class-names-to-track";
        public const string HEAP_COUNT_SELF_COUNTING_PROPERTY = "heap-count-self-counting";

        public const string ENABLE_JMX_GC_VISIBILITY = "enable-jmx-gc-visibility";
        public const string ENABLE_LOGBASED_GC_VISIBILITY = "enable-logbased-gc-visibility";
        public const string LOGBASED_VISIBILITY_LOGCHECK_INTERVAL_IN_MILLIS = "logbased-visibility-log-check-interval-in-millis";

        /// <summary>
        /// There are three full and three young custom regex texts, numbered 1 to 3 in the text
        /// itself. Nothing builds these names from an index, so a fourth slot would need its own
        /// constant.
        /// </summary>
        public const string FULL_GC_CUSTOM_REGEX_1 = "full-gc-custom-regex-1";
        public const string FULL_GC_CUSTOM_REGEX_2 = "full-gc-custom-regex-2";
        public const string FULL_GC_CUSTOM_REGEX_3 = "full-gc-custom-regex-3";

        public const string YOUNG_GC_CUSTOM_REGEX_1 = "young-gc-custom-regex-1";
        public const string YOUNG_GC_CUSTOM_REGEX_2 = "young-gc-custom-regex-2";
        public const string YOUNG_GC_CUSTOM_REGEX_3 = "young-gc-custom-regex-3";

        public const string ENABLE_LOGBACK_FORMATTED_MSG_TRACKING = "enable-logback-formatted-msg-tracking";
        public const string ENABLE_BACKEND_RESPONSE_DECORATION = "enable-backend-response-decoration";
        /// <summary>
        /// This is paired by name with the backend-response-decoration key just above, and its
        /// default is false.
        /// </summary>
        public const bool ENABLE_BACKEND_RESPONSE_DECORATION_DEFAULT = false;

        public const string ENABLE_ALL_RSD_ERROR_PROPAGATION = "enable-all-rsd-error-propagation";
        
        /// <summary>
        /// Unlike the texts around it, this is an upper-case value, 'BOTH', not a hyphen-joined
        /// name. It matches CORRELATION_ENTRY_POINT_HEADER_TYPE by name.
        /// </summary>
        public const string DEFAULT_CORRELATION_ENTRY_POINT_HEADER_TYPE = "BOTH";
        public const string ASYNC_INSTRUMENTATION_STRATEGY = "async-instrumentation-strategy";
        /// <summary>
        /// A nullable enum cannot be const in C#, so this default is static readonly. It is set
        /// once during type initialization and read at run time instead of being copied into
        /// callers. No static constructor reassigns it, so it stays PARTIAL_DISABLE.
        /// </summary>
        public static readonly TransactionSnapshotProperty.Config3WayValue? ENABLE_ASYNC_RSD_ERROR_PROPAGATION_DEFAULT =
            TransactionSnapshotProperty.Config3WayValue.PARTIAL_DISABLE;

        public const string MIN_SERVER_TRANSACTION_STALL_THRESHOLD = "min-transaction-stall-threshold-in-seconds";

        public const string MAX_METRICS_ALLOWED = "max-metrics-allowed";
        public const string MAX_METRIC_QUEUE_LENGTH = "max-metric-queue-length";

        public const string MAX_COLLECTORS_ALLOWED_PROPERTY = "max-analytics-collectors-allowed";

        public const string TX_DISABLING_HEADER_DETAILS_ENABLED = "tx-disabling-header-details-enabled";

        public const string CREATE_BT_ON_CROSS_APP_NO_TX_DETECT = "create-bt-on-cross-app-no-tx-detect";

        public const string DISABLE_SERVICE_MONITORING_METRICS = "disable-service-monitoring-metrics";

        /// <summary>
        /// These three service-proxy defaults have no key texts in this class. In declaration order
        /// their values are true, false and true.
        /// </summary>
        public const bool SERVICE_PROXY_ENABLED_DEFAULT = true;
        public const bool SERVICE_PROXY_FULL_CONFIG_REFRESH_DEFAULT = false;
        public const bool SERVICE_PROXY_ALL_METRICS_REFRESH_DEFAULT = true;

        public const string ENABLE_SPRING_ACTUATOR_METRICS = "enable-spring-actuator-metrics";
        public const string SPRING_ACTUATOR_PORT = "spring-actuator-port";
        public const string SPRING_ACTUATOR_PATH = "spring-actuator-path";

        public const string ENABLE_LOG_METADATA_ENRICHMENT = "enable-log-metadata-enrichment";
        /// <summary>
        /// Log metadata enrichment follows the key-then-default pattern, with a default of false.
        /// </summary>
        public const bool ENABLE_LOG_METADATA_ENRICHMENT_DEFAULT = false;

        public const string RULE_BT_MAPPING_RE_REGISTER = "rule-bt-mapping-re-register";
        /// <summary>
        /// The rule BT mapping default also sits directly after its key, and its value is true.
        /// </summary>
        public const bool RULE_BT_MAPPING_RE_REGISTER_DEFAULT = true;
    }
}
