/*
 * Gathers the string keys of the transaction snapshot settings, a default value for many of them,
 * and a three-way setting type, all as constants with no instance state or logic.
 * TransactionSnapshotPropertyHelper maps a raw string onto Config3WayValue using the three value
 * strings declared here, so those strings and the enum must change together.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
	using CallTypeConverter = com.alvirel.ee.util.dtoconvert.CallTypeConverter;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

	public class TransactionSnapshotProperty
	{
		/// <summary>
		/// Protected internal, so only this assembly and subclasses can construct it; every member
		/// is static or const, so no instance is needed.
		/// </summary>
		protected internal TransactionSnapshotProperty()
		{
		}


		/// <summary>
		/// Settings of this type have a middle state between on and off; the value strings further
		/// down give the written form of each state.
		/// </summary>
		public enum Config3WayValue
		{
			ENABLED,
			PARTIAL_DISABLE,
			FULL_DISABLE
		}


		/// <summary>
		/// Code refers to a setting by constant name, while the string is what is stored, so
		/// editing a string changes which setting it denotes without any compile error.
		/// </summary>
		public const string ADAPTIVE_CALL_SAMPLING = "adaptive-callgraph-granularity";

		public const string ADAPTIVE_SAMPLING_SNAPSHOT_THRESHOLD = "adaptive-sampling-snapshot-threshold";

		public const string AGENT_FILTERING_ENABLED = "agentFilteringEnabled";

		public const string CALLSAMPLE_PROCESSOR_INTERVAL = "callsample-processor-interval";

		public const string CALLSAMPLE_PROCESSOR_THREADPOOL_SIZE = "callsample-processor-threadpool-size";

		public const string CALLSAMPLE_THREADPOOL_SIZE = "callsample-threadpool-size";

		public const string CALL_STACK_SAMPLER_LOCK_TIMEOUT = "snapshot-call-stack-sampler-lock-timeout";

		/// <summary>
		/// Several key strings, like this one, differ in wording from their constant names; search
		/// by the string when tracing a setting from configuration.
		/// </summary>
		public const string CALL_STACK_SAMPLER_TRY_LOCK_BOUND_MICRO_SEC = "coaleced-cg-gen-trylock-bound-micro-sec";

		public const string CAPTURE_QUERY_PARAM = "capture-query-parameters";

		public const string CAPTURE_SPRING_BEAN_NAMES = "capture-spring-bean-names";

		public const string COALESCED_CALL_STACK_SAMPLING = "coalesced-cg-generation";

		public const string DELAY_BEFORE_SAMPLING_STARTS_MINS = "delay-before-sampling-starts-mins";

		public const string DONT_SHOW_PACKAGE_IN_CALL_GRAPH = "dont-show-packages";

		public const string DURATION_STARTUP_SNAPSHOTS = "seconds-duration-startup-snapshots";

		public const string ENABLE_CONTENTION_TRACKING = "enable-contention-tracking";

		public const string ENABLE_INFO_POINT_DATA_IN_SNAPSHOTS = "enable-info-point-data-in-snapshots";

		public const string ENABLE_POLICY_SNAPSHOTS = "enable-policy-snapshots";

		public const string ENABLE_SAMPLE_FOR_SAVED_EXIT_CALLS = "enable-sample-for-saved-exit-calls";

		public const string ENABLE_THREAD_CONTENTION_MONITORING = "enable-jvm-thread-contention-monitoring";

		public const string EXTENDED_CPU_TIME_CAPTURE_ENABLED = "extended-cpu-time-capture-enabled";

		public const string FORCE_ON_DEMAND = "on-demand-snapshots";

		public const string INFO_PROVIDER_DETAIL_MODE = "snapshot-info-provider-mbean-detailed";

		public const string INFO_PROVIDER_MBEAN_DISABLED = "snapshot-info-provider-mbean-disabled";

		public const string LOOP_REPORTING_METHODS = "loop-reporting-methods";

		public const string MAX_CALLSAMPLE_QUEUE_LENGTH = "max-callsample-queue-length";

		public const string MAX_CALL_ELEMENTS_PER_SNAPSHOT = "max-call-elements-per-snapshot";

		public const string MAX_CONCURRENT_DIAGNOSTIC_SESSIONS = "max-concurrent-diagnostic-sessions";

		public const string MAX_CONCURRENT_SNAPSHOTS = "max-concurrent-snapshots";

		public const string MAX_CONTINUING_CONCURRENT_SNAPSHOTS = "max-continuing-concurrent-snapshots";

		public const string MAX_CONTINUING_SNAPSHOTS_PER_MINUTE = "max-continuing-snapshots-per-minute";

		public const string MAX_CUSTOM_ACTIVITY_HANDOFFS = "max-custom-activity-handoffs-per-snapshot";

		public const string MAX_ERROR_SNAPSHOTS_PER_MINUTE = "max-error-snapshots-per-minute";

		public const string MAX_ERROR_TRACES_PER_MINUTE = "max-error-traces-per-minute";

		public const string MAX_EXIT_CALLS = "max-exit-calls-per-snapshot";

		public const string MAX_FORCED_SNAPSHOTS_PER_MINUTE = "max-forced-snapshots-per-minute";

		public const string MAX_JDBC_CALLS_PER_SNAPSHOT = "max-jdbc-calls-per-snapshot";

		public const string MAX_JDBC_CALL_SAMPLES_PER_CALLGRAPH = "max-jdbc-calls-per-callgraph";

		public const string MAX_NESTED_ASYNC_CALLS_INSIDE_CUSTOM_EXITS = "max-nested-async-calls-inside-custom-exits";

		public const string MAX_ORIGINATING_CONCURRENT_SNAPSHOTS = "max-originating-concurrent-snapshots";

		public const string MAX_ORIGINATING_SNAPSHOTS_PER_MINUTE = "max-originating-snapshots-per-minute";

		/// <summary>
		/// The key string says sub-second, not half-second; the constant name is the only place the
		/// half-second appears.
		/// </summary>
		public const string MAX_SAMPLES_PER_HALF_SECOND = "cg-load-sub-second";

		public const string MAX_SAMPLES_PER_MINUTE = "cg-load-minute";

		public const string MAX_SNAPSHOTS_PER_ID_PER_MINUTE = "max-snapshots-per-id-per-minute";

		public const string MAX_SNAPSHOTS_PER_MINUTE = "max-snapshots-per-minute";

		public const string MAX_SNAPSHOT_HOLD_TIME_IN_MS = "max-snapshot-hold-time-in-ms";

		public const string MAX_SNAPSHOT_REPORTER_QUEUE_SIZE_IN_KB = "max-snapshot-reporter-queue-size-kb";

		public const string MAX_THREAD_POOL_QUEUE_SIZE = "agent-object-monitor-max-pool-size";

		public const string MIN_DURATION_FOR_CUSTOM_ACTIVITY_HAND_OFF_CALL_SAMPLE = "min-duration-activity-handoff-call-sample";

		public const string MIN_DURATION_FOR_EXIT_CALL_SAVE = "min-duration-for-exit-call-save-in-ms";

		public const string MIN_DURATION_FOR_JDBC_CALL_SAMPLE = "min-duration-for-jdbc-call-in-ms";

		public const string MIN_JDBC_SUMMARY_COUNT = "min-jdbc-summary-count";

		public const string MIN_JDBC_SUMMARY_TIME = "min-jdbc-summary-time";

		public const string MIN_LOAD_FOR_DIAGNOSTIC_SESSION_TRIGGER = "min-load-per-minute-diagnostic-session-trigger";

		public const string REPORTING_FREQUENCY_IN_MILLIS = "reportingFrequencyInMillis";

		public const string SAMPLING_RATE_IN_MSEC = "callgraph-granularity-in-ms";

		public const string SHOULD_MONITOR_LEAK = "enable-agent-object-monitor";

		public const string SHOULD_OPTIMIZE_CUSTOM_ACTIVITY_HAND_OFF_CALL_FOR_SAMPLING = "should-optimize-custom-activity-handoff-for-sampling";


		public const string SHOW_PACKAGE_IN_CALL_GRAPH = "show-packages";

		public const string SNAPSHOT_DATA_REQUEST = "snapshot-data-request";

		public const string STARTUP_SNAPSHOT_COLLECTOR = "enable-startup-snapshot-policy";

		public const string ENABLE_CALLGRAPH_CONSOLIDATION = "enable-callgraph-consolidation";

		public const string MINIMUM_SEGMENT_TIME = "minimum-segment-time";

		public const string USE_PRE_3_DOT_6_STYLE_SNAPSHOTS = "use-pre-3.6-style-snapshots";

		/// <summary>
		/// These are the three written forms of a three-way setting: a plain "false" maps to
		/// PARTIAL_DISABLE, not FULL_DISABLE, and only "full-disable" turns the feature fully off.
		/// </summary>
		public const string ENABLED_PROP_VALUE = "true";

		public const string PARTIAL_DISABLE_PROP_VALUE = "false";

		public const string FULL_DISABLE_PROP_VALUE = "full-disable";


		/// <summary>
		/// Defaults are paired with keys by name only; nothing in this class links a key to its
		/// default.
		/// </summary>
		public const bool DEFAULT_ADAPTIVE_CALL_SAMPLING = false;

		public const bool DEFAULT_CAPTURE_QUERY_PARAM = true;

		public const bool DEFAULT_CAPTURE_SPRING_BEAN_NAMES = true;

		/// <summary>
		/// A nullable enum cannot be a const, so this default is a static readonly field set when
		/// the type is initialized.
		/// </summary>
		public static readonly Config3WayValue? DEFAULT_AGENT_FILTERING_ENABLED = Config3WayValue.ENABLED;

		public const bool DEFAULT_COALESCED_CALL_STACK_SAMPLING = true;

		public const bool DEFAULT_ENABLE_CONTENTION_TRACKING = true;

		public const bool DEFAULT_ENABLE_INFO_POINT_DATA_IN_SNAPSHOTS = false;

		public const bool DEFAULT_EXTENDED_CPU_TIME_CAPTURE_ENABLED = false;

		public const bool DEFAULT_ENABLE_POLICY_SNAPSHOTS = false;

		public const bool DEFAULT_ENABLE_SAMPLE_FOR_SAVED_EXIT_CALLS = false;

		public const bool DEFAULT_INFO_PROVIDER_DETAIL_MODE = false;

		public const bool DEFAULT_INFO_PROVIDER_MBEAN_DISABLED = false;

		public const bool DEFAULT_SHOULD_MONITOR_LEAK = false;

		public const bool DEFAULT_SHOULD_OPTIMIZE_CUSTOM_ACTIVITY_HAND_OFF_CALL_FOR_SAMPLING = true;

		public const int DEFAULT_ADAPTIVE_SAMPLING_SNAPSHOT_THRESHOLD = 200;

		public const int DEFAULT_CALL_SAMPLE_PROCESSOR_INTERVAL = 20;

		/// <summary>
		/// One processor thread and two sampler threads by default, with separate size keys for the
		/// two pools.
		/// </summary>
		public const int DEFAULT_CALL_SAMPLE_PROCESSOR_THREAD_POOL_SIZE = 1;

		public const int DEFAULT_CALL_SAMPLER_THREAD_POOL_SIZE = 2;

		public const int DEFAULT_CALL_STACK_SAMPLER_LOCK_TIMEOUT = 500;

		/// <summary>
		/// Taken in microseconds, as its key name says, 500 is half a millisecond.
		/// </summary>
		public const int DEFAULT_CALL_STACK_SAMPLER_TRY_LOCK_BOUND_MICRO_SEC = 500;

		public const int DEFAULT_DELAY_BEFORE_SAMPLING_STARTS_MINS = 0;

		public const int DEFAULT_MAX_CALL_ELEMENTS_PER_SNAPSHOT = 5000;

		public const int DEFAULT_MAX_CALL_SAMPLE_QUEUE_LENGTH = 100;

		public const int DEFAULT_MAX_CONCURRENT_DIAGNOSTIC_SESSIONS = 2;

		public const int DEFAULT_MAX_CONCURRENT_SNAPSHOTS = 20;

		public const int DEFAULT_MAX_CONTINUING_SNAPSHOTS_PER_MINUTE = 200;

		public const int DEFAULT_MAX_CONTINUING_CONCURRENT_SNAPSHOTS = 100;

		public const int DEFAULT_MAX_CUSTOM_ACTIVITY_HAND_OFFS = 200;

		/// <summary>
		/// Error traces default to ten times the error snapshots per minute, 50 against 5.
		/// </summary>
		public const int DEFAULT_MAX_ERROR_SNAPSHOTS_PER_MINUTE = 5;

		public const int DEFAULT_MAX_ERROR_TRACES_PER_MINUTE = 50;

		public const int DEFAULT_MAX_EXIT_CALLS = 2000;

		public const int DEFAULT_MAX_FORCED_SNAPSHOTS_PER_MINUTE = 100;

		/// <summary>
		/// The per-callgraph default of 100 is a fifth of the per-snapshot 500, and the two come
		/// from different keys.
		/// </summary>
		public const int DEFAULT_MAX_JDBC_CALL_SAMPLES_PER_CALLGRAPH = 100;

		public const int DEFAULT_MAX_JDBC_CALLS_PER_SNAPSHOT = 500;

		public const int DEFAULT_MAX_ORIGINATING_CONCURRENT_SNAPSHOTS = 5;

		public const int DEFAULT_MAX_ORIGINATING_SNAPSHOTS_PER_MINUTE = 20;

		public const int DEFAULT_MAX_NESTED_ASYNC_CALLS_INSIDE_CUSTOM_EXITS = 10;

		public const int DEFAULT_MAX_SNAPSHOTS_PER_ID_PER_MINUTE = 20;

		public const int DEFAULT_MAX_SNAPSHOTS_PER_MINUTE = 20;

		/// <summary>
		/// If both limits apply, 100 samples per half second would allow 12,000 a minute, twice the
		/// per-minute default of 6000, so under steady load the minute cap binds first and the
		/// half-second cap only limits short bursts.
		/// </summary>
		public const int DEFAULT_MAX_SAMPLES_PER_HALF_SECOND = 100;

		public const int DEFAULT_MAX_SAMPLES_PER_MINUTE = 6000;

		/// <summary>
		/// Read in milliseconds, as the name says, 1,800,000 is 30 minutes.
		/// </summary>
		public const int DEFAULT_MAX_SNAPSHOT_HOLD_TIME_IN_MS = 1800000;

		/// <summary>
		/// 1000 KB is roughly one megabyte of queued snapshot data.
		/// </summary>
		public const int DEFAULT_MAX_SNAPSHOT_REPORTER_QUEUE_SIZE_IN_KB = 1000;

		public const int DEFAULT_MAX_THREAD_POOL_QUEUE_SIZE = 100;

		public const int DEFAULT_MIN_DURATION_FOR_CUSTOM_ACTIVITY_HAND_OFF_CALL_SAMPLE = 0;

		/// <summary>
		/// By their key names both minima are in milliseconds: 50 for saving an exit call and, just
		/// below, 10 for sampling a database call.
		/// </summary>
		public const int DEFAULT_MIN_DURATION_FOR_EXIT_CALL_SAVE = 50;

		public const int DEFAULT_MIN_DURATION_FOR_JDBC_CALL_SAMPLE = 10;

		public const int DEFAULT_MIN_JDBC_SUMMARY_COUNT = 10;

		/// <summary>
		/// With a minimum of 0, any non-negative value meets it.
		/// </summary>
		public const int DEFAULT_MIN_JDBC_SUMMARY_TIME = 0;

		/// <summary>
		/// Both this and DEFAULT_SECONDS_DURATION_STARTUP_SNAPSHOTS relate to the startup-snapshot
		/// duration key yet hold 120 and 0; confirm which one a reader uses before changing either.
		/// </summary>
		public const int DEFAULT_MIN_SECONDS_DURATION_STARTUP_SNAPSHOTS = 120;

		public const int DEFAULT_MIN_TRIGGER_DIAG_SESSION = 10;

		/// <summary>
		/// 10,000 ms is a 10-second reporting period.
		/// </summary>
		public const int DEFAULT_REPORTING_FREQUENCY_IN_MILLIS = 10000;

		public const int DEFAULT_SECONDS_DURATION_STARTUP_SNAPSHOTS = 0;

		public const int DEFAULT_MIN_SEGMENT_TIME = 5;
	}
}
