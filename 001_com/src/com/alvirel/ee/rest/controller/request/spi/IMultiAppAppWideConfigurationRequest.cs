using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    /// Request for getting app wide configuration for multi-app environment. The following app wide configurations types are requested here
    /// 1. Error Detection Rules
    /// 2. Periodic Stats
    /// 3. Memory Leak Detection
    /// 4. ELS Configuration
    /// </summary>

    public interface IMultiAppAppWideConfigurationRequest
    {
        /// <summary>
        /// Nullable, so the agent type may be left unset.
        /// </summary>
        void setAgentType(AgentType? agentType);

        void setAgentVersion(string version);

        IHttpExecutionResponse sendRequest();
        /// <summary>
        /// Name of the deployer environment, read together with hasAgentDeployerConfig.
        /// </summary>
        void setDeployerEnvironmentName(string deployerEnvName);

        bool hasAgentDeployerConfig();

        ADMap<string, AppWideConfiguration> getAppNameVsAppWideConfig();

        /// <summary>
        /// Timestamps keyed by application name, one entry per application whose configuration is
        /// requested.
        /// </summary>
        void setAppNameVsTimestamps(ADMap<string, AgentAppWideConfigurationRequestTimestamps> appNameVsTimestamps);

        /// <summary>
        /// Flag telling the agent to stop reporting; read back with isStopAgentFromReporting.
        /// </summary>
        void setStopAgentFromReporting(bool stopReporting);

        bool isStopAgentFromReporting();
    };
}
