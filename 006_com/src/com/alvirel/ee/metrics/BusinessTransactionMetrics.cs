/*
 * Holds string constants that name metric monitors, categories and counters, and builds path
 * prefixes from them. Segments are joined with '|', and a category that takes an instance name
 * ends with ':'. Each prefix comes in two forms. The _TRIMMED form stops at the category name, and
 * the other form appends ':' so an instance name can follow. Every member is a compile-time const,
 * so each composed prefix is a fixed string at compile time. Members marked Obsolete raise a
 * compiler warning wherever they are referenced.
 */
namespace com.alvirel.ee.metrics {
    /// <summary>
    /// Every member is const, so each use site gets the value copied in at compile time, and code
    /// that uses a changed value only sees the change once it is recompiled.
    /// </summary>
    internal class BusinessTransactionMetrics {
        /// <summary>
        /// First segment of the composed prefixes below, except BTG_METRIC_PREFIX and
        /// APPLICATION_EUM_METRICS_PREFIX.
        /// </summary>
        public const string MONITOR_NAME = "BTM";
        /// <summary>
        /// Referenced here only by APPLICATION_EUM_METRICS_PREFIX, which evaluates to "EUM|".
        /// </summary>
        public const string EUM_MONITOR_NAME = "EUM";
        public const string EUM_1_0_MONITOR_NAME = "EUM 1.0";

        public const string BUSINESS_TRANSACTIONS_CATEGORY_NAME = "BTs";
        public const string BUSINESS_TRANSACTION_CATEGORY_NAME = "BT";
        /// <summary>
        /// Evaluates to "BTM|BTs".
        /// </summary>
        public const string BTS_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + BUSINESS_TRANSACTIONS_CATEGORY_NAME;
        /// <summary>
        /// Evaluates to "BTM|BTs|BT:". The trailing ':' lets an instance name follow, in the same
        /// category:instance form that CategoryLink.parseLinks splits at the first ':'.
        /// </summary>
        public const string BT_METRIC_CATEGORY_PREFIX = BTS_METRIC_CATEGORY_PREFIX + "|" + BUSINESS_TRANSACTION_CATEGORY_NAME + ":";
        public const string FEDERATED_BUSINESS_TRANSACTION_CATEGORY_NAME = "ExBT";
        public const string BUSINESS_TRANSACTION_GROUP_CATEGORY_NAME = "BTG";
        public const string CONTINUING_BUSINESS_TRANSACTION_CATEGORY_NAME = "Continuing Business Transaction";
        public const string BUSINESS_TRANSACTION_TYPE_CATEGORY_NAME = "Business Transaction Type";
        /// <summary>
        /// Does not begin with MONITOR_NAME; it evaluates to "Business Transactions Groups|BTG:".
        /// </summary>
        public const string BTG_METRIC_PREFIX = "Business Transactions Groups|" + BUSINESS_TRANSACTION_GROUP_CATEGORY_NAME + ":";
        public const string BT_OWNING_RESOURCE = "Owning BT";
        public const string INFORMATION_POINTS_CATEGORY_NAME = "IPs";
        public const string INFORMATION_POINT_CATEGORY_NAME = "IP";
        /// <summary>
        /// Evaluates to "BTM|IPs". The colon form on the next line evaluates to "BTM|IPs|IP:".
        /// </summary>
        public const string INFORMATION_POINTS_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + INFORMATION_POINTS_CATEGORY_NAME;
        public const string INFORMATION_POINT_METRIC_CATEGORY_PREFIX = INFORMATION_POINTS_METRIC_CATEGORY_PREFIX + "|" + INFORMATION_POINT_CATEGORY_NAME + ":";
        public const string SERVER_METRIC_CATEGORY = "Server";
        public const string APPLICATION_SUMMARY_CATEGORY = "Application Summary";

