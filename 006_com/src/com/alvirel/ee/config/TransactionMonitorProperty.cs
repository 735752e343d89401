/*
 * Defines the fixed key strings under which settings are looked up, so callers can refer to a
 * field instead of retyping the text. Nothing here reads, parses or checks a value. Every member
 * is static, and all but two hold a key name: GROUP_UNMONITORED_BACKENDS_DEFAULT and
 * DEFAULT_DEADLOCK_DETECTION_INTERVAL hold default values instead. Most keys are long dotted names
 * sharing one prefix and grouped by segments such as ee.transactiondetection, ee.backendsvc or
 * ee.sessions, while class-list keys are short underscore names. A lookup matches only when the
 * configuration source uses exactly the same text, so editing a string changes which setting is
 * read.
 */
namespace com.alvirel.ee.config
{
    /// <summary>
    /// Transaction monitor property names
    /// </summary>
    public class TransactionMonitorProperty
    {
        /// <summary>
        /// Key fields are static readonly rather than const, so callers read their text from this
        /// type at run time instead of having it copied into each calling assembly at compile time.
        /// A changed string therefore reaches callers without rebuilding them, but these fields
        /// cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string MAX_TRANSACTIONS_PROPERTY = "com.alvirel.agent.maxTransactions";

        /// <summary>
        /// This key and ENABLE_JMS_RECEIVE_CORRELATION below share the ee.backendsvc.correlate
        /// branch, so a search for that branch finds them together; renaming a segment moves a key
        /// out of its group.
        /// </summary>
        public static readonly string CORRELATE_TRANSACTION =
                "com.alvirel.agent.ee.backendsvc.correlate.transaction";

        public static readonly string BT_DATA_REQUEST =
                "com.alvirel.agent.ee.transactiondetection.dataRequest";

        public static readonly string ENABLE_JMS_RECEIVE_CORRELATION =
            "com.alvirel.agent.ee.backendsvc.correlate.jms.receive";

        /// <summary>
        /// The field name and the key text use different wording, and the text's
        /// correlateHttpInvocationFromJMSReceive is a segment of its own rather than a child of
        /// correlate. Only the text is matched against configuration, so rename the field and the
        /// string independently.
        /// </summary>
        public static readonly string ENABLE_COMPLETION_LISTENER_CORRELATION =
            "com.alvirel.agent.ee.backendsvc.correlateHttpInvocationFromJMSReceive";

        public static readonly string COLLECT_USER_DATA_SYNC =
                "com.alvirel.agent.ee.transactiondetection.collectUserDataSynchronously";

        /// <summary>
        /// Both session keys here share the ee.sessions branch with ENABLE_BT_CPU_TIME_MONITORING
        /// and the slow request keys further down; the grouping exists only in the text, not in the
        /// order of the fields.
        /// </summary>
        public static readonly string MIN_LOAD_FOR_DIAGNOSTIC_SESSION_TRIGGER =
                "com.alvirel.agent.ee.sessions.minLoadForDiagnosticSessions";

        public static readonly string MIN_SLOW_REQUEST_CAPTURE_TIME =
                "com.alvirel.agent.ee.sessions.minSlowRequestCaptureTime";

        public static readonly string SHOULD_RENAME_ASYNC_SEGMENTS_ON_RUN =
                "com.alvirel.agent.ee.processruntime.renameAsyncSegmentRun";

        /// <summary>
        /// This key and every key down to ENABLE_RESULTSET_TRACKING begin with
        /// ee.transactiondetection.jdbc, so they form one branch. Within it,
        /// JDBC_ID_KEEP_ALIVE_MINS uses idleKeepAliveMins in its text, not the spelling of its
        /// field name.
        /// </summary>
        public static readonly string JDBC_CONNECTIONS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.connections";

        public static readonly string JDBC_STATEMENTS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.statements";

        public static readonly string JDBC_RESULTSETS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.resultsets";

        public static readonly string JDBC_PREPARED_STATEMENTS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.preparedStatements";

        public static readonly string JDBC_CALLABLE_STATEMENTS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.callableStatements";

        public static readonly string JDBC_ID_KEEP_ALIVE_MINS =
                "com.alvirel.agent.ee.transactiondetection.jdbc.idleKeepAliveMins";

        public static readonly string JDBC_DBCAM_INTEGRATION_ENABLED =
                "com.alvirel.agent.ee.transactiondetection.jdbc.dbcam.integration.enabled";

