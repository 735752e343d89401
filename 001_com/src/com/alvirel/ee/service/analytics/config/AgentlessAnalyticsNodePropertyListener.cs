/*
 * Tracks whether agentless analytics is disabled, a flag set through a node property, and reports
 * each change of it to an analytics config listener; setter calls that repeat the current value
 * are ignored.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using System;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.service.analytics.config
{
    [NodePropertyListener(id = "AgentlessAnalyticsNodePropertyListener")]
    public class AgentlessAnalyticsNodePropertyListener
    {
        public enum ConfigProperty 
        {
            AGENTLESS_ANALYTICS_DISABLED
        }

        private const bool DEFAULT_AGENTLESS_ANALYTICS_DISABLED_VALUE = true;
        private const String AGENTLESS_ANALYTICS_DISABLED_KEY = "agentless-analytics-disabled";

        private IAnalyticsConfigListener listener;
        /// <summary>
        /// Starts true, matching the attribute default, so a first set to true raises no
        /// notification.
        /// </summary>
        private bool agentlessAnalyticsDisabled = DEFAULT_AGENTLESS_ANALYTICS_DISABLED_VALUE;

        public AgentlessAnalyticsNodePropertyListener(IAnalyticsConfigListener listener)
        {
            this.listener = listener;
        }
        
        public bool isAgentlessAnalyticsDisabled() 
        {
            return this.agentlessAnalyticsDisabled;
        }

        [NodeProperty(key = AGENTLESS_ANALYTICS_DISABLED_KEY, description = "Disable agentless analytics feature", defaultValue = DEFAULT_AGENTLESS_ANALYTICS_DISABLED_VALUE)]
        public void setAgentlessAnalyticsDisabled(bool agentlessAnalyticsDisabled)
        {
            if (this.agentlessAnalyticsDisabled != agentlessAnalyticsDisabled)
            {
                // The listener is told before the field changes, so calling
                // isAgentlessAnalyticsDisabled inside the callback still returns the old value;
                // the value arrives as "True" or "False".
                this.listener.agentlessNodePropertyChanged(EnumHelper.getName<ConfigProperty>(ConfigProperty.AGENTLESS_ANALYTICS_DISABLED), Convert.ToString(agentlessAnalyticsDisabled));
                this.agentlessAnalyticsDisabled = agentlessAnalyticsDisabled;
            }
        }
    }
}