        // Application diagnostic data
        public const string APPLICATION_DIAGNOSTIC_DATA = "Application Diagnostic Data";
        /// <summary>
        /// Each name in this group except Cache is the last segment of a TRIMMED/colon prefix pair
        /// below.
        /// </summary>
        public const string APPLICATION_DIAGNOSTIC_DATA_ERROR = "Error";
        public const string APPLICATION_DIAGNOSTIC_DATA_MEMORY = "Memory";
        public const string APPLICATION_DIAGNOSTIC_DATA_COLLECTION = "Collection";
        public const string APPLICATION_DIAGNOSTIC_DATA_CACHE = "Cache";
        public const string APPLICATION_DIAGNOSTIC_DATA_TRACKED_OBJECT = "Tracked Object";
        public const string APPLICATION_DIAGNOSTIC_DATA_BASE_PAGE = "Base Page";
        public const string APPLICATION_DIAGNOSTIC_DATA_IFRAME = "IFrame";
        public const string APPLICATION_DIAGNOSTIC_DATA_VIRTUAL_PAGE = "Virtual Page";
        public const string APPLICATION_DIAGNOSTIC_DATA_AJAX_REQUEST = "AJAX Request";
        public const string APPLICATION_DIAGNOSTIC_DATA_SYNTH_JOB = "Synthetic Job";
        /// <summary>
        /// These two values are written in a different style from the names above, and they appear
        /// verbatim in paths, e.g. "BTM|Application Diagnostic Data|MOBILE_REQUEST:".
        /// </summary>
        public const string APPLICATION_DIAGNOSTIC_DATA_MOBILE_REQUEST = "MOBILE_REQUEST";
        /// <summary>
        /// Has the same value as SERVICE_END_POINT_CATEGORY_NAME.
        /// </summary>
        public const string APPLICATION_DIAGNOSTIC_DATA_SERVICE_END_POINT = "SEP";

        public const string RESOURCE_CATEGORY_NAME = "Resource";
        public const string MOBILE_ESSENTIAL = "MOBILE_ESSENTIAL";

        /// <summary>
        /// Evaluates to "BTM|Application Diagnostic Data", the same string as
        /// APPLICATION_DIAGNOSTIC_DATA_METRICS_PREFIX.
        /// </summary>
        public const string ADDS_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + APPLICATION_DIAGNOSTIC_DATA;

        /// <summary>
        /// The TRIMMED form "BTM|Application Diagnostic Data|Error" names the category itself. The
        /// form on the next line adds ':' so that appending a name X gives "...|Error:X". The
        /// TRIMMED form has the same value as APPLICATION_DIAGNOSTIC_DATA_ERROR_METRICS_PREFIX.
        /// </summary>
        public const string ADD_ERROR_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_ERROR;
        public const string ADD_ERROR_METRIC_CATEGORY_PREFIX = ADD_ERROR_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        /// <summary>
        /// The pairs from here on follow the same rule; for example, the colon form of this pair is
        /// "BTM|Application Diagnostic Data|Memory:".
        /// </summary>
        public const string ADD_MEMORY_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_MEMORY;
        public const string ADD_MEMORY_METRIC_CATEGORY_PREFIX = ADD_MEMORY_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        public const string ADD_COLLECTIONS_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_COLLECTION;
        public const string ADD_COLLECTIONS_METRIC_CATEGORY_PREFIX = ADD_COLLECTIONS_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        public const string ADD_TRACKED_OBJECT_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_TRACKED_OBJECT;
        public const string ADD_TRACKED_OBJECT_METRIC_CATEGORY_PREFIX = ADD_TRACKED_OBJECT_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        /// <summary>
        /// Evaluates to "BTM|Application Diagnostic Data|Base Page". The colon form on the next
        /// line adds the ':'.
        /// </summary>
        public const string ADD_BASE_PAGE_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_BASE_PAGE;
        public const string ADD_BASE_PAGE_METRIC_CATEGORY_PREFIX = ADD_BASE_PAGE_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        public const string ADD_IFRAME_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_IFRAME;
        public const string ADD_IFRAME_METRIC_CATEGORY_PREFIX = ADD_IFRAME_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        public const string ADD_VIRTUAL_PAGE_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_VIRTUAL_PAGE;
        public const string ADD_VIRTUAL_PAGE_METRIC_CATEGORY_PREFIX = ADD_VIRTUAL_PAGE_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        public const string ADD_AJAX_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_AJAX_REQUEST;
        public const string ADD_AJAX_METRIC_CATEGORY_PREFIX = ADD_AJAX_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        /// <summary>
        /// The category segment is "Synthetic Job", so the colon form is "BTM|Application
        /// Diagnostic Data|Synthetic Job:".
        /// </summary>
        public const string ADD_SYNTH_JOB_REF_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_SYNTH_JOB;
        public const string ADD_SYNTH_JOB_REF_METRIC_CATEGORY_PREFIX = ADD_SYNTH_JOB_REF_METRIC_CATEGORY_PREFIX_TRIMMED + ":";
        