        public static readonly string CAPTURE_RAW_SQL =
                "com.alvirel.agent.ee.transactiondetection.jdbc.sql.captureRaw";

        public static readonly string ENABLE_RESULTSET_TRACKING =
                "com.alvirel.agent.ee.transactiondetection.jdbc.resultset.tracking.enabled";

        /// <summary>
        /// The two orphaned-ID keys differ only after ee.backendsvc, one naming an interval and the
        /// other a last-ditch deletion; the meaning of each value is not set in this class.
        /// </summary>
        public static readonly string DELETE_ORPHANED_CRC_INTERVAL =
            "com.alvirel.agent.ee.backendsvc.deleteOrphanedCrcIdsInterval";

        public static readonly string LAST_DITCH_CRC_DELETION_METHODS =
            "com.alvirel.agent.ee.backendsvc.lastDitchDeleteOrphanedCrcIds";


        /* servlet instrumentation properties section */

        public static readonly string ENABLE_SERVLET_FILTER =
                "com.alvirel.agent.ee.transactiondetection.servlet.enableMatchRule";

        // path based filters
        public static readonly string SERVLET_FILTER_CLASSES = "servlet_filter_classes";

        /// <summary>
        /// Each dynamic_ key repeats its plain counterpart's name with a "dynamic_" prefix, so keep
        /// the pairs in step when renaming either. These short keys carry no "com.alvirel.agent"
        /// prefix and are matched exactly as written.
        /// </summary>
        public static readonly string DYNAMIC_SERVLET_FILTER_CLASSES = "dynamic_servlet_filter_classes";

        // action prefix based filters
        public static readonly string SERVLET_CLASSES = "servlet_classes";
        public static readonly string DYNAMIC_SERVLET_CLASSES = "dynamic_servlet_classes";


        /* beginning of ejb instrumentation properties */
        public static readonly string EJB_CLASSES = "ejb_classes";
        public static readonly string DYNAMIC_EJB_CLASSES = "dynamic_ejb_classes";
        // end of ejb instrumentation properties


        /* message instrumentation properties */
        public static readonly string CUSTOM_MESSAGE_LISTENERS = "message_listener_classes";
        public static readonly string DYNAMIC_MESSAGE_LISTENERS = "dynamic_message_listener_classes";
        /// <summary>
        /// Unlike the message, servlet, EJB and Spring bean class lists around it,
        /// COMPLETION_MESSAGE_LISTENERS has no dynamic_ counterpart, and neither does
        /// SPRING_INTEGRATION_RECEIVE_MARKER_CLASSES.
        /// </summary>
        public static readonly string COMPLETION_MESSAGE_LISTENERS = "completion_listener_classes";
        /* spring bean instrumentation properties */
        public static readonly string SPRING_BEAN_CLASSES = "spring_bean_classes";
        public static readonly string DYNAMIC_SPRING_BEAN_CLASSES = "dynamic_spring_bean_classes";
        public static readonly string SPRING_INTEGRATION_RECEIVE_MARKER_CLASSES = "spring_integration_receive_marker_classes";

        /// <summary>
        /// These two short keys are flags and URL lists rather than class lists, but they follow
        /// the same bare underscore style, with no dotted prefix and no dynamic_ pair.
        /// </summary>
        public static readonly string ENABLE_DEFAULT_HTTP_ERROR_CODES = "enable_default_http_error_codes";
        public static readonly string CAPTURE_ERROR_URLS = "capture_error_urls";
        /// <summary>
        /// The dotted style resumes here, so check each key's form before assuming it carries the
        /// shared prefix.
        /// </summary>
        public static readonly string PREREGISTER_CUSTOM_BT =
                "com.alvirel.agent.ee.transactiondetection.customBTPreregister";

        public static readonly string DOWNSTREAM_TX_DETECTION_ENABLED =
                "com.alvirel.agent.ee.transactiondetection.downstreamTxDetectionEnabled";

        // properties that alter the sessions manager

        public static readonly string CAPTURE_SET_STATUS = "capture_set_status";

