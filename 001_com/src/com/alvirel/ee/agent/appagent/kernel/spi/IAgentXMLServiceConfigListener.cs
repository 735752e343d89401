/*
 * Declares one callback receiving IServiceConfigData;
 * IConfigManager.registerAgentXMLConfigChangeListener registers it by name.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IAgentXMLServiceConfigListener
    {

        void serviceConfigChanged(IServiceConfigData serviceConfigData);
    }
}