        public const string ADD_MOBILE_REQUEST_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_MOBILE_REQUEST;
        public const string ADD_MOBILE_REQUEST_METRIC_CATEGORY_PREFIX = ADD_MOBILE_REQUEST_METRIC_CATEGORY_PREFIX_TRIMMED + ":";

        /// <summary>
        /// Uses the abbreviated segment "SEP", giving "BTM|Application Diagnostic Data|SEP" and its
        /// colon form.
        /// </summary>
        public const string ADD_SERVICE_END_POINT_METRIC_CATEGORY_PREFIX_TRIMMED = ADDS_METRIC_CATEGORY_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_SERVICE_END_POINT;
        public const string ADD_SERVICE_END_POINT_METRIC_CATEGORY_PREFIX = ADD_SERVICE_END_POINT_METRIC_CATEGORY_PREFIX_TRIMMED + ":";

        // Counter names
        public const string RESOURCE_WAIT_TIME = "Time Waiting For Resource";
        /// <summary>
        /// Counter names are leaf names with no prefix; they are combined with a category path
        /// elsewhere.
        /// </summary>
        public const string NUM_REQUESTS_COMPLETED = "Number Requests Completed";
        public const string RESOURCE_OWNED_TIME = "Time Owning Resource";
        public const string RESOURCE_POOL_USED_HIGH_WATER_MARK = "Owned High Water Mark";
        public const string TIME_WAITING_FOR_THREAD_POOL = "Time Waiting for Thread Pool";
        public const string TIME_RUNNING_ON_THREAD_POOL = "Time Running on Thread Pool";
        /// <summary>
        /// The unit "(us)" is part of the name string itself, so the three names in this group
        /// carry it in every path that uses them.
        /// </summary>
        public const string TIME_SPENT_CAPTURING_ANALYTICS_STACK_TRACE = "Analytics Stack Trace Capture Time (us)";
        public const string TIME_SPENT_EVALUATING_ANALYTICS_METHODS = "Analytics Method Evaluation Time (us)";
        public const string TIME_SPENT_COLLECTING_ANALYTICS_MIDC_DATA = "Analytics Data Collection Time (us)";

        // Agent
        public const string AGENT_METRIC_CATEGORY = "Agent";

        // End User

        public const string EUM_CHAIN_METRICS_CATEGORY_NAME = "EUM Chain Metrics";
        /// <summary>
        /// Evaluates to "BTM|EUM Chain Metrics". The next line ends with '|' rather than ':', so
        /// whatever follows it is a new path level, not an instance name.
        /// </summary>
        public const string EUM_CHAIN_METRICS_PREFIX_TRIMMED = MONITOR_NAME + "|" + EUM_CHAIN_METRICS_CATEGORY_NAME;
        public const string EUM_CHAIN_METRICS_PREFIX = EUM_CHAIN_METRICS_PREFIX_TRIMMED+ "|";
        public const string EUM_CHAIN_METRICS_PHASE = "Phase";
        /// <summary>
        /// Evaluates to "BTM|Application Diagnostic Data", equal to ADDS_METRIC_CATEGORY_PREFIX.
        /// The next line likewise equals ADD_ERROR_METRIC_CATEGORY_PREFIX_TRIMMED.
        /// </summary>
        public const string APPLICATION_DIAGNOSTIC_DATA_METRICS_PREFIX = MONITOR_NAME + "|" + APPLICATION_DIAGNOSTIC_DATA;
        public const string APPLICATION_DIAGNOSTIC_DATA_ERROR_METRICS_PREFIX = APPLICATION_DIAGNOSTIC_DATA_METRICS_PREFIX + "|" + APPLICATION_DIAGNOSTIC_DATA_ERROR;
        /// <summary>
        /// Evaluates to "EUM|", and ends with '|' for the same reason as EUM_CHAIN_METRICS_PREFIX.
        /// </summary>
        public const string APPLICATION_EUM_METRICS_PREFIX = EUM_MONITOR_NAME + "|";