        /// <summary>
        /// This key sits under ee.sessions, while THREAD_CPU_CAPTURE_OVERHEAD_THRESHOLD_IN_MILLIS,
        /// MIN_ART_TO_CAPTURE_BT_CPU and ENABLE_BT_CPU_MONITORING_FOR_FULL_SNAPSHOTS reuse its last
        /// segment, monitorBTCPUCycleTime, as a branch directly under ee.
        /// </summary>
        public static readonly string ENABLE_BT_CPU_TIME_MONITORING =
                "com.alvirel.agent.ee.sessions.monitorBTCPUCycleTime";
        /// <summary>
        /// The threshold, interval and deviation keys share the stem ee.sessions.slowRequest, so
        /// all three show up together in a search for that stem.
        /// </summary>
        public static readonly string SLOW_REQUEST_THRESHOLD = "com.alvirel.agent.ee.sessions.slowRequestThreshold";
        public static readonly string SLOW_REQUEST_MONITOR_INTERVAL =
                "com.alvirel.agent.ee.sessions.slowRequestMonitorInterval";
        public static readonly string SLOW_REQUEST_DEVIATION = "com.alvirel.agent.ee.sessions.slowRequestDeviation";

        /// <summary>
        /// Both debugging keys are bare underscore names without a dynamic_ pair, matched exactly
        /// as written.
        /// </summary>
        public static readonly string DEBUG_INTERCEPTORS = "debug_interceptors";

        public static readonly string PRINT_CLASSES = "print_classes";

        // bt registration and http backend registration
        public static readonly string BT_REGISTRATION_INTERVAL =
                "com.alvirel.agent.ee.transactiondetection.btRegistrationInterval";

        /// <summary>
        /// The two registration keys differ only by the word Delayed in their last segment, so take
        /// care to pick the intended field when wiring a caller.
        /// </summary>
        public static readonly string BT_REGISTRATION_DELAYED_INTERVAL =
                "com.alvirel.agent.ee.transactiondetection.btRegistrationDelayedInterval";

        /// <summary>
        /// The first-N and last-N segment keys form a pair that differs only in firstNSegments
        /// versus lastNSegments after the httpClient_ part.
        /// </summary>
        public static readonly string HTTP_BACKEND_RESOLUTION_FIRST_N_SEGMENTS =
                "com.alvirel.agent.ee.transactiondetection.httpClient_firstNSegments";

        public static readonly string HTTP_BACKEND_RESOLUTION_LAST_N_SEGMENTS =
                "com.alvirel.agent.ee.transactiondetection.httpClient_lastNSegments";
        // misc

        public static readonly string EJB2_EXCLUDE_EXTENDING_CLASSES = "ejb2_excluded_classes_extending";
        /// <summary>
        /// The two EJB2 exclusion keys differ only in their suffix, _extending and _by_name, and
        /// neither has a dynamic_ counterpart.
        /// </summary>
        public static readonly string EJB2_EXCLUDE_CLASS_NAMES = "ejb2_excluded_classes_by_name";
        public static readonly string MAX_DISCOVERED_BACKENDS =
                "com.alvirel.agent.ee.discovery.detectedBackends.maxOverallEntries";

        public static readonly string ENABLE_AXIS2_TRANSPORT_CORRELATION =
            "com.alvirel.agent.ee.backendsvc.correlate.axis2.transport.enabled";

        /// <summary>
        /// Unlike its neighbours, this field holds a bool default rather than a key name, and no
        /// key in this class mentions grouping. As a static readonly field, its value is read at
        /// run time, not folded into callers.
        /// </summary>
        public static readonly bool GROUP_UNMONITORED_BACKENDS_DEFAULT = true;

        public static readonly string MAX_DEPTH_TO_SCAN_FOR_CONNECTION =
                "com.alvirel.agent.ee.transactiondetection.jdbc.connection.maxDepthForAutoDetect";

        public static readonly string ENABLE_EUE_CORRELATION_FOR_PARTIAL_SNAPSHOT =
                "com.alvirel.agent.ee.backendsvc.correlate.eueTransactions.partialSnapshot";

        public static readonly string MAX_LOG_MESSAGES_PER_SNAPSHOT =
                "com.alvirel.agent.ee.transactiondetection.server.log.collectors.maxLogMessages";

        /// <summary>
        /// Both newProgramModel keys sit under ee.backendsvc.correlate and end in split.disabled
        /// and reentry.ignoreExit.
        /// </summary>
        public static readonly string DISABLE_CORRELATION_SPLIT =
                "com.alvirel.agent.ee.backendsvc.correlate.newProgramModel.split.disabled";

        public static readonly string IGNORE_EXITCALL_ON_REENTRY =
                "com.alvirel.agent.ee.backendsvc.correlate.newProgramModel.reentry.ignoreExit";

        public static readonly string THREAD_CORRELATION_CLASSES =
                "com.alvirel.agent.thread.correlation.interface_names";

