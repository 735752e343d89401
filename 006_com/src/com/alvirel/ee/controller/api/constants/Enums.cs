/*
 * Declares the fixed vocabularies shared across the controller API: call kinds, entity and event
 * kinds, condition operators and units, metric rollup and frequency settings, severities and error
 * levels. No enum sets explicit values, so each member's number is its position counted from zero,
 * and the first member is what a zero-initialized field or default(T) holds. The public enums can
 * appear in public signatures elsewhere, while the internal ones stay inside this assembly. Adding
 * a member at the end keeps existing numbers. Inserting, removing or reordering members shifts
 * every later number, and renaming one changes the text that ToString and Enum.Parse use.
 */
namespace com.alvirel.ee.controller.api.constants
{
    /// <summary>
    /// There are forty-two members, running from SERVLET = 0 to UNDEFINED = 41. Because UNDEFINED
    /// is last, a field that is never set reads as SERVLET, not UNDEFINED, so code meaning
    /// "unknown" has to assign UNDEFINED explicitly.
    /// </summary>
    public enum CallType
    {
        SERVLET,
        SERVLET_FILTER,
        EJB,
        POJO,
        SPRING_BEAN,
        SPRING_CONTROLLER,
        SPRING_MVC_DISPATCHER,
        STRUTS_ACTION,
        JMS_MESSAGE_LISTENER,
        WEB_SERVICE,
        JRUBY,
        THRIFT,
        ASPDOTNET,
        POCO,
        WCF,
        COLD_FUSION_SCRIPT,
        COLD_FUSION_FUNCTION,
        DB_CONNECTION,
        STATEMENT,
        RESULT_SET,
        JDBC_DATASOURCE,
        INITIAL_CONTEXT,
        MESSAGE,
        CONNECTION_FACTORY,
        MESSAGE_PRODUCER,
        TOPIC_PUBLISHER,
        QUEUE_SENDER,
        PHP_HTTP,
        PHP_INTERNAL,
        POPO,
        SYMFONY,
        DRUPAL,
        ZEND,
        CAKEPHP,
        WORDPRESS,
        CODEIGNITER,
        FUELPHP,
        JS,
        PY,
        RUBY,
        CPP,
        UNDEFINED,
    }
    /// <summary>
    /// Six operators are numbered 0 to 5 in declaration order, so default(ConditionOperator) is
    /// LESS_THAN. The enum is internal, so it cannot appear in the signature of a public member.
    /// </summary>
    internal enum ConditionOperator
    {
        LESS_THAN,
        LESS_THAN_EQUALS,
        GREATER_THAN,
        GREATER_THAN_EQUALS,
        EQUALS,
        NOT_EQUALS,
    }
    /// <summary>
    /// NOT_ASSIGNED is last, with value 5, while the zero value is ABSOLUTE. A condition whose unit
    /// is never set therefore reads as ABSOLUTE, not as NOT_ASSIGNED.
    /// </summary>
    internal enum ConditionUnitType
    {
        ABSOLUTE,
        BASELINE_STANDARD_DEVIATION,
        BASELINE_PERCENTAGE,
        BASELINE_PERCENTILE,
        PARENT_ENTITY_PERCENTAGE,
        /// <summary>
        /// No unit chosen yet: the threshold is compared as it is, with the plain operator.
        /// </summary>
        NOT_ASSIGNED,
    }
    /// <summary>
    /// There are 175 members, from ACCOUNT = 0 to WORKLOAD = 174. IEntityDefinition returns this
    /// type wrapped in Nullable, so a missing type (null) stays distinct from ACCOUNT, which is the
    /// zero value.
    /// </summary>
    public enum EntityType
    {
        ACCOUNT,
        AGENT_CONFIGURATION,
        ALL,
        APPLICATION,
        APPLICATION_COMPONENT,
        APPLICATION_COMPONENT_NODE,
        APPLICATION_DIAGNOSTIC_DATA,
        MOBILE_APPLICATION,
        AUTOMATIC_LEAK_DETECTION,
        BACKEND,
        BACKEND_DISCOVERY_CONFIG,
        BUSINESS_TRANSACTION,
        BUSINESS_TRANSACTION_GROUP,
        CALL_GRAPH_CONFIGURATION,
        CUSTOM_EXIT_POINT_DEFINITION,
        CUSTOM_MATCH_POINT_DEFINITION,
        CUSTOM_MEMORY_STRUCTURE,
        DASHBOARD,
        ERROR,
        ERROR_CONFIGURATION,
        DOT_NET_ERROR_CONFIGURATION,
        PHP_ERROR_CONFIGURATION,
        NODEJS_ERROR_CONFIGURATION,
        PYTHON_ERROR_CONFIGURATION,
        EUM_CONFIGURATION,
        BLITZ_CONFIGURATION,
        EVENT,
        GLOBAL_CONFIGURATION,
        INCIDENT,
        JMX_CONFIG,
        MACHINE_INSTANCE,
        MEMORY_CONFIGURATION,
        NOTIFICATION_CONFIG,
        OBJECT_INSTANCE_TRACKING,
        POLICY,
        RULE,
        SERVICE_ENDPOINT_DEFINITION,
        SERVICE_ENDPOINT_DEFINITION_CONTAINER,
        SQL_DATA_GATHERER_CONFIG,
        STACK_TRACE,
        THREAD_TASK,
        TRANSACTION_MATCH_POINT_CONFIG,
        USER,
        GROUP,
        ACCOUNT_ROLE,
        WORKFLOW,
        WORKFLOW_EXCUTION,
        POJO_DATA_GATHERER_CONFIG,
        HTTP_REQUEST_DATA_GATHERER_CONFIG,
        BASE_PAGE,
        IFRAME,
        VIRTUAL_PAGE,
        AJAX_REQUEST,
        SYNTH_JOB_REF,
        MOBILE_NETWORK_REQUEST,
        SERVICE_END_POINT,
        INFO_POINT,
        METRIC_BASELINE,
        DB_SERVER,
        DOT_NET_AGENT_CONFIG,
        DOT_NET_MACHINE_CONFIG,
        ACTION,
        ACTION_SUPPRESSION,
        EVENT_REACTOR,
        REMOTE_SERVICES,
        HTTP_REQUEST_ACTION_PLAN_CONFIG,
        HTTP_REQUEST_ACTION_MEDIA_TYPE_CONFIG,
        MOBILE_DEVICE,
        HOTSPOT_DEFINITION,
        HOTSPOT_DEFINITION_CONTAINER,
        JMX_INSTANCE_NAME,
        CUSTOM_EMAIL_ACTION_PLAN_CONFIG,
        SERVICE_ENDPOINT_MATCH_CONFIG,
        METRIC,
        NETWORK_ELEMENT,
        RUBY_ERROR_CONFIGURATION,
        ANALYTICS_HIERARCHICAL_CONFIGURATION,
        ANALYTICS_DASHBOARD,
        DB_MONITOR_CONFIG,
        TRANSACTION_MATCH_EXCLUDE_RULE,
        ANALYTICS_DYNAMIC_SERVICE_HIERARCHICAL_CONFIGURATION,
        IDENTITY,
        ANALYTICS_DASHBOARD_LEGACY,
        UNIVERSAL_AGENT,
        DBMON_COLLECTOR_DATA,
        DBMON_ACCOUNT_CONFIGURATION,
        DBMON_ACCOUNT_DATA,
        SCHEDULED_REPORT,
        APPLICATION_CONFIGURATION,
        JIRA_OAUTH_CONFIG,
        SIM_MACHINE,
        NETWORK_LINK,
        FLOWGROUP,
        CONTROLLER_INSTANCE,
        FEDERATED_ENTITY,
        FEDERATED_ACCOUNT,
        FEDERATED_APPLICATION,
        FEDERATED_COMPONENT,
        FEDERATED_BT,
        UNMAPPED_FLOWGROUP,
        LICENSE_RULE,
        MEMORY,
        COLLECTIONS,
        SERVICE_ENDPOINT,
        TRACKED_OBJECT,
        CUSTOM_CACHE_CONFIGURATION,
        ASYNC_TRANSACTION_CONFIG,
        BUSINESS_TRANSACTION_CONFIG,
        SMS_ACTION,
        EMAIL_ACTION,
        CUSTOM_ACTION,
        THREAD_DUMP_ACTION,
        RUN_LOCAL_SCRIPT_ACTION,
        DIAGNOSTIC_SESSION_ACTION,
        WORKFLOW_ACTION,
        JIRA_ACTION,
        HTTP_REQUEST_ACTION,
        LDAP_CONFIGURATION,
        ACTION_SUPPRESSION_WINDOW,
        SAML_CONFIGURATION,
        PLATFORM_DASHBOARD,
        AWS_ELASTIC_LOAD_BALANCER,
        DASHBOARD_V4,
        ANOMALY_DETECTION_CONFIG,
        ANOMALY,
        ALERTING_TEMPLATE,
        DB_AGENT,
        ACTION_SUPPRESSION_RECURRING_SCHEDULE,
        LICENSE_HOST,
        LICENSE_ACCOUNT,
        LICENSE_ALLOCATION,
        DBMON_CUSTOM_METRIC,
        ANALYTICS_METRIC,
        ANALYTICS_SAVED_SEARCH,
        ANALYTICS_BUSINESS_JOURNEY,
        ANALYTICS_XLM,
        ANALYTICS_LOG_SOURCE,
        ANALYTICS_AGENT_SCOPE,
        ANALYTICS_API_KEY,
        IDENTITY_SAML_CONFIGURATION,
        MTLS,
        TASKS,
        DEPLOYMENT,
        AGENT_INSTALLATION,
        DBMON_CUSTOM_EVENT,
        WEBSERVER_ERROR_CONFIGURATION,
        OVERAGE_EVENT_TYPE,
        ERROR_CONFIGURATION_SUBCOMPONENT,
        OVERAGE_BROWSER_EVENT,
        OVERAGE_MOBILE_EVENT,
        OVERAGE_ANALYTICS_EVENT,
        HTTP_REQUEST_ACTION_PLAN_OAUTH_CONFIG,
        PROCESS,
        BUSINESS_TRANSACTION_SNAPSHOT,
        SYNTH_API_JOB,
        SYNTH_CREDENTIAL,
        DOTNET_ERROR_CONFIGURATION_SUBCOMPONENT,
        NON_CLUSTER_MACHINE,
        CLUSTER_MACHINE,
        RULE_SCHEDULE,
        CLUSTER,
        NAMESPACE,
        POD,
        CONTAINER,
        REPLICASET,
        STATEFULSET,
        DAEMONSET,
        JOB,
        CRONJOB,
        REPLICATIONCONTROLLER,
        HPA,
        RESOURCEQUOTA,
        PVC,
        NODE,
        WORKLOAD,
    }
    /// <summary>
    /// The three states start at NOT_DISCOVERED = 0, so a fresh value reads as not discovered
    /// rather than POSSIBLE or NOT_POSSIBLE.
    /// </summary>
    public enum EumAutoEnablePossibleType
    {
        NOT_DISCOVERED,
        POSSIBLE,
        NOT_POSSIBLE,
    }
    /// <summary>
    /// There are eighteen correlation kinds, from ADD_ID = 0 to ANOMALY_RULE_ID = 17.
    /// </summary>
    public enum EventCorrelationType
    {
        ADD_ID,
        SNAPSHOT_GUID,
        ACTION_EXECUTION_GUID,
        CORRELATION_GUID,
        REQUEST_GUID,
        INCIDENT_ID,
        PARENT_EVENT_ID,
        PARENT_RSD_ID,
        OPERATION_ID,
        MACHINE_ID,
        ADJUCATION_EVENT_ID,
        ADJUCATION_RSD_ID,
        ACTION_ID,
        NODE_ID,
        POLICY_ID,
        FILE_DOWNLOAD_URL,
        ANOMALY_ID,
        ANOMALY_RULE_ID,
    }
    /// <summary>
    /// There are 150 members, from ERROR = 0 to OVERAGE_EVENT_TYPE_DISCOVERED = 149. NORMAL, SLOW,
    /// VERY_SLOW, STALL and BUSINESS_ERROR share names with RequestUserExperience but carry other
    /// numbers: NORMAL is 109 here and 0 there. Casting a RequestUserExperience.NORMAL to EventType
    /// therefore gives ERROR, so converting between the two has to go by name.
    /// </summary>
    public enum EventType
    {
        ERROR,
        APPLICATION_ERROR,
        APPLICATION_INFO,
        STALL,
        BT_SLA_VIOLATION,
        DEADLOCK,
        MEMORY_LEAK,
        MEMORY_LEAK_DIAGNOSTICS,
        LOW_HEAP_MEMORY,
        ALERT,
        CUSTOM,
        APP_SERVER_RESTART,
        CLR_CRASH,
        BT_SLOW,
        SYSTEM_LOG,
        INFO_INSTRUMENTATION_VISIBILITY,
        AGENT_EVENT,
        DB_SERVER_PARAMTER_CHANGE,
        INFO_BT_SNAPSHOT,
        AGENT_STATUS,
        SERIES_SLOW,
        SERIES_ERROR,
        ACTIVITY_TRACE,
        OBJECT_CONTENT_SUMMARY,
        DIAGNOSTIC_SESSION,
        HIGH_END_TO_END_LATENCY,
        APPLICATION_CONFIG_CHANGE,
        APPLICATION_DEPLOYMENT,
        AGENT_DIAGNOSTICS,
        MEMORY,
        LICENSE,
        CONTROLLER_AGENT_VERSION_INCOMPATIBILITY,
        AGENT_CONFIGURATION_ERROR,
        CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED,
        CONTROLLER_RSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_PSD_UPLOAD_LIMIT_REACHED,
        CONTROLLER_METRIC_REG_LIMIT_REACHED,
        CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW,
        CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED,
        CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED,
        CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED,
        CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED,
        CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED,
        CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED,
        CONTROLLER_SEP_ADD_REG_LIMIT_REACHED,
        AGENT_METRIC_REG_LIMIT_REACHED,
        AGENT_ADD_BLACKLIST_REG_LIMIT_REACHED,
        AGENT_ASYNC_ADD_REG_LIMIT_REACHED,
        AGENT_ERROR_ADD_REG_LIMIT_REACHED,
        AGENT_METRIC_BLACKLIST_REG_LIMIT_REACHED,
        DISK_SPACE,
        INTERNAL_UI_EVENT,
        ALVIREL_DATA,
        ALVIREL_INTERNAL_DIAGNOSTICS,
        ALVIREL_CONFIGURATION_WARNINGS,
        AZURE_AUTO_SCALING,
        POLICY_OPEN,
        POLICY_OPEN_WARNING,
        POLICY_OPEN_CRITICAL,
        POLICY_CLOSE,
        POLICY_CLOSE_WARNING,
        POLICY_CLOSE_CRITICAL,
        POLICY_UPGRADED,
        POLICY_DOWNGRADED,
        POLICY_CONTINUES_WARNING,
        POLICY_CONTINUES_CRITICAL,
        POLICY_CANCELLED,
        POLICY_CANCELED_WARNING,
        POLICY_CANCELED_CRITICAL,
        RESOURCE_POOL_LIMIT,
        EUM_CLOUD_BROWSER_EVENT,
        EUM_CLOUD_SYNTHETIC_BROWSER_EVENT,
        EUM_CLOUD_SYNTHETIC_HEALTHY_EVENT,
        EUM_CLOUD_SYNTHETIC_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_CONFIRMED_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_ONGOING_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_CONFIRMED_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_ONGOING_ERROR_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_HEALTHY_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_ONGOING_WARNING_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CRITICAL_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_CRITICAL_EVENT,
        EUM_CLOUD_SYNTHETIC_PERF_ONGOING_CRITICAL_EVENT,
        MOBILE_SNAPSHOT_IOS_EVENT,
        MOBILE_SNAPSHOT_ANDROID_EVENT,
        MOBILE_CRASH_IOS_EVENT,
        MOBILE_CRASH_ANDROID_EVENT,
        MOBILE_NEW_CRASH_EVENT,
        THREAD_DUMP_ACTION_STARTED,
        THREAD_DUMP_ACTION_END,
        THREAD_DUMP_ACTION_FAILED,
        HTTP_REQUEST_ACTION_STARTED,
        HTTP_REQUEST_ACTION_END,
        HTTP_REQUEST_ACTION_FAILED,
        CUSTOM_EMAIL_ACTION_STARTED,
        CUSTOM_EMAIL_ACTION_END,
        CUSTOM_EMAIL_ACTION_FAILED,
        RUN_LOCAL_SCRIPT_ACTION_STARTED,
        RUN_LOCAL_SCRIPT_ACTION_END,
        RUN_LOCAL_SCRIPT_ACTION_FAILED,
        RUNBOOK_DIAGNOSTIC_SESSION_STARTED,
        RUNBOOK_DIAGNOSTIC_SESSION_END,
        RUNBOOK_DIAGNOSTIC_SESSION_FAILED,
        CUSTOM_ACTION_STARTED,
        CUSTOM_ACTION_END,
        CUSTOM_ACTION_FAILED,
        NORMAL,
        SLOW,
        VERY_SLOW,
        BUSINESS_ERROR,
        ALREADY_ADJUDICATED,
        ADJUDICATION_CANCELLED,
        EMAIL_SENT,
        SMS_SENT,
        SNOOZE_START,
        SNOOZE_END,
        APPLICATION_CRASH,
        EUM_INTERNAL_ERROR,
        APPLICATION_DISCOVERED,
        TIER_DISCOVERED,
        NODE_DISCOVERED,
        MACHINE_DISCOVERED,
        BT_DISCOVERED,
        SERVICE_ENDPOINT_DISCOVERED,
        BACKEND_DISCOVERED,
        WARROOM_NOTE,
        MACHINE_AGENT_LOG,
        NETWORK,
        DEV_MODE_CONFIG_UPDATE,
        EMAIL_ACTION_FAILED,
        UNIVERSAL_AGENT_STARTUP,
        UNIVERSAL_AGENT_SHUTDOWN,
        UNIVERSAL_AGENT_EXECUTE_RULE,
        CONTROLLER_METADATA_REGISTRATION_LIMIT_REACHED,
        JIRA_ACTION_STARTED,
        JIRA_ACTION_END,
        JIRA_ACTION_FAILED,
        ANOMALY_OPEN_CRITICAL,
        ANOMALY_OPEN_WARNING,
        ANOMALY_UPGRADED,
        ANOMALY_DOWNGRADED,
        ANOMALY_CLOSE_CRITICAL,
        ANOMALY_CLOSE_WARNING,
        ANOMALY_CANCELED_CRITICAL,
        ANOMALY_CANCELED_WARNING,
        KUBERNETES,
        OVERAGE_EVENT_TYPE_DISCOVERED,
    }
    /// <summary>
    /// There are eight functions, from MIN = 0 to OCCURRENCES = 7. SUM is 3 and CURRENT is 5 here,
    /// which differs from MetricTimeRollupType.
    /// </summary>
    internal enum FunctionType
    {
        MIN,
        MAX,
        VALUE,
        SUM,
        COUNT,
        CURRENT,
        GROUP_COUNT,
        OCCURRENCES,
    }
    /// <summary>
    /// USER = 0, so an identity whose type is never set reads as a user.
    /// </summary>
    public enum IdentityType
    {
        USER,
        API_KEY,
        API_CLIENT,
    }
    /// <summary>
    /// DEMO = 0, DEVELOPMENT = 1 and PRODUCTION = 2, so an unset level reads as DEMO.
    /// </summary>
    public enum InstrumentationLevel
    {
        DEMO,
        DEVELOPMENT,
        PRODUCTION,
    }
    /// <summary>
    /// There are two members, and INDIVIDUAL (0) is what an unset field holds.
    /// </summary>
    public enum MetricClusterRollupType
    {
        INDIVIDUAL,
        COLLECTIVE,
    }
    /// <summary>
    /// NO_DATA (3) and CUSTOM (4) follow the three fixed frequencies, so a frequency inserted
    /// before them would renumber both.
    /// </summary>
    internal enum MetricDataFrequency
    {
        ONE_MIN,
        TEN_MIN,
        SIXTY_MIN,
        NO_DATA,
        CUSTOM,
    }
    /// <summary>
    /// RATE_COUNTER = 0 is the value an unset field holds.
    /// </summary>
    public enum MetricHoleHandlingType
    {
        RATE_COUNTER,
        REGULAR_COUNTER,
        NO_ZEROFILL_COUNTER,
    }
    /// <summary>
    /// AVERAGE is 0, SUM is 1 and CURRENT is 2. FunctionType uses the same names SUM and CURRENT
    /// with values 3 and 5, so the two types do not convert by cast.
    /// </summary>
    public enum MetricTimeRollupType
    {
        AVERAGE,
        SUM,
        CURRENT,
    }
    /// <summary>
    /// INFO, WARN and ERROR are 0, 1 and 2, so comparing values with &lt; or &gt; follows
    /// declaration order.
    /// </summary>
    public enum NotificationSeverity
    {
        INFO,
        WARN,
        ERROR,
    }
    /// <summary>
    /// UNDEFINED is first, so unlike CallType the zero value here is the undefined state. UNKNOWN
    /// (2) is a separate member.
    /// </summary>
    internal enum PerformanceState
    {
        UNDEFINED,
        NORMAL,
        UNKNOWN,
        WARNING,
        CRITICAL,
    }
    /// <summary>
    /// WARNING (1) and ERROR (2) match PythonErrorLevel by number, but the first members differ, so
    /// a cast between the two maps NOTICE to INFO.
    /// </summary>
    public enum PhpErrorLevel
    {
        NOTICE,
        WARNING,
        ERROR,
    }
    /// <summary>
    /// There are five value kinds, from INTEGER = 0 to FILE = 4, with INTEGER as the default.
    /// </summary>
    internal enum PropertyType
    {
        INTEGER,
        FLOATING_POINT,
        BOOLEAN,
        STRING,
        FILE,
    }
    /// <summary>
    /// INFO = 0 is the default, and WARNING and ERROR follow as 1 and 2.
    /// </summary>
    public enum PythonErrorLevel
    {
        INFO,
        WARNING,
        ERROR,
    }
    /// <summary>
    /// There are six statement kinds, from QUERY = 0 to CALLABLE = 5, and QUERY is what an unset
    /// field holds.
    /// </summary>
    public enum SQLStatementType
    {
        QUERY,
        INSERT,
        UPDATE,
        DELETE,
        DDL,
        CALLABLE,
    }
    /// <summary>
    /// WARNING (1) and WARN (4) are separate members with different values. A test against one of
    /// them does not match the other, and by number WARN sorts above both CRITICAL (2) and ERROR
    /// (3).
    /// </summary>
    internal enum Severity
    {
        INFO,
        WARNING,
        CRITICAL,
        ERROR,
        WARN,
    }
}
