/*
 * Application-wide configuration for several applications in one request: timestamps go in as a
 * map keyed by application name, and AppWideConfiguration comes back keyed the same way. It also
 * carries agent type and version, a deployer environment name, a check for agent deployer config,
 * and a stop-reporting flag that can be set either way.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.rest.controller.request.spi
{
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface IMultiAppAppWideConfigurationRequest
    {
        void setAgentType(AgentType? agentType);

        void setAgentVersion(string version);

        IHttpExecutionResponse sendRequest();

        void setDeployerEnvironmentName(string deployerEnvName);

        bool hasAgentDeployerConfig();

        ADMap<string, AppWideConfiguration> getAppNameVsAppWideConfig();

        void setAppNameVsTimestamps(ADMap<string, AgentAppWideConfigurationRequestTimestamps> appNameVsTimestamps);

        void setStopAgentFromReporting(bool stopReporting);

        bool isStopAgentFromReporting();
    }
}