        /// <summary>
        /// The exclude key is the include key from THREAD_CORRELATION_CLASSES with .exclude
        /// appended, so the include text is a prefix of the exclude text, and any prefix-based
        /// match on the include key also matches this one.
        /// </summary>
        public static readonly string THREAD_CORRELATION_CLASSES_EXCLUDE =
                "com.alvirel.agent.thread.correlation.interface_names.exclude";

        public static readonly string DISABLE_OOTB_TURBO_INTERCEPTORS =
                "com.alvirel.agent.ee.turbo.ootb.interceptors.disabled";

        public static readonly string DEADLOCK_DETECTION_INTERVAL =
                "com.alvirel.agent.ee.monitoring.deadlock.detection.interval";
        /// <summary>
        /// Alone among the members, this is a const, so its value is copied into callers when they
        /// compile, and a change here reaches them only after they are rebuilt. The value 300
        /// seconds is five minutes, or 300000 milliseconds for a caller that works in milliseconds.
        /// </summary>
        public const int DEFAULT_DEADLOCK_DETECTION_INTERVAL = 300; //in seconds 

        public static readonly string THREAD_CPU_CAPTURE_OVERHEAD_THRESHOLD_IN_MILLIS =
                "com.alvirel.agent.ee.monitorBTCPUCycleTime.captureOverhead.threshold";

        public static readonly string MIN_ART_TO_CAPTURE_BT_CPU =
                "com.alvirel.agent.ee.monitorBTCPUCycleTime.canCaptureBTCPUTime.minArt";

        public static readonly string MAX_PREPARED_STATEMENT_GLOBAL_CACHE_SIZE =
                "com.alvirel.agent.ee.jdbc.preparedStatement.globalCache.maxSize";

        public static readonly string DISABLE_TOP_BACKEND_MONITORING =
                "com.alvirel.agent.ee.monitoring.topBackendMonitoring.disable";

        public static readonly string MAX_TOP_BACKENDS_TO_PROCESS =
                "com.alvirel.agent.ee.monitoring.maxTopBackendsToProcess";

        public static readonly string USE_POOLING_HASHMAPS = "com.alvirel.agent.ee.use.pooling.hashmapss";

        /// <summary>
        /// These exit-call and data-gatherer limits sit directly under ee with no subsystem
        /// segment, unlike most keys in this class.
        /// </summary>
        public static readonly string MAX_DEFERRED_EXIT_CALLS = "com.alvirel.agent.ee.maxDeferredExitCalls";
        public static readonly string SAVE_ALL_EXIT_CALLS = "com.alvirel.agent.ee.saveAllExitCalls";
        public static readonly string MAX_DATA_GATHERERS = "com.alvirel.agent.ee.maxDataGatherers";
        public static readonly string MAX_DATA_POINTS_PER_GATHERER = "com.alvirel.agent.ee.maxDataPointsPerGatherer";
        public static readonly string MAX_DATA_LENGTH_PER_GATHERER = "com.alvirel.agent.ee.maxOverallDataLengthPerGatherer";
        public static readonly string MAX_SAVED_EXIT_CALLS = "com.alvirel.agent.ee.maxSavedExitCalls";
        /// <summary>
        /// This key omits the ee segment and sits directly under the agent prefix, as do the
        /// info.provider, eventguid and log4j keys further down.
        /// </summary>
        public static readonly string ENABLE_SOAP_HEADER_CORRELATION = "com.alvirel.agent.enableSoapHeaderCorrelation";
        /// <summary>
        /// This key starts with "mdbc." rather than "com.alvirel.agent", as do
        /// MAX_CORRELATION_HEADER_SIZE and JDBC_EXIT_CALL_LRU_CACHE_SIZE. A search or filter by the
        /// common prefix misses all three.
        /// </summary>
        public static readonly string PAUSE_BEFORE_RESET_PROPERTY = "mdbc.jdbc.preparedstatement.reinstrument.pauseInMiliSecsForThread";

        public static readonly string USE_NEW_ASYNC_CORRELATION =
                "com.alvirel.agent.ee.turbo.agent.use.new.async.correlation";

        public static readonly string REPORT_NANO_SECOND_METRICS_FOR_BACKENDS =
                "com.alvirel.agent.ee.refactoringOfJMXMetricsNanoSec";


