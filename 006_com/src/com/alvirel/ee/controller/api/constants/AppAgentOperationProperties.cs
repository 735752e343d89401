/*
 * Names app agent operations and the parameter keys passed with them: operation identifiers are
 * upper-case strings starting with OPERATION_, and parameter keys are lower-case hyphenated names.
 */
namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// This class has all the parameters of App Agent Operations
	/// </summary>
	internal class AppAgentOperationProperties
	{
		//Generic Operation these can be reused by any operation
		public const string DURATION_IN_MINUTES = "duration-in-minutes";
		public const string LOGGER_NAME = "logger-name";
		public const string LOGGER_LEVEL = "logger-level";


		public const string OPERATION_TRACE_ACTIVITY = "OPERATION_TRACE_ACTIVITY";
		public const string OPERATION_DUMP_OBJECT_CONTENTS = "OPERATION_DUMP_OBJECT_CONTENTS";
		public const string OPERATION_CAPTURE_OBJECT_CONTENT_SUMMARY = "OPERATION_CAPTURE_OBJECT_CONTENT_SUMMARY";
		public const string OPERATION_TRACK_DEEP_SIZE = "OPERATION_TRACK_DEEP_SIZE";
		public const string OPERATION_CAPTURE_COLLECTIONS = "OPERATION_CAPTURE_COLLECTIONS";
		public const string OPERATION_APP_AGENT_LOGS = "OPERATION_APP_AGENT_LOGS";
		/// <summary>
		/// This is a parameter key, not an operation, even though it sits among the operation
		/// names; like the generic keys, it is lower-case.
		/// </summary>
		public const string COLLECTION_MINIMUM_AGE_IN_MINUTES = "age-in-minutes";
		public const string OPERATION_THREAD_DUMP = "OPERATION_THREAD_DUMP";
		/// <summary>
		/// The two thread dump keys follow OPERATION_THREAD_DUMP; the interval key is in
		/// milliseconds, unlike the minute-based keys above.
		/// </summary>
		public const string NUMBER_OF_THREAD_DUMP_SAMPLES = "number-of-thread-dump-samples";
		public const string THREAD_DUMP_SAMPLING_INTERVAL_IN_MILLIS = "thread-dump-sampling-interval-in-millis";
	}

}