        // End of End User

        public const string CACHE_CURRENT_ELEMENT_COUNTER_NAME = "Current Number Of Elements";
        public const string CACHE_PUT_COUNTER_NAME = "Puts";
        public const string CACHE_MISS_COUNTER_NAME = "Misses";
        public const string DEEP_SIZE_COUNTER_NAME = "Deep Size";
        public const string COLLECTION_SIZE_COUNTER_NAME = "Collection Size";
        public const string MEMORY_GROWTH_FACTOR_COUNTER_NAME = "Growth Factor";
        public const string SHALLOW_SIZE_COUNTER_NAME = "Shallow Size";
        public const string INSTANCE_COUNT_COUNTER_NAME = "Instance Count";

        public const string CUSTOM_AVERAGE_COUNTER_NAME = "";
        public const string CUSTOM_SUM_COUNTER_NAME = "";

        /// <summary>
        /// A bare category name with no composed prefix.
        /// </summary>
        public const string JMX_DATA = "JMX";

        /** Entry Points*/
        public const string CALLS_PER_MIN_COUNTER_NAME = "Calls per Minute";
        public const string NUM_OF_CALLS_COUNTER_NAME = "Number of Calls";
        /// <summary>
        /// This name and the next differ only in their unit, "(ms)" against "(ns)", so they are two
        /// separate counters.
        /// </summary>
        public const string AVERAGE_RESPONSE_TIME_COUNTER_NAME = "Average Response Time (ms)";
        public const string AVERAGE_RESPONSE_TIME_IN_NANOS_COUNTER_NAME = "Average Response Time (ns)";
        public const string ERRORS_PER_MIN_COUNTER_NAME = "Errors per Minute";
        public const string INFRASTRUCTURE_ERRORS_PER_MIN_COUNTER_NAME = "Infrastructure Errors per Minute";
        /// <summary>
        /// Percentile and normal response time names also carry the unit "(ms)" in the string.
        /// </summary>
        public const string PERCENTILE_RESPONSE_TIME_COUNTER_NAME = "Percentile Response Time (ms)";
        /// <summary>
        /// Differs from EXCEPTIONS_PER_MIN_COUNTER_NAME only in the case of "per". Ordinal
        /// comparison treats the two as different names.
        /// </summary>
        public const string EXCEPTIONS_PER_MINUTE_COUNTER_NAME = "Exceptions per Minute";
        public const string HTTP_ERROR_CODES_PER_MINUTE_COUNTER_NAME = "HTTP Error Codes per Minute";
        public const string ERROR_PAGE_REDIRECT_PER_MINUTE_COUNTER_NAME = "Error Page Redirects per Minute";
        public const string NUM_OF_ERRORS_COUNTER_NAME = "Number of Errors";
        public const string NUM_OF_SLOW_TRANSACTIONS_COUNTER_NAME = "Number of Slow Calls";
        public const string NUM_OF_VERY_SLOW_TRANSACTIONS_COUNTER_NAME = "Number of Very Slow Calls";
        public const string NORMAL_ART_COUNTER_NAME = "Normal Average Response Time (ms)";
        public const string STALL_COUNT_COUNTER_NAME = "Stall Count";