        public static readonly string ENABLE_LAST_DITCH_BTCLEANUP_INTERCEPTOR =
                "com.alvirel.agent.ee.enableLastDitchBTCleanup";
        public static readonly string ENABLE_BT_CPU_MONITORING_FOR_FULL_SNAPSHOTS =
                "com.alvirel.agent.ee.monitorBTCPUCycleTime.fullSnapshot";
        public static readonly string USE_LOCAL_ONLY_SQL_CACHE =
                "com.alvirel.agent.ee.useLocalOnlySQLCache";
        public static readonly string MAX_ASYNC_TASK_REGISTRATIONS_ALLOWED =
            "com.alvirel.agent.ee.async.maxTaskRegistrationsAllowed";
        public static readonly string USE_FLAT_THREAD_CHAIN_MODEL =
                "com.alvirel.agent.ee.use.threadchains.compatibility";

        public static readonly string FALL_BACK_TO_WS_SERVICE_URI =
                "com.alvirel.agent.ee.wsmdb.fallback.servicename";

        /// <summary>
        /// The three percentile keys share the vm.instrumentation.written.percentile branch instead
        /// of an ee branch, so a search under ee misses them.
        /// </summary>
        public static readonly string PERCENTILE_METHOD_OPTION =
                "com.alvirel.agent.vm.instrumentation.written.percentile.method";
        public static readonly string PERCENTILES_TO_REPORT =
                "com.alvirel.agent.vm.instrumentation.written.percentile.percentilesToReport";
        public static readonly string DISABLE_PERCENTILE_METRICS =
                "com.alvirel.agent.vm.instrumentation.written.percentile.disabled";

        public static readonly string SYNC_METRIC_AGGREGATOR_PROP_NAME =
                "com.alvirel.agent.ee.metric.aggregator.async";
        public static readonly string ASYNC_METRICS_PROP_NAME =
                "com.alvirel.agent.ee.async.correlation.async.metrics";

        public static readonly string ENABLE_SPRING_INTEGRATION_ENTRY_POINTS =
                "com.alvirel.agent.enable.enterprise.spring.integration.entry";

        public static readonly string PAUSE_TRANSACTION_MONITORING =
                "com.alvirel.agent.pause.transaction.monitoring";
        public static readonly string
                USE_OLD_SERVLET_SPLIT_FOR_GET_PARM_VALUE_RULE_PROP_NAME =
                        "com.alvirel.agent.ee.naming.useOldServletGetParm";

        public static readonly string MAX_CORRELATION_HEADER_SIZE = "mdbc.backendsvc.maxCorrelationHeaderSize";

        public static readonly string USE_NEW_EJB3_NAMING_RULE = "com.alvirel.agent.ee.use.new.ejb3.naming";

        public static readonly string MAX_METRIC_NAME_LENGTH =
                "com.alvirel.agent.ee.metric.framework.name.maxLength";

        /// <summary>
        /// This key and the two dev-mode keys below begin with "alvirel.agent." without the leading
        /// "com.", so they also fall outside the common prefix.
        /// </summary>
        public static readonly string DISABLE_SOCKET_COLLECTION_PROP_NAME =
                "alvirel.agent.process.socket.collection.disabled";

        public static readonly string DEV_MODE_PROP = "alvirel.agent.ent.prod.dev.mode.enabled";

        /// <summary>
        /// The two dev-mode keys share the prod.dev.mode stem but sit under different branches, ent
        /// and sessions.
        /// </summary>
        public static readonly string DEV_MODE_SUSPEND_CPM =
                "alvirel.agent.sessions.prod.dev.mode.suspend.cpm";

        public static readonly string WEBOBJECTS_URI_CONSTRUCTION_SCHEME =
                "com.alvirel.agent.ee.jsf.wo.context.uri.scheme";

        public static readonly string MAX_TRANSIENT_BTS = "com.alvirel.agent.ee.transient.bts.max";

        public static readonly string JDBC_EXIT_CALL_LRU_CACHE_SIZE = "mdbc.jdbc.exitcall.cache.maxsize";

        // Cross App Correlation Properties

        public static readonly string SUPPORT_CROSS_APP_CORRELATION =
                "com.alvirel.agent.ee.backendsvc.correlate.crossapp";

        /// <summary>
        /// This text extends the SUPPORT_CROSS_APP_CORRELATION key by one more segment, so the
        /// cross-app key is a prefix of this one, and prefix matching on the shorter key also
        /// catches it.
        /// </summary>
        public static readonly string TRACK_ASYNC_INSIDE_CUSTOM_EXIT =
                "com.alvirel.agent.ee.backendsvc.correlate.crossapp.allowasyncincustomexit";

        public static readonly string CHECK_BT_EXCLUDES_EARLY =
                "com.alvirel.agent.ee.transactiondetection.checkBTExcludesEarlier";

