/*
 * Extends IServiceConfigListenerBase with two callbacks, both receiving an
 * IAppAgentConfigurationRequest: one named as an update, one as a change notice.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;


namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
    public interface IServiceConfigListener : IServiceConfigListenerBase
    {
        void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest);

        void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData);
    }
}
