/*
 * Holds one fixed set of string constants, each a lower-case hyphen-joined name. The names cover
 * object-instance and collection monitoring, memory-size calculation, leak diagnostics,
 * instrumentation class lists and capture switches. Every text in the set is distinct from the
 * others. Nothing here reads or checks them; the class only gives each text one identifier, so
 * other code can refer to it by symbol instead of repeating the literal.
 */
namespace com.alvirel.ee.config
{
    /// <summary>
    /// The class is abstract and has only constants, so it is never instantiated directly. The
    /// constants are reached through the type name, and a derived class also sees them unqualified.
    /// Because they are const, the compiler copies each value into every assembly that references
    /// it, so a changed text reaches those assemblies only after they are rebuilt.
    /// </summary>
    public abstract class AObjectMonitoringServiceTags
    {
        public const string MAP_CLASS_NAMES = "map-class-names";
        public const string COLLECTION_CLASS_NAMES = "collection-class-names";
        public const string ENABLE_OBJECT_SIZE_MONITORING_PROPERTY = "enable-object-size-monitoring";
        public const string ENABLE_INSTANCE_MONITORING_PROPERTY = "enable-instance-monitoring";
        public const string ENABLE_COLLECTION_MONITORING_PROPERTY = "enable-collection-monitoring";
        /// <summary>
        /// The identifier and the text differ here: the text says 'max-instance-types-to-register'.
        /// Only the quoted text is what a string comparison will match, so search by the text when
        /// tracing where it is read.
        /// </summary>
        public const string MAX_OBJECT_INSTANCE_TYPES = "max-instance-types-to-register";
        public const string MAX_OBJECTS = "max-objects";
        public const string INSTANCE_MONITORING_SAMPLE_FREQUENCY = "instance-monitoring-sample-frequency";
        public const string INSTANCE_MONITORING_INITIAL_DELAY = "instance-monitoring-initial-delay";
        public const string MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES = "minimum-age-for-evaluation-in-minutes";
        public const string MINIMUM_SIZE_FOR_EVALUATION_MB = "minimum-size-for-evaluation-in-mb";
        public const string COLLECTION_EVALUATION_INTERVAL_IN_MINUTES = "collection-evaluation-interval-in-minutes";
        public const string MINIMUM_SIZE_FOR_ALARM_IN_MB = "minimum-size-for-alarm-in-mb";
        public const string MAX_COLLECTIONS_TO_TRACK = "max-collections-to-track";
        public const string MAX_COLLECTIONS_TO_REGISTER = "max-collections-to-register";
        /// <summary>
        /// It is split over two lines but is still one constant. Its text ends in 'instantiation'
        /// while the identifier ends in CREATION.
        /// </summary>
        public const string CAPTURE_ALLOCATION_SITE_ON_COLLECTION_INSTANCE_CREATION =
            "capture-allocation-site-on-collection-instantiation";
        /// <summary>
        /// This disable switch is a separate text from ENABLE_PERIODIC_COLLECTION_CAPTURE further
        /// down. Its period partner, 'collection-capture-period-in-minutes', is likewise distinct
        /// from the periodic-task interval text.
        /// </summary>
        public const string DISABLE_COLLECTION_CAPTURE = "disable-collection-capture";
        public const string COLLECTION_CAPTURE_PERIOD_IN_MINUTES = "collection-capture-period-in-minutes";
        public const string JMAP_HISTO_OPTION = "jmap-histo-option";
        public const string SHOW_ALVIREL_CLASSES = "show-alvirel-classes";
        public const string MEMORY_CALCULATOR_MAX_DEPTH = "memory-calculator-max-depth";
        public const string MEMORY_CALCULATOR_TOTAL_OBJECTS = "memory-calculator-total-objects";
        public const string MEMORY_CALCULATOR_INCLUDE_CLASS_NAMES = "memory-calculator-include-class-names";
        public const string MEMORY_CALCULATOR_EXCLUDE_CLASS_NAMES = "memory-calculator-exclude-class-names";
        public const string LOG_OBJECT_MONITORING_EVENTS = "log-object-monitoring-events";
        public const string CAPTURE_ACTIVITY_TRACES = "capture-activity-traces";
        public const string CAPTURE_OBJECT_CONTENT_SUMMARY = "capture-object-content-summary";
        public const string CAPTURE_OBJECT_CONTENT_DUMP = "capture-object-content-dump";
        public const string LEAK_DIAGNOSTIC_INTERVAL_IN_MINUTES = "leak-diagnostic-interval-in-minutes";
        public const string LEAK_DIAGNOSTIC_TRACE_SESSION_IN_SECONDS = "leak-diagnostic-trace-session-in-seconds";
        public const string LEAK_DIAGNOSTIC_CONTENT_SESSION_IN_SECONDS = "leak-diagnostic-content-session-in-seconds";
        public const string MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE = "minimum-number-of-elements-in-collection-to-deep-size";
        public const string CAPTURE_COLLECTIONS_ON_DEMAND_CAPTURE_PERIOD_IN_MINS_SURVIVAL_AGE_IN_MINS = "capture-collections-on-demand-capture-period-in-mins-survival-age-in-mins";
        /// <summary>
        /// The text carries no unit suffix ('on-demand-collections-capture-period'), although the
        /// identifier ends in _IN_MINS.
        /// </summary>
        public const string ON_DEMAND_COLLECTIONS_CAPTURE_PERIOD_IN_MINS = "on-demand-collections-capture-period";
        public const string ON_DEMAND_CAPTURED_COLLECTIONS_MINIMUM_AGE_FOR_EVALUATION = "on-demand-captured-collections-minimum-age-for-evaluation";
        public const string MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS = "maximum-duration-for-object-content-summary-operation-in-mins";
        public const string MAX_DURATION_FOR_ACTIVITY_TRACE_IN_MINS = "maximum-duration-for-activity-trace-operation-in-mins";
        public const string MAX_ACTIVITY_TRACE_STACK_DEPTH = "maximum-activity-trace-stack-depth";
        public const string CAPTURE_ACTIVITY_TRACES_FOR_CLASS_NAME_AND_METHOD_DURATION_IN_MINS =
            "capture-activity-traces-for-classname-method-duration-in-minutes";
        /// <summary>
        /// These four class-list texts cross map and collection with init and activity-trace. Each
        /// has an EXCLUSIVE_ twin below whose text differs only by a leading 'exclusive-', which
        /// keeps all eight texts distinct.
        /// </summary>
        public const string MAP_CLASSES_FOR_INIT_INTRUMENTATION = "map-classnames-for-init-instrumentation";
        public const string COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION = "collection-classnames-for-init-instrumentation";
        public const string MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "map-classnames-for-activity-trace-instrumentation";
        public const string COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "collection-classnames-for-activity-trace-instrumentation";