        public static readonly string REPORT_ASYNC_PROCESSING_TIME =
                "com.alvirel.agent.ee.backendsvc.correlate.processing.time";

        /// <summary>
        /// Async, spring-bean and EJB instrumentation limits each come as a pair,
        /// maxTotalClassesTransformed and maxClassesTransformedByPackage, under ee.turbo followed
        /// by the kind and instr. The kind segment is the only difference within each pair.
        /// </summary>
        public static readonly string MAX_ASYNC_TRANSFORMED_CLASSES =
                "com.alvirel.agent.ee.turbo.async.instr.maxTotalClassesTransformed";

        public static readonly string MAX_ASYNC_TRANSFORMED_CLASSES_BY_PACKAGE =
                "com.alvirel.agent.ee.turbo.async.instr.maxClassesTransformedByPackage";

        /// <summary>
        /// This percentage threshold also lives under turbo.async.instr, but no spring-bean or EJB
        /// key has a matching notEffective counterpart.
        /// </summary>
        public static readonly string ASYNC_INSTRUMENTATION_NOTEFFECTIVE_THRESHOLD =
                "com.alvirel.agent.ee.turbo.async.instr.notEffectiveThresholdPercentage";

        public static readonly string MAX_SPRING_BEAN_TRANSFORMED_CLASSES =
                "com.alvirel.agent.ee.turbo.spring-bean.instr.maxTotalClassesTransformed";

        public static readonly string MAX_SPRING_BEAN_TRANSFORMED_CLASSES_BY_PACKAGE =
                "com.alvirel.agent.ee.turbo.spring-bean.instr.maxClassesTransformedByPackage";

        public static readonly string MAX_EJB_TRANSFORMED_CLASSES =
                "com.alvirel.agent.ee.turbo.ejb.instr.maxTotalClassesTransformed";

        public static readonly string MAX_EJB_TRANSFORMED_CLASSES_BY_PACKAGE =
                "com.alvirel.agent.ee.turbo.ejb.instr.maxClassesTransformedByPackage";

        /// <summary>
        /// The per-interceptor limit uses the same turbo instr shape as the class-count keys above,
        /// with interceptor as its kind segment.
        /// </summary>
        public static readonly string MAX_TRANSFORMATIONS_PER_INTERCEPTOR =
            "com.alvirel.agent.ee.turbo.interceptor.instr.maxTransformationsPerInterceptor";

        public static readonly string INFO_PROVIDER_DISABLED = "com.alvirel.agent.info.provider.disabled";
        public static readonly string INFO_PROVIDER_DETAILED = "com.alvirel.agent.info.provider.detailed";
        /// <summary>
        /// The retention and scan-interval keys share the long stem ending in latencyTime.times.
        /// Only the retention key names its unit, hours, in its text.
        /// </summary>
        public static readonly string MAX_ETE_LATENCY_TIMESTAMP_RETENTION =
            "com.alvirel.agent.ee.metric.fakeTransactions.entryPoints.latencyTime.times.retention.timeIntervalInHours";

        public static readonly string ETE_LATENCY_TIMESTAMP_RETENTION_SCAN_INTERVAL =
            "com.alvirel.agent.ee.metric.fakeTransactions.entryPoints.latencyTime.times.scanInterval";

        public static readonly string ENABLE_LOG_GUID_INJECTION =
            "com.alvirel.agent.enable.injecting.eventguid.in.exitcalls";

        public static readonly string LOG_APPENDER_PATTERN_LAYOUTS =
            "com.alvirel.agent.log4j.appenders.names";

        /// <summary>
        /// The two separator keys name settings that hold separators; they are not separator
        /// characters themselves, and they share the log4j.appenders stem with
        /// LOG_APPENDER_PATTERN_LAYOUTS.
        /// </summary>
        public static readonly string LOG_APPENDER_PATTERN_LAYOUT_PAIR_SEPARATOR =
            "com.alvirel.agent.log4j.appenders.config.patterns.separator";
        public static readonly string LOG_APPENDER_PATTERN_LAYOUT_KEYVAL_SEPARATOR =
            "com.alvirel.agent.log4j.appenders.config.patterns.keyvalues.separator";

        /// <summary>
        /// This key uses ee.backend in the singular, while the correlation keys above use
        /// ee.backendsvc, so a search for either branch does not find the other.
        /// </summary>
        public static readonly string MAX_BACKEND_HOST_NAME_LENGTH =
            "com.alvirel.agent.ee.backend.host.name.maxLength";
    }
}
