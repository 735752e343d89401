/*
 * On each configuration, initializes every backend discovery config with the web service identity
 * options and identification property map. It then passes the resulting list and the initialized
 * flag to GrpcBackendResolver's static discovery config setter.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	using DefaultBackendDiscoveryConfigs = com.alvirel.ee.controller.DefaultBackendDiscoveryConfigs;
	using AgentBackendDiscoveryConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfig;
	using AgentBackendDiscoveryConfigDefaults = com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.AgentBackendDiscoveryConfigDefaults;
	using IExitPointConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.config.IExitPointConfiguration;
	using GrpcBackendResolver = com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.grpc.exit.GrpcBackendResolver;

	public class WebServiceExitPointDelegate : AExitPointDelegate
	{
		protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
		{
			// The list is presized to the incoming count; it holds the same config objects, now
			// initialized in place.
			IList<AgentBackendDiscoveryConfig> configs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
			foreach (AgentBackendDiscoveryConfig config in configuration.getBackendDiscoveryConfig())
			{
				config.init(DefaultBackendDiscoveryConfigs.JAVA_WEBSERVICE_BACKEND_IDENTITY_OPTIONS, AgentBackendDiscoveryConfigDefaults.WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP);
				configs.Add(config);
			}
			// The setter is static, so the configs apply across resolvers of that type rather than
			// to one instance.
			GrpcBackendResolver.setStaticDiscoveryConfig(configs, initialized);
		}

		protected internal override string getName()
		{
			// Returns a fixed identifier equal to the class name.
			return "WebServiceExitPointDelegate";
		}
	}
}
