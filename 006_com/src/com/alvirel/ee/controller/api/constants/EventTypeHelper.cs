/*
 * Builds a read-only table from each listed EventType value to a display name and an internal
 * flag, then answers lookups against it. The table is filled once in the static constructor,
 * before any static method can run, so callers need no setup order. getDisplayName and isInternal
 * unwrap the nullable argument and read the table. getCategory does not touch the table: it
 * delegates to EventTypeCategoryConstants and turns a missing category into an empty string.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.collections;
using EventTypeCategoryConstants = com.alvirel.ee.controller.api.constants.EventTypeCategoryConstants;
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

namespace com.alvirel.ee.controller.api.constants
{
	/// <summary> Helper class containing the Display Name for various EventTypes
	/// 
	/// </summary>
	internal class EventTypeHelper
	{
		/// <summary>
		/// Keyed by EventType and holding one helper per registered type. It is assigned only in
		/// the static constructor, after every entry has been put into the local map, so lookups
		/// never see a half-filled table.
		/// </summary>
		private static readonly ADMap<EventType, EventTypeHelper> eventTypes;
		
		/// <summary>
		/// Text shown for the type. It is not unique: POLICY_CLOSE_CRITICAL and
		/// POLICY_CLOSE_WARNING both read "Health Rule Close", for example, so a name cannot be
		/// mapped back to a single EventType.
		/// </summary>
		private readonly string displayName;
		/// <summary>
		/// Flag read by isInternal. In the table only six types set it to true: instrumentation
		/// info, BT snapshot, activity trace, object content summary and the two EUM cloud browser
		/// events.
		/// </summary>
		private readonly bool internalToAgentAndController;
		
		/// <summary>
		/// Runs once, before the first use of the class. Entries go into a plain local map first
		/// and are published afterwards. Adding a new EventType means adding a put line here; a
		/// type with no line has no entry, and the lookups below then take their null branches.
		/// </summary>
		static EventTypeHelper()
		{
			// This local name differs only in case from the static field. It is the mutable map
			// being filled, not the field itself.
			ADHashMap<EventType, EventTypeHelper> EventTypes = new ADHashMap<EventType, EventTypeHelper>();
			EventTypes.put(EventType.ERROR, new EventTypeHelper("Business Transaction Error", false));
			EventTypes.put(EventType.APPLICATION_ERROR, new EventTypeHelper("Application Error", false));
			EventTypes.put(EventType.APPLICATION_INFO, new EventTypeHelper("Application Info", false));
			EventTypes.put(EventType.STALL, new EventTypeHelper("Transaction Stall", false));
			EventTypes.put(EventType.BT_SLA_VIOLATION, new EventTypeHelper("Transaction SLA Violation", false));
			EventTypes.put(EventType.DEADLOCK, new EventTypeHelper("Deadlock", false));
			EventTypes.put(EventType.MEMORY_LEAK, new EventTypeHelper("Memory Leak", false));
			EventTypes.put(EventType.MEMORY_LEAK_DIAGNOSTICS, new EventTypeHelper("Memory Leak Diagnostics", false));
			EventTypes.put(EventType.LOW_HEAP_MEMORY, new EventTypeHelper("Low Heap Memory", false));
			EventTypes.put(EventType.ALERT, new EventTypeHelper("Alert", false));
			EventTypes.put(EventType.CUSTOM, new EventTypeHelper("Custom", false));
			EventTypes.put(EventType.APP_SERVER_RESTART, new EventTypeHelper("App Server Restart", false));
			EventTypes.put(EventType.CLR_CRASH, new EventTypeHelper("CLR Crash", false));
			EventTypes.put(EventType.BT_SLOW, new EventTypeHelper("Slow Business Transaction", false));
			EventTypes.put(EventType.SYSTEM_LOG, new EventTypeHelper("System Log", false));
			// The second constructor argument sets the internal flag, and this is the first entry
			// where it is true.
			EventTypes.put(EventType.INFO_INSTRUMENTATION_VISIBILITY, new EventTypeHelper("Internal Instrumentation Info", true));
			EventTypes.put(EventType.AGENT_EVENT, new EventTypeHelper("Agent Internal Event", false));
			EventTypes.put(EventType.INFO_BT_SNAPSHOT, new EventTypeHelper("BT Snapshot", true));
			EventTypes.put(EventType.AGENT_STATUS, new EventTypeHelper("Agent Status", false));
			EventTypes.put(EventType.SERIES_SLOW, new EventTypeHelper("Series of Slow Requests", false));
			EventTypes.put(EventType.SERIES_ERROR, new EventTypeHelper("Series of Error Requests", false));
			// Marked internal, as is OBJECT_CONTENT_SUMMARY on the next line.
			EventTypes.put(EventType.ACTIVITY_TRACE, new EventTypeHelper("Activity Trace", true));
			EventTypes.put(EventType.OBJECT_CONTENT_SUMMARY, new EventTypeHelper("Object Content Summary", true));
			EventTypes.put(EventType.DIAGNOSTIC_SESSION, new EventTypeHelper("Diagnostic Session", false));
			EventTypes.put(EventType.HIGH_END_TO_END_LATENCY, new EventTypeHelper("High End to End Message Processing Latency", false));
			EventTypes.put(EventType.APPLICATION_CONFIG_CHANGE, new EventTypeHelper("Application Configuration Change", false));
			EventTypes.put(EventType.APPLICATION_DEPLOYMENT, new EventTypeHelper("Application Deployment", false));
			// POLICY_CLOSE, POLICY_CANCELLED and POLICY_OPEN keep their own entries with
			// "(deprecated)" in the name. The CRITICAL and WARNING variants of close and cancel
			// each share one plain name.
			EventTypes.put(EventType.POLICY_CLOSE, new EventTypeHelper("Health Rule Close (deprecated)", false));
			EventTypes.put(EventType.POLICY_CLOSE_CRITICAL, new EventTypeHelper("Health Rule Close", false));
			EventTypes.put(EventType.POLICY_CLOSE_WARNING, new EventTypeHelper("Health Rule Close", false));
			EventTypes.put(EventType.POLICY_CANCELLED, new EventTypeHelper("Health Rule Canceled (deprecated)", false));
			EventTypes.put(EventType.POLICY_CANCELED_CRITICAL, new EventTypeHelper("Health Rule Canceled", false));
			EventTypes.put(EventType.POLICY_CANCELED_WARNING, new EventTypeHelper("Health Rule Canceled", false));
			// The downgraded and upgraded names state the direction of the change: critical to
			// warning here, warning to critical for POLICY_UPGRADED.
			EventTypes.put(EventType.POLICY_DOWNGRADED, new EventTypeHelper("Health Rule State changed from Critical to Warning", false));
			EventTypes.put(EventType.POLICY_OPEN, new EventTypeHelper("New Health Rule Violation (deprecated)", false));
			EventTypes.put(EventType.POLICY_OPEN_CRITICAL, new EventTypeHelper("New Critical Health Rule Violation", false));
			EventTypes.put(EventType.POLICY_OPEN_WARNING, new EventTypeHelper("New Warning Health Rule Violation", false));
			EventTypes.put(EventType.POLICY_CONTINUES_CRITICAL, new EventTypeHelper("Ongoing Critical Health Rule Violation", false));
			EventTypes.put(EventType.POLICY_CONTINUES_WARNING, new EventTypeHelper("Ongoing Warning Health Rule Violation", false));
			EventTypes.put(EventType.POLICY_UPGRADED, new EventTypeHelper("Health Rule State changed from Warning to Critical", false));
			// The two EUM cloud browser events are the last entries marked internal.
			EventTypes.put(EventType.EUM_CLOUD_BROWSER_EVENT, new EventTypeHelper("EUM Cloud Browser Event", true));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_BROWSER_EVENT, new EventTypeHelper("EUM Cloud Synthetic Browser Event", true));
			EventTypes.put(EventType.THREAD_DUMP_ACTION_END, new EventTypeHelper("Thread Dump RunBook End", false));
			EventTypes.put(EventType.THREAD_DUMP_ACTION_STARTED, new EventTypeHelper("Thread Dump RunBook Start", false));
			EventTypes.put(EventType.RUNBOOK_DIAGNOSTIC_SESSION_STARTED, new EventTypeHelper("Diagnostic Session RunBook Start", false));
			EventTypes.put(EventType.RUNBOOK_DIAGNOSTIC_SESSION_END, new EventTypeHelper("Diagnostic Session RunBook End", false));
			EventTypes.put(EventType.RUN_LOCAL_SCRIPT_ACTION_STARTED, new EventTypeHelper("Run Local Script Start", false));
			EventTypes.put(EventType.RUN_LOCAL_SCRIPT_ACTION_END, new EventTypeHelper("Run Local Script End", false));
			EventTypes.put(EventType.RESOURCE_POOL_LIMIT, new EventTypeHelper("Resource Pool Limit", false));
			EventTypes.put(EventType.NORMAL, new EventTypeHelper("Transaction Normal", false));
			EventTypes.put(EventType.SLOW, new EventTypeHelper("Slow Transaction", false));
			EventTypes.put(EventType.VERY_SLOW, new EventTypeHelper("Very Slow Transaction", false));
			EventTypes.put(EventType.BUSINESS_ERROR, new EventTypeHelper("Transaction Error", false));
			EventTypes.put(EventType.ADJUDICATION_CANCELLED, new EventTypeHelper("Adjudication Cancelled", false));
			EventTypes.put(EventType.ALREADY_ADJUDICATED, new EventTypeHelper("Already Adjudicated", false));
			EventTypes.put(EventType.EMAIL_SENT, new EventTypeHelper("Email Sent", false));
			EventTypes.put(EventType.EMAIL_ACTION_FAILED, new EventTypeHelper("Email Action failed", false));
			EventTypes.put(EventType.SMS_SENT, new EventTypeHelper("SMS Sent", false));
			EventTypes.put(EventType.CONTROLLER_AGENT_VERSION_INCOMPATIBILITY, new EventTypeHelper("Agent Version is newer than Controller Version", false));
			EventTypes.put(EventType.AGENT_CONFIGURATION_ERROR, new EventTypeHelper("Agent Configuration error", false));
			EventTypes.put(EventType.LICENSE, new EventTypeHelper("License Issue", false));
			EventTypes.put(EventType.DISK_SPACE, new EventTypeHelper("Disk Space Issue", false));
			EventTypes.put(EventType.CONTROLLER_EVENT_UPLOAD_LIMIT_REACHED, new EventTypeHelper("Controller Side Agent Event Data Upload Limited", false));
			EventTypes.put(EventType.CONTROLLER_RSD_UPLOAD_LIMIT_REACHED, new EventTypeHelper("Controller Side Agent Request Data Upload Limited", false));
			EventTypes.put(EventType.CONTROLLER_PSD_UPLOAD_LIMIT_REACHED, new EventTypeHelper("Controller Side Agent Process Snapshot Data Upload Limited", false));
			EventTypes.put(EventType.CONTROLLER_METRIC_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Metric Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_METRIC_DATA_BUFFER_OVERFLOW, new EventTypeHelper("Controller metric data buffer overflow (dropping metric data)", false));
			EventTypes.put(EventType.CONTROLLER_ERROR_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Error ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_ASYNC_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Async ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_STACKTRACE_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side StackTrace ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_MEMORY_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Memory ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_TRACKED_OBJECT_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Tracked Object ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_COLLECTIONS_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Collection ADD Registration Limited", false));
			EventTypes.put(EventType.CONTROLLER_SEP_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Controller Side Service Endpoint ADD Registration Limited", false));
			EventTypes.put(EventType.AGENT_METRIC_REG_LIMIT_REACHED, new EventTypeHelper("Agent Side Metric Registration Limited", false));
			EventTypes.put(EventType.AGENT_ERROR_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Agent Side Error ADD Registration Limited", false));
			EventTypes.put(EventType.AGENT_ASYNC_ADD_REG_LIMIT_REACHED, new EventTypeHelper("Agent Side Async ADD Registration Limited", false));
			EventTypes.put(EventType.AGENT_METRIC_BLACKLIST_REG_LIMIT_REACHED, new EventTypeHelper("Agent Side Metric Blacklisting Limited", false));
			EventTypes.put(EventType.AGENT_ADD_BLACKLIST_REG_LIMIT_REACHED, new EventTypeHelper("Agent Side ADD Blacklisting Limited", false));
			EventTypes.put(EventType.SNOOZE_END, new EventTypeHelper("Snooze Ended", false));
			EventTypes.put(EventType.SNOOZE_START, new EventTypeHelper("Snooze Started", false));
			EventTypes.put(EventType.APPLICATION_CRASH, new EventTypeHelper("Application Crashed", false));
			EventTypes.put(EventType.APPLICATION_DISCOVERED, new EventTypeHelper("New Application Discovered", false));
			EventTypes.put(EventType.TIER_DISCOVERED, new EventTypeHelper("New Tier Discovered", false));
			EventTypes.put(EventType.NODE_DISCOVERED, new EventTypeHelper("New Node Discovered", false));
			EventTypes.put(EventType.MACHINE_DISCOVERED, new EventTypeHelper("New Machine Discovered", false));
			EventTypes.put(EventType.BT_DISCOVERED, new EventTypeHelper("New Business Transaction Discovered", false));
			EventTypes.put(EventType.SERVICE_ENDPOINT_DISCOVERED, new EventTypeHelper("New Service Endpoint Discovered", false));
			EventTypes.put(EventType.BACKEND_DISCOVERED, new EventTypeHelper("New Backend Discovered", false));
			EventTypes.put(EventType.WARROOM_NOTE, new EventTypeHelper("War Room Note", false));
			// The synthetic availability entries come as a healthy entry plus warning and error
			// sets, each with started, confirmed and continues names. The performance entries
			// below use warning and critical the same way.
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_HEALTHY_EVENT, new EventTypeHelper("Synthetic Availability Problem Ended", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_WARNING_EVENT, new EventTypeHelper("Synthetic Availability Warning Started", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_CONFIRMED_WARNING_EVENT, new EventTypeHelper("Synthetic Availability Warning Confirmed", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_ONGOING_WARNING_EVENT, new EventTypeHelper("Synthetic Availability Warning Continues", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_ERROR_EVENT, new EventTypeHelper("Synthetic Availability Error Started", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_CONFIRMED_ERROR_EVENT, new EventTypeHelper("Synthetic Availability Error Confirmed", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_ONGOING_ERROR_EVENT, new EventTypeHelper("Synthetic Availability Error Continues", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_HEALTHY_EVENT, new EventTypeHelper("Synthetic Performance Problem Ended", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_WARNING_EVENT, new EventTypeHelper("Synthetic Performance Warning Started", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_WARNING_EVENT, new EventTypeHelper("Synthetic Performance Warning Confirmed", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_ONGOING_WARNING_EVENT, new EventTypeHelper("Synthetic Performance Warning Continues", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_CRITICAL_EVENT, new EventTypeHelper("Synthetic Performance Critical Started", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_CONFIRMED_CRITICAL_EVENT, new EventTypeHelper("Synthetic Performance Critical Confirmed", false));
			EventTypes.put(EventType.EUM_CLOUD_SYNTHETIC_PERF_ONGOING_CRITICAL_EVENT, new EventTypeHelper("Synthetic Performance Critical Continues", false));
			EventTypes.put(EventType.MOBILE_NEW_CRASH_EVENT, new EventTypeHelper("EUM Mobile New Crash", false));
			EventTypes.put(EventType.HTTP_REQUEST_ACTION_FAILED, new EventTypeHelper("HTTP Action Failed", false));
			EventTypes.put(EventType.CUSTOM_ACTION_FAILED, new EventTypeHelper("Custom Action Failed", false));
			EventTypes.put(EventType.CUSTOM_EMAIL_ACTION_FAILED, new EventTypeHelper("Custom Email Action Failed", false));
			EventTypes.put(EventType.ANOMALY_OPEN_WARNING, new EventTypeHelper("New Warning Anomaly", false));
			EventTypes.put(EventType.ANOMALY_OPEN_CRITICAL, new EventTypeHelper("New Critical Anomaly", false));
			EventTypes.put(EventType.ANOMALY_UPGRADED, new EventTypeHelper("Anomaly state changed from Warning to Critical", false));
			EventTypes.put(EventType.ANOMALY_DOWNGRADED, new EventTypeHelper("Anomaly state changed from Critical to Warning", false));
			// The canceled and close anomaly pairs each share one name across critical and
			// warning, like the health rule close and cancel pairs.
			EventTypes.put(EventType.ANOMALY_CANCELED_CRITICAL, new EventTypeHelper("Anomaly Canceled", false));
			EventTypes.put(EventType.ANOMALY_CANCELED_WARNING, new EventTypeHelper("Anomaly Canceled", false));
			EventTypes.put(EventType.ANOMALY_CLOSE_CRITICAL, new EventTypeHelper("Anomaly Ended", false));
			EventTypes.put(EventType.ANOMALY_CLOSE_WARNING, new EventTypeHelper("Anomaly Ended", false));
			// Publishes the filled map through CollectionHelper.unmodifiableMap. Nothing in this
			// class writes to eventTypes after this point.
			eventTypes = CollectionHelper.unmodifiableMap<EventType, EventTypeHelper>(EventTypes);

		}
		
		/// <summary>
		/// The static constructor is the only place shown that builds instances. An instance made
		/// elsewhere is not added to the table.
		/// </summary>
		public EventTypeHelper(string displayName, bool internalToAgntCtrl)
		{
			this.displayName = displayName;
			internalToAgentAndController = internalToAgntCtrl;
		}
		
		/// <summary> Returns the display name for the Event Type enum value.
		/// 
		/// </summary>
		/// <param name="eventType">enum EventType value.
		/// </param>
		/// <returns> display name for the EventType value
		/// 
		/// </returns>
		public static string getDisplayName(EventType? eventType)
		{
			// Reading Value throws InvalidOperationException when eventType is null, so callers
			// must pass a value. A type in the table returns its text; EventType.STALL, for
			// example, gives "Transaction Stall".
			EventTypeHelper helper = eventTypes.get(eventType.Value);
			// A missing helper yields null rather than an empty string, unlike getCategory.
			return helper == null ? null : helper.displayName;
		}
		
		/// <summary>
		/// Reports the flag stored with the type, for example true for EventType.ACTIVITY_TRACE and
		/// false for EventType.STALL.
		/// </summary>
		public static bool isInternal(EventType? eventType)
		{
			// Unwraps Value the same way as getDisplayName, so a null argument throws here too.
			EventTypeHelper helper = eventTypes.get(eventType.Value);
			// A type without an entry counts as not internal.
			return helper != null && helper.internalToAgentAndController;
		}
		
		/// <summary>
		/// The category comes from EventTypeCategoryConstants, not from the table above, so a type
		/// can have a category without a display name, or the reverse.
		/// </summary>
		public static string getCategory(EventType? eventType)
		{
			// The nullable is passed on unchanged and is not unwrapped here, so what a null
			// eventType yields is decided by getTypeCategory.
			string category = EventTypeCategoryConstants.getTypeCategory(eventType);
			// Null becomes the empty string, so callers can concatenate or compare the result
			// without a null check.
			return category == null ? "" : category;
		}
	}
}