        /** Process Snapshot breakdown*/
        public const string RESOURCES_CONSUMED_CATEGORY_NAME = "Resources Consumed";
        public const string CPU_CYCLE_COUNTER_NAME = "Average CPU Used (ms)";
        public const string BLOCK_TIME_COUNTER_NAME = "Average Block Time (ms)";
        public const string WAITED_TIME_COUNTER_NAME = "Average Wait Time (ms)";
        public const string NETWORK_IO_READ_COUNTER_NAME = "Network I/O Bytes Read";
        public const string NETWORK_IO_WRITE_COUNTER_NAME = "Network I/O Bytes Written";
        public const string DISK_IO_READ_COUNTER_NAME = "Disk I/O Bytes Read";
        public const string DISK_IO_WRITE_COUNTER_NAME = "Disk I/O Bytes Written";

        /** Async Stats */
        public const string AVERAGE_MESSAGE_LATENCY = "Average End to End Latency (ms)";
        public const string NUM_OF_SLOW_END_TO_END_MESSAGES = "Number of Slow End to End Messages";
        public const string END_TO_END_MESSAGES_PER_MIN = "End to End Messages per Minute";
        public const string AVERAGE_ASYNC_PROCESSING_TIME = "Average Async Processing Time (ms)";
        public const string AVERAGE_END_TO_END_LATENCY_TIME = "Average End-to-end Latency Time (ms)";
        public const string SLOW_END_TO_END_LATENCY_TIME = "Number of slow End-to-end Latency Times";
        public const string VERY_SLOW_END_TO_END_LATENCY_TIME = "Number of very slow End-to-end Latency Times";
        public const string STALL_END_TO_END_LATENCY_TIME = "Number of stalled End-to-end Latency Times";
        public const string END_TO_END_LATENCY_PER_MINUTE = "Number of End-to-end Latency Times calculated per Minute";

        /// <summary>
        /// The two values differ only in the parenthesized word, which keeps synchronous and
        /// asynchronous exit-call categories apart.
        /// </summary>
        public const string SYNCHRONOUS_EXIT_CALLS_CATEGORY_NAME = "Exit Calls (Synchronous)";
        public const string ASYNCHRONOUS_EXIT_CALLS_CATEGORY_NAME = "Exit Calls (Asynchronous)";

        /** Exit Calls */
        public const string EXIT_CALL_CATEGORY_NAME = "Exit Call";
        /// <summary>
        /// Equals TO_CATEGORY_NAME. The next line, "From", has no matching constant in this class.
        /// </summary>
        public const string EXIT_CALL_TO_CATEGORY_NAME = "To";
        public const string EXIT_CALL_FROM_CATEGORY_NAME = "From";
        public const string EXIT_CALL_CUSTOM_NAME = "Exit Call Name";
        public const string THREAD_TASK_CATEGORY_NAME = "Th";
        /// <summary>
        /// Equals COMPONENT_CATEGORY_NAME.
        /// </summary>
        public const string EXIT_CALL_COMPONENT_CATEGORY_NAME = "Component";

        /** User Experience */
        public const string FROM_APP_CATEGORY_NAME = "From:App";
        public const string FEDERATED_FROM_APP_CATEGORY_NAME = "From:ExApp";
        public const string FEDERATED_FROM_COMPONENT_CATEGORY_NAME = "From:ExComp";
        public const string FROM_BT_CATEGORY_NAME = "From:BT";
        public const string TO_APP_CATEGORY_NAME = "To:App";
        /// <summary>
        /// Plain "To", with no instance part.
        /// </summary>
        public const string TO_CATEGORY_NAME = "To";

        /** SQL Queries*/
        public const string SQL_QUERIES_CATEGORY_NAME = "SQL Queries";
        public const string SQL_QUERY_SELECTS_CATEGORY_NAME = "Selects";
        public const string SQL_QUERY_INSERTS_CATEGORY_NAME = "Inserts";
        public const string SQL_QUERY_QUERIES_CATEGORY_NAME = "Queries";
        public const string SQL_QUERY_DDLS_CATEGORY_NAME = "DDLs";
        public const string SQL_QUERY_UPDATES_CATEGORY_NAME = "Updates";
        public const string SQL_QUERY_DELETES_CATEGORY_NAME = "Deletes";

