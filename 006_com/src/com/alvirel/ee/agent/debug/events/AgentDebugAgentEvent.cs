/*
 * Debug event for agent lifecycle steps: registration and re-registration results, enabling and
 * disabling, config and node-property updates, and sent events, each named by a short string code.
 * The base class stores the event type and the payload object. getMessage turns the payload into
 * text for display.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;

using System;

namespace com.alvirel.ee.agent.debug.events
{
    public class AgentDebugAgentEvent : AgentDebugEventBase
    {
        private const long serialVersionUID = 3602019330734895990L;

        public static readonly String TYPE_AGENT_REGISTRATION = "A_REGISTRATION";

        public static readonly String AGENT_REGISTRATION_SUCCESSFUL = "AGENT_REG_SUCC";

        public static readonly String AGENT_REGISTRATION_FAILURE = "AGENT_REG_FAIL";

        public static readonly String AGENT_REREGISTRATION_SUCCESSFUL = "AGENT_REREG_SUCC";

        public static readonly String AGENT_REREGISTRATION_FAILURE = "AGENT_REREG_FAIL";

        public static readonly String AGENT_ENABLED = "AGENT_ENABLED";

        public static readonly String AGENT_DISABLED = "AGENT_DISABLED";

        public static readonly String CONFIG_UPDATE = "CONFIG_UPDATE";

        public static readonly String NODE_PROPERTY_UPDATE = "NODE_PROP_UPDATE";

        public static readonly String EVENT_SENT = "EVENT_SENT";

        public AgentDebugAgentEvent(String type, Object eventObject) : base(type, eventObject) { }

        /// <summary>
        /// Returns the payload's ToString text, or an empty string when there is no payload, so
        /// callers never get null here.
        /// </summary>
        public virtual String getMessage()
        {
            if (getEventObject() == null)
            {
                return "";
            }
            else
            {
                return getEventObject().ToString();
            }
        }
    }
}
