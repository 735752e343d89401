/*
 * Config listener extending the base listener. It receives the last updated configuration and each
 * changed configuration, both as the same request type.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
	public interface IServiceConfigListener : com.alvirel.ee.agent.appagent.kernel.spi.IServiceConfigListenerBase
	{
		void setLastUpdatedServiceConfiguration(com.alvirel.ee.rest.controller.request.spi.py appAgentConfigRequest);
		void serviceConfigChanged(com.alvirel.ee.rest.controller.request.spi.py serviceConfigData);
	}
}
