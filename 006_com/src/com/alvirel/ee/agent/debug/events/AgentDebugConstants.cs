/*
 * Holds shared string names for the agent debug events: listener and topic names, message-queue
 * settings, status values for the ALD and OIT groups, and a flush command. The fields are static
 * readonly rather than const, so callers read the values at run time instead of having the text
 * compiled into their own code.
 */
namespace com.alvirel.ee.agent.debug.events
{
    public class AgentDebugConstants
    {

        /// <summary>
        /// None of the fields in this block has an initializer; as static readonly fields they can
        /// only be given a value by this class's own static initialization.
        /// </summary>
        public static readonly string TARGET_NODE;
        public static readonly string QUERY;
        public static readonly string TRANSACTION_LISTENER;
        public static readonly string SNAPSHOT_LISTENER;
        public static readonly string METRIC_LISTENER;
        public static readonly string LOG_LISTENER;
        public static readonly string AGENT_LISTENER;
        public static readonly string BACKEND_LISTENER;
        public static readonly string EVENT_LISTENER;
        public static readonly string CONFIG_LISTENER;
        public static readonly string BT_CHANNEL_LISTENER;
        public static readonly string TRANSFORMATION_LISTENER;
        public static readonly string TRANSIENT_CHANNEL_LISTENER;
        public static readonly string TOP_SUMMARY_STAT_LISTENER;
        public static readonly string SKIPPED_TRANSFORM;
        public static readonly string MQ_HOST;
        public static readonly string MQ_PORT;
        public static readonly string TOPIC_COMMAND_REQUEST;
        public static readonly string TOPIC_AGENT_GENERIC_EVENT;
        public static readonly string SELF_RESOLUTION_DETECT;
        public static readonly string SELF_RESOLUTION_NOTIFY;
        public static readonly string BCIFIXER_RUN;
        public static readonly string BCIFIXER_RETRANSFORMED;
        public static readonly string ADD_DETECTED;
        public static readonly string ADD_REGISTERED;

        /// <summary>
        /// Each ALD value is the same text as its field name; for example, ALD_RUNNING holds
        /// "ALD_RUNNING", so a received string can be matched against the name itself.
        /// </summary>
        public static readonly string ALD_ENABLED = "ALD_ENABLED";
        public static readonly string ALD_RUNNING = "ALD_RUNNING";
        public static readonly string ALD_FAILURE = "ALD_FAILURE";
        public static readonly string ALD_STOPPED = "ALD_STOPPED";
        public static readonly string ALD_DISABLED = "ALD_DISABLED";
        public static readonly string ALD_COLLECTION_DETECTED = "ALD_COLLECTION_DETECTED";
        public static readonly string ALD_COLLECTION_REGISTERED = "ALD_COLLECTION_REGISTERED";

        /// <summary>
        /// The OIT group repeats the seven ALD suffixes in the same order, so the two groups differ
        /// only in their prefix.
        /// </summary>
        public static readonly string OIT_ENABLED = "OIT_ENABLED";
        public static readonly string OIT_RUNNING = "OIT_RUNNING";
        public static readonly string OIT_FAILURE = "OIT_FAILURE";
        public static readonly string OIT_STOPPED = "OIT_STOPPED";
        public static readonly string OIT_DISABLED = "OIT_DISABLED";
        public static readonly string OIT_COLLECTION_DETECTED = "OIT_COLLECTION_DETECTED";
        public static readonly string OIT_COLLECTION_REGISTERED = "OIT_COLLECTION_REGISTERED";

        public static readonly string FLUSH_AGENT_STATE = "FLUSH_AGENT_STATE";
    }

}
