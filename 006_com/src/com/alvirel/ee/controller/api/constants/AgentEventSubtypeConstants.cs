/*
 * Lists event subtype names as string constants, grouped by theme: overflow and HTTP error
 * details, memory and object tracking, instrumentation, license and account problems, runbook
 * actions, and monitoring state. The values come in two styles: a few are upper-case identifiers
 * equal to their constant names, and the rest are readable phrases with spaces. Because they are
 * const, each value is compiled into the code that uses it.
 */
using System;

namespace com.alvirel.ee.controller.api.constants
{
	internal class AgentEventSubtypeConstants
	{

		/// <summary>
		/// These four values equal their constant names, in upper case with underscores.
		/// </summary>
		public const string OVERFLOW_BT = "OVERFLOW_BT";
		public const string HTTP_ERROR_CODE_DETAILS = "HTTP_ERROR_CODE_DETAILS";
		public const string SNAPSHOT_COUNTER = "SNAPSHOT_COUNTER";
		public const string DEV_MODE_DISABLED_BY_AGENT = "DEV_MODE_DISABLED_BY_AGENT";
		/// <summary>
		/// From here on, the values are spaced phrases that can differ from the constant names,
		/// e.g. CLASS_RETRANSFORMATION holds "Class Re-Modification"; the value is the text that
		/// appears at run time.
		/// </summary>
		public const string OBJECT_INSTANCE_TRACKING = "Object Instance Tracking";
		public const string COLLECTIONS_TRACKING = "Collections Tracking";

		public const string CUSTOM_MEMORY_DATA_STRUCTURE_TRACKING = "Custom Memory Data Structure Monitoring";
		public const string OBJECT_CONTENT_SUMMARY = "Object Content Summary";
		public const string OBJECT_CONTENT_DUMP = "Object Content Dump";

		public const string ACTIVITY_TRACE = "Activity Trace";
		public const string CLASS_RETRANSFORMATION = "Class Re-Modification";
		public const string MEMORY_CONSTRAINT = "Memory Constraint";
		public const string INSTRUMENTATION_POINT_NEUTRALIZED = "Instrumentation Point Neutralized";

		/// <summary>
		/// These cover license, account and host failures; the NOT_AUTHORIZED value itself contains
		/// a semicolon.
		/// </summary>
		public const string NO_LICENSE = "License File Not Found";
		public const string LICENSE_EXPIRED = "License Expired";
		public const string LICENSE_LIMIT_EXCEEDED = "License Limit Reached";
		public const string LICENSE_FILE_INVALID = "Invalid License File";
		public const string LICENSE_FILE_AVAILABLE_BUT_NOT_READ = "License File Available But Not Read";
		public const string MAX_APP_AGENTS_PER_MACHINE_EXCEEDED = "Max AppAgents per Machine Limit Reached";
		public const string NOT_AUTHORIZED = "Not Authorized; Invalid Configuration";
		public const string INVALID_ACCOUNT = "Invalid Account";
		public const string ACCOUNT_EXPIRED = "Account Expired";
		public const string UNKNOWN_HOST = "Unknown Host";

		public const string RUNBOOK_ACTION_STARTED = "Runbook Action Started";
		public const string RUNBOOK_ACTION_FINISHED = "Runbook Action Finished";

		public const string ORPHANED_CRC_DELETED = "Orphaned CRC Deleted";
		public const string BACKEND_RE_RESOLUTION_ATTEMPTED = "Backend Re-Resolution Attempted";

		public const string TRANSACTION_MONITORING_PAUSED = "Transaction Monitoring Paused";
		public const string JVM_CRASH_DETECTED = "JVM Crash Detected";

		/// <summary>
		/// This is a per-module license expiry, kept apart from the LICENSE_EXPIRED value above.
		/// </summary>
		public const string LICENSE_MODULE_EXPIRED = "License Module Expired";

		public const string ACCOUNT_LICENSE_FILE_EDITION_INCOMPATIBLE = "Incompatible Account Edition and License File Edition";
	}

}
