/*
 * Plain string constants that name listeners, message topics and event types for debug traffic.
 * The class holds no state. A value must stay identical wherever it is produced and where it is
 * matched, so changing one string breaks the link between both sides.
 */
namespace com.alvirel.ee.agent.debug.events
{
	/// <summary>
	/// Holds the constants shared between the producers and consumers of debug events and commands
	/// <seealso cref="AgentDebugEvent"/>
	/// </summary>
	public class AgentDebugConstants
	{
		public const string TARGET_NODE = "target_node";

		public const string QUERY = "query";

		/// <summary>
		/// All listener values are distinct. The value of TRANSIENT_CHANNEL_LISTENER is
		/// transient_listener and the value of TOP_SUMMARY_STAT_LISTENER is tss_listener, so those
		/// two do not follow their constant names; search by value when tracing where a listener
		/// string is used.
		/// </summary>
		public const string TRANSACTION_LISTENER = "transaction_listener";
		public const string SNAPSHOT_LISTENER = "snapshot_listener";
		public const string METRIC_LISTENER = "metric_listener";
		public const string LOG_LISTENER = "log_listener";
		public const string AGENT_LISTENER = "agent_listener";
		public const string BACKEND_LISTENER = "backend_listener";
		public const string EVENT_LISTENER = "event_listener";
		public const string CONFIG_LISTENER = "config_listener";
		public const string BT_CHANNEL_LISTENER = "bt_channel_listener";
		public const string TRANSFORMATION_LISTENER = "transformation_listener";
		public const string TRANSIENT_CHANNEL_LISTENER = "transient_listener";
		public const string TOP_SUMMARY_STAT_LISTENER = "tss_listener";

		public const string SKIPPED_TRANSFORM = "skip_transform";

		/// <summary>
		/// Qualifier for a CLT host name/ip address
		/// </summary>
		public const string MQ_HOST = "alvirel.agent.debug.jms.host";
		/// <summary>
		/// Qualifier for a CLT port number
		/// </summary>
		public const string MQ_PORT = "alvirel.agent.debug.jms.port";

		/// <summary>
		/// Topic specifically for a CLT (not meant for an agent) where in a CLT sends commands.
		/// </summary>
		public const string TOPIC_COMMAND_REQUEST = "command_request_topic";

		/// <summary>
		/// Like the command request topic above, this is a plain underscore name, unlike MQ_HOST
		/// and MQ_PORT, which are dotted property-style keys.
		/// </summary>
		public const string TOPIC_AGENT_GENERIC_EVENT = "agent_generic_events_topic";

		////////////////////////////////////////////////////////////////////////
		/////// Self Resolving Controller Messages   ///////////////////////////
		////////////////////////////////////////////////////////////////////////

		public const string SELF_RESOLUTION_DETECT = "self_resolution_detect";

		/// <summary>
		/// Pairs with SELF_RESOLUTION_DETECT in the self resolving controller group.
		/// </summary>
		public const string SELF_RESOLUTION_NOTIFY = "self_resolution_notify";

		////////////////////////////////////////////////////////////////////////
		/////////////////////////// BCI Fixer   ////////////////////////////////
		////////////////////////////////////////////////////////////////////////
		public const string BCIFIXER_RUN = "bcifixer_run";
		/// <summary>
		/// Pairs with BCIFIXER_RUN in the same group.
		/// </summary>
		public const string BCIFIXER_RETRANSFORMED = "bcifixer_retransformed";

		////////////////////////////////////////////////////////////////////////
		/////// Automatic Leak Detector Event Types ////////////////////////////
		////////////////////////////////////////////////////////////////////////

		public const string ADD_DETECTED = "add_detected";
		/// <summary>
		/// The values in this group use the ald_ prefix, except ADD_DETECTED and ADD_REGISTERED,
		/// which use add_.
		/// </summary>
		public const string ADD_REGISTERED = "add_registered";
		public const string ALD_ENABLED = "ald_enabled";
		public const string ALD_RUNNING = "ald_running";
		public const string ALD_FAILURE = "ald_failure";
		public const string ALD_STOPPED = "ald_stopped";
		public const string ALD_DISABLED = "ald_disabled";
		public const string ALD_COLLECTION_DETECTED = "ald_collection_detected";
		public const string ALD_COLLECTION_REGISTERED = "ald_collection_registered";

		////////////////////////////////////////////////////////////////////////
		/////// ObjectInspection Tool Event Types //////  //////////////////////
		////////////////////////////////////////////////////////////////////////

		public const string OIT_ENABLED = "oit_enabled";
		/// <summary>
		/// The object inspection values repeat the enabled, running, failure, stopped, disabled,
		/// collection detected and collection registered states of the group above, but with the
		/// oit_ prefix; a state added to one group has no match in the other until it is added
		/// there too.
		/// </summary>
		public const string OIT_RUNNING = "oit_running";
		public const string OIT_FAILURE = "oit_failure";
		public const string OIT_STOPPED = "oit_stopped";
		public const string OIT_DISABLED = "oit_disabled";
		public const string OIT_COLLECTION_DETECTED = "oit_collection_detected";
		public const string OIT_COLLECTION_REGISTERED = "oit_collection_registered";

		/// <summary>
		/// Uses hyphens, not underscores, and is the same string that
		/// AgentDebugConfigEvent.setFlushAgent writes as a config key.
		/// </summary>
		public const string FLUSH_AGENT_STATE = "flush-agent-state";
	}
}
