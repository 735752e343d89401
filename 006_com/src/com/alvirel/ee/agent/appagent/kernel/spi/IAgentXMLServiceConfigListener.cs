/*
 * Receives a service's changed custom config data as IServiceConfigData.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IAgentXMLServiceConfigListener
	{
		void serviceConfigChanged(com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData serviceConfigData);
	}
}
