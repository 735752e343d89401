/*
 * Defines the string keys that name object monitoring settings, such as map and collection class
 * lists, limits, intervals, capture switches and instrumentation class lists, as public static
 * readonly fields. The class holds no state and no methods beyond a protected constructor, so code
 * reads the keys through the class name. Most keys are literals written here, while three are
 * copied from NodeProperties fields when this class is initialized.
 */
namespace com.alvirel.ee.config
{
	/// <summary>
	/// Being abstract with only a protected constructor, the class can't be created directly; a
	/// subclass can be, but the fields are static, so every reader shares the same single set of
	/// values.
	/// </summary>
	public abstract class AObjectMonitoringServiceTags
	{
		public static readonly string MAP_CLASS_NAMES = "mapClassNames";
		public static readonly string COLLECTION_CLASS_NAMES = "collectionClassNames";
		/// <summary>
		/// Static readonly fields, unlike const, are read at run time rather than copied into
		/// callers, so these three keys take whatever the NodeProperties fields hold when this
		/// class is first initialized.
		/// </summary>
		public static readonly string ENABLE_OBJECT_SIZE_MONITORING_PROPERTY = com.alvirel.ee.controller.api.constants.NodeProperties.ENABLE_OBJECT_SIZE_MONITORING;
		public static readonly string ENABLE_INSTANCE_MONITORING_PROPERTY = com.alvirel.ee.controller.api.constants.NodeProperties.ENABLE_INSTANCE_MONITORING;
		public static readonly string ENABLE_COLLECTION_MONITORING_PROPERTY = com.alvirel.ee.controller.api.constants.NodeProperties.ENABLE_COLLECTION_MONITORING;
		public static readonly string MAX_OBJECT_INSTANCE_TYPES = "maxObjectInstanceTypes";
		public static readonly string MAX_OBJECTS = "maxObjects";
		/// <summary>
		/// Here and in several fields below, the field name and its key differ (this key is
		/// "intervalSample"), so search by the string value when tracing where a setting is read.
		/// </summary>
		public static readonly string INSTANCE_MONITORING_SAMPLE_FREQUENCY = "intervalSample";
		public static readonly string INSTANCE_MONITORING_INITIAL_DELAY = "initialDelay";
		/// <summary>
		/// The key itself carries no unit; only the field name states minutes, or megabytes for the
		/// size keys that follow.
		/// </summary>
		public static readonly string MINIMUM_AGE_FOR_EVALUATION_IN_MINUTES = "minAge";
		public static readonly string MINIMUM_SIZE_FOR_EVALUATION_MB = "minSizeMB";
		public static readonly string COLLECTION_EVALUATION_INTERVAL_IN_MINUTES = "collectionEvalInterval";
		public static readonly string MINIMUM_SIZE_FOR_ALARM_IN_MB = "minAlarmSizeMB";
		public static readonly string MAX_COLLECTIONS_TO_TRACK = "maxCollectionsToTrack";
		public static readonly string MAX_COLLECTIONS_TO_REGISTER = "maxCollectionsToRegister";
		public static readonly string CAPTURE_ALLOCATION_SITE_ON_COLLECTION_INSTANCE_CREATION = "captureAllocationSiteOnCollectionCreation";
		public static readonly string DISABLE_COLLECTION_CAPTURE = "disableCollectionCapture";
		public static readonly string COLLECTION_CAPTURE_PERIOD_IN_MINUTES = "collectionCapturePeriodInMins";
		public static readonly string JMAP_HISTO_OPTION = "jMapHistoOption";
		public static readonly string SHOW_ALVIREL_CLASSES = "showAlvirelClasses";
		public static readonly string MEMORY_CALCULATOR_MAX_DEPTH = "maxDepth";
		public static readonly string MEMORY_CALCULATOR_TOTAL_OBJECTS = "totalObjects";
		public static readonly string MEMORY_CALCULATOR_INCLUDE_CLASS_NAMES = "includeClassNames";
		public static readonly string MEMORY_CALCULATOR_EXCLUDE_CLASS_NAMES = "excludeClassNames";
		public static readonly string LOG_OBJECT_MONITORING_EVENTS = "logObjectMonitoringEvents";
		public static readonly string CAPTURE_ACTIVITY_TRACES = "captureActivityTraces";
		public static readonly string CAPTURE_OBJECT_CONTENT_SUMMARY = "captureObjectContentSummary";
		public static readonly string CAPTURE_OBJECT_CONTENT_DUMP = "captureObjectContentDump";
		public static readonly string LEAK_DIAGNOSTIC_INTERVAL_IN_MINUTES = "leakDiagnosticInterval";
		public static readonly string LEAK_DIAGNOSTIC_TRACE_SESSION_IN_SECONDS = "leakDiagnosticTraceSession";
		public static readonly string LEAK_DIAGNOSTIC_CONTENT_SESSION_IN_SECONDS = "leakDiagnosticContentSession";
		public static readonly string MINIMUM_NUMBER_OF_ELEMENTS_IN_COLLECTION_TO_DEEP_SIZE = "minElementCountToDeepSize";
		public static readonly string CAPTURE_COLLECTIONS_ON_DEMAND_CAPTURE_PERIOD_IN_MINS_SURVIVAL_AGE_IN_MINS = "captureOnDemandCollectionsCapturePeriodInMinsSurvivalAgeInMins";
		public static readonly string ON_DEMAND_COLLECTIONS_CAPTURE_PERIOD_IN_MINS = "onDemandCapturePeriodInMins";
		public static readonly string ON_DEMAND_CAPTURED_COLLECTIONS_MINIMUM_AGE_FOR_EVALUATION = "onDemandCollectionMinimumAgeForEval";
		/// <summary>
		/// These three keys begin with "max_" and mix case (for example "activitytrace"), so they
		/// have to be used exactly as written here.
		/// </summary>
		public static readonly string MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS = "max_objSummaryDurationMins";
		public static readonly string MAX_DURATION_FOR_ACTIVITY_TRACE_IN_MINS = "max_activityTraceDurationMins";
		public static readonly string MAX_ACTIVITY_TRACE_STACK_DEPTH = "max_activitytraceStackDepth";
		public static readonly string CAPTURE_ACTIVITY_TRACES_FOR_CLASS_NAME_AND_METHOD_DURATION_IN_MINS = "activityTraceClassNameMethodAutoCaptureSeconds";
		/// <summary>
		/// The next eight keys cover every pairing of map or collection classes with init or
		/// activity trace instrumentation, first in plain form and then in an "exclusive" form,
		/// each under its own key.
		/// </summary>
		public static readonly string MAP_CLASSES_FOR_INIT_INTRUMENTATION = "mapClassNamesForInitInstrumentation";
		public static readonly string COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION = "collectionClassNamesForInitInstrumentation";
		public static readonly string MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "mapClassNamesForActivityTraceInstrumentation";
		public static readonly string COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "collectionClassNamesForActivityTraceInstrumentation";
		public static readonly string EXCLUSIVE_MAP_CLASSES_FOR_INIT_INTRUMENTATION = "exclusiveMapClassNamesForInitInstrumentation";
		public static readonly string EXCLUSIVE_COLLECTION_CLASSES_FOR_INIT_INTRUMENTATION = "exclusiveCollectionClassNamesForInitInstrumentation";
		public static readonly string EXCLUSIVE_MAP_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "exclusiveMapClassNamesForActivityTraceInstrumentation";
		public static readonly string EXCLUSIVE_COLLECTION_CLASSES_FOR_ACTIVITY_TRACE_INTRUMENTATION = "exclusiveCollectionClassNamesForActivityTraceInstrumentation";
		public static readonly string METHODS_FOR_ACTIVITY_TRACING = "methodsForActivityTracing";
		public static readonly string USE_ACCESS_METHODS_FOR_ACTIVITY_TRACING = "useAccessMethodsForActivityTracing";
		public static readonly string MEMORY_SIZE_INTERVAL_IN_MINUTES = "memorySizeIntervalInMinutes";
		public static readonly string ENABLE_COLLECTION_INIT_INSTRUMENTATION = "enableCollectionInitInstrumentation";
		public static readonly string ENABLE_PERIODIC_COLLECTION_CAPTURE = "enablePeriodicCollectionCapture";
		public static readonly string INITIAL_DELAY_TO_START_PERIODIC_COLLECTION_CAPTURE_IN_MINS = "initialDelayForCollectionsPeriodicCaptureInMins";
		public static readonly string COLLECTION_CAPTURE_PERIODIC_TASK_INTERVAL_IN_MIN = "collectionCapturePeriodicTaskIntervalInMin";
		public static readonly string CAPTURE_AGENT_LOGS = "captureAgentLogs";
		public static readonly string CAPTURE_THREAD_DUMPS = "captureThreadDumps";
		public static readonly string MAX_NEW_LOGGERS = "maxNewLoggers";

		/// <summary>
		/// Protected so that only subclasses can call it; the body is an empty statement and sets
		/// nothing.
		/// </summary>
		protected AObjectMonitoringServiceTags()
		{
			; //not to be instantiated
		}
	}
}