        /// <summary>
        /// Obsolete with no message; referencing any of the marked names below only produces a
        /// compiler warning.
        /// </summary>
        [System.Obsolete]
        public const string EU_AVERAGE_RESPONSE_TIME_COUNTER_NAME = "End User Average Response Time (ms)";
        [System.Obsolete]
        public const string EU_SLOW_COUNTER_NAME = "End User Slow Requests Per Minute";
        [System.Obsolete]
        public const string EU_VSLOW_COUNTER_NAME = "End User Very Slow Requests Per Minute";
        [System.Obsolete]
        public const string EU_NETWORK_TIME_NAME = "End User Network Average Response Time (ms)";
        [System.Obsolete]
        public const string EU_DOM_ART_NAME = "End User DOM Processing Average Response Time (ms)";
        [System.Obsolete]
        public const string EU_DOWNLOAD_ART_NAME = "End User Download Average Response Time (ms)";
        [System.Obsolete]
        public const string EU_DOWNLOAD_SIZE_NAME = "End User Average Download Size (bytes)";
        [System.Obsolete]
        public const string EU_RENDER_TIME_NAME = "End User Page Render Average Response Time (ms)";
        /// <summary>
        /// The Country and Browser names are plain words with no unit.
        /// </summary>
        [System.Obsolete]
        public const string EUM_COUNTRY = "Country";
        [System.Obsolete]
        public const string EUM_BROWSER = "Browser";
        /// <summary>
        /// Obsolete category name for the end-user names above; no prefix is composed from it here.
        /// </summary>
        [System.Obsolete]
        public const string EU_METRIC_PREFIX = "End User Monitoring";
        [System.Obsolete]
        public const string EU_OVERALL = "Overall";
        [System.Obsolete]
        public const string EU_DOM_AVERAGE_RESPONSE_TIME_COUNTER_NAME = "End User Average DOM Load Time (ms)";



        /** Errors */
        public const string HTTP_ERRORS_CATEGORY_NAME = "HTTP Errors";
        /// <summary>
        /// The status-code range is part of the category name text, and so is the range in
        /// HTTP_SERVER_ERROR_CATEGORY_NAME.
        /// </summary>
        public const string HTTP_CLIENT_REQUEST_INCOMPLETE_CATEGORY_NAME  = "HTTP Client Requests Incomplete 400-499";
        public const string EXCEPTIONS_CATEGORY_NAME = "Exceptions";
        public const string HTTP_SERVER_ERROR_CATEGORY_NAME = "HTTP Server Errors 500-599";
        public const string WEB_SERVICE_FAULTS_CATEGORY_NAME = "Web Service Faults";
        public const string FAULTS_PER_MIN_COUNTER_NAME = "Faults Per Minute";
        /// <summary>
        /// See EXCEPTIONS_PER_MINUTE_COUNTER_NAME: the two strings differ only in the case of
        /// "Per".
        /// </summary>
        public const string EXCEPTIONS_PER_MIN_COUNTER_NAME = "Exceptions Per Minute";

        /** Extra details: Breakdown of EntryPoint */
        public const string IDENTIFYING_COMPONENT_CATEGORY_NAME = "Identifying Component";
        public const string CONTINUING_COMPONENT_CATEGORY_NAME = "Continuing Component";
        public const string UPSTREAM_COMPONENT_CATEGORY_NAME = "Upstream Component";
        public const string COMPONENT_CATEGORY_NAME = "Component";

