namespace com.alvirel.ee.agent.debug.events
{
	using FilterLogger = com.alvirel.ee.agent.appagent.kernel.logging.filter.FilterLogger;
	using RalbevelSerializable = com.alvirel.ee.controller.api.dto.RalbevelSerializable;
	using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap;

	/// <summary>
	/// Agent lifecycle event; the type string tells registration, enable/disable and config changes
	/// apart.
	/// </summary>
	public class AgentDebugAgentEvent : AgentDebugEventBase
	{
		private const long serialVersionUID = 3602019330734895990L;

		/// <summary>
		/// Events of this type indicate some extra agent information.
		/// </summary>
		public const string TYPE_AGENT_REGISTRATION = "agent_registraion_event";

		/// <summary>
		/// Event of this type indicates that registration was successful.
		/// </summary>
		public const string AGENT_REGISTRATION_SUCCESSFUL = "agent_registration_successful";

		/// <summary>
		/// Event of this type indicates registration failure.
		/// </summary>
		public const string AGENT_REGISTRATION_FAILURE = "agent_registration_failure";

		/// <summary>
		/// Event of this type indicates that re-registration was successful.
		/// </summary>
		public const string AGENT_REREGISTRATION_SUCCESSFUL = "agent_reRegistration_successful";

		/// <summary>
		/// Event of this type indicates failed re-registration.
		/// </summary>
		public const string AGENT_REREGISTRATION_FAILURE = "agent_reRegistration_failure";

		/// <summary>
		/// Event of this type indicates that agent has been enabled.
		/// </summary>
		public const string AGENT_ENABLED = "agent_enabled";

		/// <summary>
		/// Event of this type indicates that agent has been disabled.
		/// </summary>
		public const string AGENT_DISABLED = "agent_disabled";

		/// <summary>
		/// Event of this type indicates that agent config has been updated.
		/// </summary>
		public const string CONFIG_UPDATE = "config_update";

		/// <summary>
		/// Event of this type indicates that agent node properties has been updated.
		/// </summary>
		public const string NODE_PROPERTY_UPDATE = "node_property_update";

		/// <summary>
		/// Type used when the agent reports that it has sent an event.
		/// </summary>
		public const string EVENT_SENT = "event_sent";

		public AgentDebugAgentEvent(string type, object eventObject) : base(type, eventObject)
		{
		}

		/// <summary>
		/// Returns the payload's text, or an empty string when no payload is attached, so callers
		/// never get null.
		/// </summary>
		public virtual string getMessage()
		{
			if (getEventObject() != null)
			{
				return getEventObject().ToString();
			}
			else
			{
				return "";
			}
		}
	}

}
