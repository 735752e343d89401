/*
 * Holds the agent-wide switch that turns off agent API features. It registers itself with the
 * config manager, so the setter marked as the disable-agent-api node property can be driven by
 * configuration.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    [NodePropertyListener(id = "AgentApiConfiguration")]
    public class AgentApiConfiguration
    {
        private static readonly ILogger apiLogger = new LazyLogger("com.alvirel.api.AgentApiConfiguration");

        private const string DISABLE_AGENT_API_PROPERTY = "disable-agent-api";
        private const bool DEFAULT_DISABLE_AGENT_API = false;

        /// <summary>
        /// Starts false by language default, matching the declared property default, until
        /// setDisableAgentApi is called.
        /// </summary>
        private bool disableAgentApi;

        public AgentApiConfiguration(IConfigManager configManager)
        {
            configManager.registerConfigPropertyChangeListener(this);
        }

        public virtual bool isDisableAgentApi()
        {
            return disableAgentApi;
        }

        [NodeProperty(key = DISABLE_AGENT_API_PROPERTY, defaultValue = "false", description = "Flag to disable all agent API functionality")]
        public virtual void setDisableAgentApi(bool disableAgentApi)
        {
            this.disableAgentApi = disableAgentApi;
            // Each call is logged at info level, even when the value does not change.
            apiLogger.Info($"Setting disableAgentApi to [{disableAgentApi}]");
        }
    }
}
