/*
 * Defines the command strings for debug queries and a plain event that forwards its type and
 * object to the base. Every command is the DEBUG_QUERY text, then CommandConstants.CMD_SEPARATOR,
 * then a command name, so all of them share one prefix.
 */
namespace com.alvirel.ee.agent.debug.events
{
	using CommandConstants = com.alvirel.ee.rest.controller.request.spi.CommandConstants;
	public class AgentDebugQueryEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = -7064255094149018685L;

		/// <summary>
		/// Unlike most commands here, the name part is a literal in this class rather than a
		/// CommandConstants argument; CMD_CLEANUP_LISTENERS and CMD_REPORT_METRIC follow the same
		/// pattern.
		/// </summary>
		public static readonly string CMD_ADD_LISTENER = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + "ADD_LISTENER";

		/// <summary>
		/// For example, this value is the DEBUG_QUERY text, the separator and
		/// CommandConstants.CMD_ARG_LIST_TRANSACTIONS, joined in that order.
		/// </summary>
		public static readonly string CMD_LIST_TRANSACTIONS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_TRANSACTIONS;

		public static readonly string CMD_LIST_THRESHOLDS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_THRESHOLDS;

		public static readonly string CMD_LIST_METRICS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_METRICS;

		public static readonly string CMD_LIST_EXITS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_EXITS;

		public static readonly string CMD_LIST_ERRORS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_ERRORS;

		public static readonly string CMD_LIST_INSTRUMENTED_CLASSES = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_LIST_INSTRUMENTED_CLASSES;

		public static readonly string CMD_CLEANUP_LISTENERS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + "CLEANUP_LISTENERS";

		public static readonly string CMD_GET_AGENT_LOGS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_GET_AGENT_LOGS;

		public static readonly string CMD_AGENT_LOGGED_ERRORS = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + com.alvirel.ee.rest.controller.request.spi.CommandConstants.CMD_ARG_AGENT_LOGGED_ERRORS;

		/// <summary>
		/// The name part is REPORT_AGENT_METRIC, which does not match the field name, so search for
		/// the literal when tracing who sends it.
		/// </summary>
		public static readonly string CMD_REPORT_METRIC = AgentDebugEventListener.DEBUG_QUERY.ToString() + CommandConstants.CMD_SEPARATOR + "REPORT_AGENT_METRIC";

		/// <summary>
		/// Neither argument is checked; both go to the base unchanged.
		/// </summary>
		public AgentDebugQueryEvent(string type, object eventObject) : base(type, eventObject)
		{
		}
	}

}
