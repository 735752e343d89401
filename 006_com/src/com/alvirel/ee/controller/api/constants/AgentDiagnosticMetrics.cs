/*
 * Collects the names of agent diagnostic metrics as pipe-separated paths, where each segment after
 * the first narrows the category, e.g. "Agent|Metric Upload|Metrics uploaded". Every path starts
 * with the same text as AGENT_PREFIX, then a group (Machine, App, Business Transactions,
 * Discovered Backends, an upload channel or ConfigChannel), then the counter name. All members are
 * const strings, so their values are compiled into every caller, and changing one means rebuilding
 * the code that uses it.
 */
using System;

namespace com.alvirel.ee.controller.api.constants
{

	/// <summary>
	/// Metric names for Agent Diagnostic metrics - which are sent in the agent Top metric path.
	/// </summary>
	internal class AgentDiagnosticMetrics
	{
		/// <summary>
		/// The paths below spell out "Agent" literally rather than building on this constant, so
		/// changing it would not change them.
		/// </summary>
		public const string AGENT_PREFIX = "Agent";

		public const string MACHINE_AGENT_AVAIL_METRIC = "Agent|Machine|Availability";
		public const string APP_AGENT_AVAIL_METRIC = "Agent|App|Availability";
		public const string BT_REGISTRATION_SUCCESSFUL = "Agent|Business Transactions|Registration Successful";
		public const string BT_REGISTRATION_FAILED = "Agent|Business Transactions|Registration Failed";

		/// <summary>
		/// The Obsolete attribute makes the compiler warn at each reference to this name.
		/// </summary>
		[Obsolete]
		public const string BT_UNMONITORED_CALLS_PER_MIN = "Agent|Business Transactions|Unmonitored Calls per Minute";

		public const string DISCOVERED_BACKENDS_REGISTRATION_SUCCESSFUL = "Agent|Discovered Backends|Registration Successful";
		public const string DISCOVERED_BACKENDS_REGISTRATION_FAILED = "Agent|Discovered Backends|Registration Failed";
		public const string EXIT_UNMONITORED_CALLS_PER_MIN = "Agent|Discovered Backends|Unmonitored Calls per Minute";

		/// <summary>
		/// Metric, snapshot, process snapshot and TopSummaryStats uploads each have time skew,
		/// invalid, uploaded and exceeding-limit counters; metric upload adds license errors, and
		/// snapshot upload adds a call chain limit counter.
		/// </summary>
		public const string METRICS_REQUEST_TIME_SKEW_ERRORS = "Agent|Metric Upload|Requests Time skew Errors";
		public const string METRICS_INVALID_METRICS = "Agent|Metric Upload|Invalid Metrics";
		public const string METRICS_METRICS_UPLOADED = "Agent|Metric Upload|Metrics uploaded";
		public const string METRICS_REQUESTS_EXCEEDING_LIMIT = "Agent|Metric Upload|Requests Exceeding Limit";
		public const string METRICS_REQUESTS_LICENSE_ERRORS = "Agent|Metric Upload|Requests License Errors";

		public const string SNAPSHOT_TIME_SKEW_ERRORS = "Agent|Snapshot Upload|Time skew Errors";
		public const string SNAPSHOT_INVALID_SNAPSHOTS = "Agent|Snapshot Upload|Invalid Snapshots";
		public const string SNAPSHOT_SNAPSHOTS_UPLOADED = "Agent|Snapshot Upload|Snapshots uploaded";
		public const string SNAPSHOT_SNAPSHOTS_EXCEEDING_LIMIT = "Agent|Snapshot Upload|Snapshots Exceeding Limit";
		public const string SNAPSHOT_CALL_CHAIN_EXCEEDING_LIMIT = "Agent|Snapshot Upload|Snapshot CallChain Limit";

		public const string PROCESS_SNAPSHOT_TIME_SKEW_ERRORS = "Agent|Process Snapshot Upload|Time skew Errors";
		public const string PROCESS_SNAPSHOT_INVALID_SNAPSHOTS = "Agent|Process Snapshot Upload|Invalid Snapshots";
		public const string PROCESS_SNAPSHOT_SNAPSHOTS_UPLOADED = "Agent|Process Snapshot Upload|Snapshots uploaded";
		public const string PROCESS_SNAPSHOT_SNAPSHOTS_EXCEEDING_LIMIT = "Agent|Process Snapshot Upload|Snapshots Exceeding Limit";

		public const string TSS_TOPSUMMARYSTATS_TIME_SKEW_ERRORS = "Agent|TopSummaryStats Upload|TopSummaryStats Time skew Errors";
		public const string TSS_INVALID_TOPSUMMARYSTATS = "Agent|TopSummaryStats Upload|Invalid TopSummaryStats";
		public const string TSS_TOPSUMMARYSTATS_UPLOADED = "Agent|TopSummaryStats Upload|TopSummaryStats uploaded";
		public const string TSS_TOPSUMMARYSTATS_EXCEEDING_LIMIT = "Agent|TopSummaryStats Upload|TopSummaryStats Exceeding Limit";

		/// <summary>
		/// Event upload has no invalid counter, and its segment reads "Time skews Errors" with an
		/// s, unlike the other groups, so copy these strings exactly rather than from the common
		/// pattern.
		/// </summary>
		public const string EVENT_TIME_SKEW_ERRORS = "Agent|Event Upload|Time skews Errors";
		public const string EVENT_EVENTS_UPLOADED = "Agent|Event Upload|Events uploaded";
		public const string EVENT_EVENTS_EXCEEDING_LIMIT = "Agent|Event Upload|Events Exceeding Limit";

		/// <summary>
		/// This is the only path under ConfigChannel, and it names a count of changes sent rather
		/// than following the upload counter pattern.
		/// </summary>
		public const string CONFIG_CHANNEL_NUMBER_OF_APPLICATION_INFRASTRUCTURE_CHANGES_SENT = "Agent|ConfigChannel|Number Of Application Infrastructure Changes Sent";
	}

}