        /** External Calls */
        public const string CROSS_APP_CATEGORY_NAME = "Cross App";
        public const string APP_CATEGORY_NAME = "App";
        public const string FEDERATED_ACCOUNT_CATEGORY_NAME = "ExAcc";
        public const string FEDERATED_APP_CATEGORY_NAME = "ExApp";
        public const string FEDERATED_COMPONENT_CATEGORY_NAME = "ExComp";
        /// <summary>
        /// Ends with ':', so an appended identifier forms a category:instance segment with category
        /// "UnknownExtEntity".
        /// </summary>
        public const string FEDERATED_UNKNOWN_EXT_ENTITY = "UnknownExtEntity:";
        
        public const string APPLICATION_SERVER_CATEGORY_NAME = "Application Server";
        
        /// <summary>
        /// Evaluates to "BTM|Application Summary".
        /// </summary>
        public const string APPLICATION_METRICS_PREFIX = MONITOR_NAME + "|" + APPLICATION_SUMMARY_CATEGORY;

        /** Backend Calls */
        public const string BACKENDS_CATEGORY_NAME = "Backends";
        /// <summary>
        /// Same values as UnresolvedComponentUtil.BACKEND_CALL_PREFIX and BACKEND_CALL_SUFFIX;
        /// wrapping id 7 gives "{[UNRESOLVED][7]}".
        /// </summary>
        public const string UNRESOLVED_BACKEND_START_PATH = "{[UNRESOLVED][";
        public const string UNRESOLVED_BACKEND_END_PATH = "]}";
        /// <summary>
        /// Evaluates to "BTM|Backends".
        /// </summary>
        public const string BACKENDS_METRICS_PREFIX = MONITOR_NAME + "|" + BACKENDS_CATEGORY_NAME;
        /// <summary>
        /// Evaluates to "BTM|Backends|Component:", ready for a component name.
        /// </summary>
        public const string BACKEND_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + BACKENDS_CATEGORY_NAME + "|Component:";
        /// <summary>
        /// Written as a literal rather than composed from BACKEND_METRIC_CATEGORY_PREFIX and
        /// UNRESOLVED_BACKEND_START_PATH, so all three must be changed together. Adding "7]}" makes
        /// the segment "Component:{[UNRESOLVED][7]}". CategoryLink parses that as category
        /// "Component" with instance "{[UNRESOLVED][7]}", which is the form
        /// UnresolvedComponentUtil.parseBackendCallID reads.
        /// </summary>
        public const string UNRESOLVED_BACKEND_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + BACKENDS_CATEGORY_NAME + "|Component:{[UNRESOLVED][";

        /** Cross App Entity **/
        public const string ACCOUNT_LEVEL_CROSS_APP_METRICS_PREFIX = MONITOR_NAME + "|" + APPLICATION_SUMMARY_CATEGORY + "|Cross App";

        /** Custom Exit Points */
        public const string CUSTOM_EXIT_POINT_DEFINITIONS = "Custom Exit Point Definitions";
        /// <summary>
        /// Evaluates to "BTM|Custom Exit Point Definitions|". The trailing '|' starts a new level
        /// for the definition name.
        /// </summary>
        public const string CUSTOM_EXIT_POINT_METRIC_CATEGORY_PREFIX = MONITOR_NAME + "|" + CUSTOM_EXIT_POINT_DEFINITIONS + "|";

        // custom 
        public const string CONTENT_LENGTH = "Average Request Size (bytes)";

        //hotspot
        public const string HOTSPOT_CALLCOUNT_NAME = "Average Hotspot Interceptor Calls Per Minute";
        public const string HOTSPOT_SNAP_SENT_COUNT_NAME = "Hotspots Sent Per Minute";
        public const string HOTSPOT_SNAP_DROP_COUNT_NAME = "Hotspots Dropped Per Minute";
        public const string HOTSPOT_SNAP_COUNT_NAME = "Hotspots Collected Per Minute";

        /// <summary>
        /// Socket and heap-allocation counter names, given as leaf names with no category prefix.
        /// </summary>
        public const string SOCKET_READ_COUNT_NAME = "Socket Reads";
        public const string SOCKET_READ_TIME_NAME = "Socket Read Time";
        public const string SOCKET_READ_BYTES_NAME = "Number of bytes read from Socket";
        public const string SOCKET_WRITE_COUNT_NAME = "Socket Writes";
        public const string SOCKET_WRITE_TIME_NAME = "Socket Write Time";
        public const string SOCKET_WRITE_BYTES_NAME = "Number of bytes written to Socket";
        public const string HEAP_ALLOCATIONS_NAME = "Average number of object allocations";

