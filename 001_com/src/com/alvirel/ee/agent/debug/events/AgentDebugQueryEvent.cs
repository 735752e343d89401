namespace com.alvirel.ee.agent.debug.events
{
	/// <summary>
	/// Commands a console sends to an agent; the type string selects the command.
	/// </summary>
	public class AgentDebugQueryEvent : AgentDebugEventBase
	{
		/// <summary>
		/// Each command value is matched by exact text on the agent side.
		/// </summary>
		private const long serialVersionUID = -7064255094149018685L;

		/// <summary>
		/// A command for the agent
		/// Command to sent a new subscriber for the agent to publish agent logs on
		/// </summary>
		public const string CMD_ADD_LISTENER = "command_add_listener";

		/// <summary>
		/// A command for the agent to send list of transactions
		/// </summary>
		public const string CMD_LIST_TRANSACTIONS = "list_transactions";

		/// <summary>
		/// A command for the agent to send a list of thresholds.
		/// </summary>
		public const string CMD_LIST_THRESHOLDS = "list_thresholds";

		/// <summary>
		/// A command for the agent to send a list of metrics
		/// </summary>
		public const string CMD_LIST_METRICS = "list_metrics";

		/// <summary>
		/// A command for the agent to send a list of exits
		/// </summary>
		public const string CMD_LIST_EXITS = "list_exits";

		/// <summary>
		/// A command for the agent to send a list of errors
		/// </summary>
		public const string CMD_LIST_ERRORS = "list_errors";

		/// <summary>
		/// A command for the agent to send a list of instrumented classes
		/// </summary>
		public const string CMD_LIST_INSTRUMENTED_CLASSES = "list_instrumented_classes";

		/// <summary>
		/// A command for the agent to remove an existing channel and related ADF subscriber
		/// </summary>
		public const string CMD_CLEANUP_LISTENERS = "debugger_shutdown";

		/// <summary>
		/// A command for the agent to send the agent.log file
		/// </summary>
		public const string CMD_GET_AGENT_LOGS = "get_agent_logs";

		/// <summary>
		/// A command for the agent to send the agent_error.log file
		/// </summary>
		public const string CMD_AGENT_LOGGED_ERRORS = "agent_logged_errors";

		/// <summary>
		/// A command for the agent to report a metric - a debugging action
		/// </summary>
		public const string CMD_REPORT_METRIC = "report_metric";

		public AgentDebugQueryEvent(string type, object eventObject) : base(type, eventObject)
		{
		}
	}

}