        public const string EXCLUSIVE_MAP_CLASSES_FOR_INIT_INTRUMENTATION = "exclusive-map-classnames-for-init-instrumentation";
        public const string EXCLUSIVE_COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION = "exclusive-collection-classnames-for-init-instrumentation";
        public const string EXCLUSIVE_MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "exclusive-map-classnames-for-activity-trace-instrumentation";
        public const string EXCLUSIVE_COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "exclusive-collection-classnames-for-activity-trace-instrumentation";


        /// <summary>
        /// The method list and the access-method switch share the 'activity-tracing' ending but are
        /// separate texts, so setting one implies nothing about the other.
        /// </summary>
        public const string METHODS_FOR_ACTIVITY_TRACING = "methods-for-activity-tracing";
        public const string USE_ACCESS_METHODS_FOR_ACTIVITY_TRACING = "use-access-methods-for-activity-tracing";
        public const string MEMORY_SIZE_INTERVAL_IN_MINUTES = "memory-size-interval-in-minutes";
        public const string ENABLE_COLLECTION_INIT_INSTRUMENTATION = "enable-collection-init-instrumentation";
        public const string ENABLE_PERIODIC_COLLECTION_CAPTURE =
            "enable-periodic-collection-capture";
        public const string INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS =
            "initial-delay-to-start-periodic-collection-capture-in-mins";
        /// <summary>
        /// The text ends in 'in-mins' while the identifier ends in _IN_MIN. Together with the two
        /// texts above, it forms the periodic-capture group.
        /// </summary>
        public const string COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN =
            "collection-capture-periodic-task-interval-in-mins";

        /// <summary>
        /// The last three texts are capture switches and a logger cap. None of them repeats an
        /// earlier text.
        /// </summary>
        public const string CAPTURE_AGENT_LOGS = "capture-agent-logs";
        public const string CAPTURE_THREAD_DUMPS = "capture-thread-dumps";
        public const string MAX_NEW_LOGGERS = "max-new-loggers";
    }
}