        //php

        public const string PHP_MAX_REQUEST_MEMORY_SIZE_COUNTER_NAME = "Max Request Memory Size (bytes)";

        /// <summary>
        /// Same value as APPLICATION_DIAGNOSTIC_DATA_SERVICE_END_POINT.
        /// </summary>
        public const string SERVICE_END_POINT_CATEGORY_NAME = "SEP";
        
        /** BCI Stats */
        public const string BCI_METRIC_CATEGORY = "BCI";
        public const string CLASS_LOADS = "Class Loads";
        public const string CLASS_TRANFORMS = "Classes Transformed";
        public const string METHOD_TRANSFORMS = "Methods Transformed";
        public const string TRANSFORM_TIME = "Average Transform Time (ms)";
        public const string NON_TRANSFORM_TIME = "Average Non-Transform Time (ms)";
        public const string CLASS_RETRANSFORMS = "Classes ReTransformed";
        public const string VALIDATION_FAILURES = "Validation Failures";
        public const string TRANSFORMATION_TIMEOUTS = "Transformation Timeouts";
        public const string BOOTSTRAP_CLASS_LOOKUPS = "Bootstrap class lookups";
        public const string BOOTSTRAP_CLASS_LOAD_MISSES = "Bootstrap class load misses";
        public const string BOOTSTRAP_CLASS_REFRESHES = "Bootstrap class refreshes";
        public const string BOOTSTRAP_CLASS_LOADS = "Bootstrap class loads";
        public const string FAILED_RETRANSFORM_REQUESTS = "Failed ReTransform Requests";
        public const string ABANDONED_BCIS = "Abandoned BCI operations";
        public const string BACKGROUND_TRANSFORMATIONS = "Background Transformations";
        public const string BACKGROUND_TRANSFORMATION_TIME = "Average Background Transform Time (ms)";
        /// <summary>
        /// The ClassMetaData names repeat that token in their text, so renaming it means editing
        /// each of them.
        /// </summary>
        public const string META_DATA_OBJECTS_CREATED = "ClassMetaData Objects created";
        public const string META_DATA_CREATION_TIME = "Average Time to Create ClassMetaData (ms)";
        public const string META_DATA_PURGE_OPERATIONS = "ClassMetaData Purge Operations";
        public const string META_DATA_PURGE_TIME = "Average ClassMetaData Purge Operation Time (ms)";
        public const string CLASS_FILE_READS = "Class File Reads for MetaData";
        public const string CLASS_FILE_READ_TIME = "Average Class File Read time(ms)";

        /// <summary>
        /// A bare category name. The operation names that follow are plain strings with no prefix.
        /// </summary>
        public const string AGENT_CHANNELS_METRIC_CATEGORY = "Agent Channels";

        public const string BT_REGISTRATION = "BT Registration";
        public const string METRIC_REPORTING = "Metric Reporting";
        public const string METRIC_REGISTRATION = "Metric Registration";
        public const string RSD_UPLOAD = "RSD Upload";
        public const string AGENT_REGISTRATION = "Agent Registration";
        public const string APP_CONFIG_POLL = "App Config Poll";
        public const string AGENT_INTERNAL_ERRORS = "Internal Errors";
        /// <summary>
        /// Differs from AGENT_INTERNAL_ERRORS by the "per Minute" suffix.
        /// </summary>
        public const string INTERNAL_ERRORS_PER_MIN_COUNTER_NAME = "Internal Errors per Minute";
        
        /// <summary>
        /// Link names given as plain single words.
        /// </summary>
        public const string FRAMEWORK_LINK_NAME = "Framework";
        public const string AKKA_LINK_NAME = "Akka";
    }
}
