/*
 * Configures backend discovery for Service Fabric exit points. Each backend discovery config in
 * the exit point configuration is initialized with the Service Fabric identity options and the
 * default identification properties. The resulting list is then given to
 * ServiceFabricBackendResolver through its static setter.
 */
using AlviRel.Agent.Interceptors.ServiceFabric;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.serviceFabric
{
	class ServiceFabricExitPointDelegate : AExitPointDelegate
	{

		protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
		{
			var backendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
			foreach (var config in configuration.getBackendDiscoveryConfig())
			{
				// The configs are initialized in place, so the objects added to the list below are
				// the configuration's own instances.
				config.init(DefaultBackendDiscoveryConfigs.DOTNET_SERVICE_FABRIC_BACKEND_IDENTITY_OPTIONS,
					AgentBackendDiscoveryConfigDefaults.DOTNET_SERVICE_FABRIC_IDENTIFICATION_PROPERTIES_MAP);
				backendDiscoveryConfigs.Add(config);
			}
			// Called on the resolver type, so the list is held statically rather than by this
			// delegate.
			ServiceFabricBackendResolver.SetStaticDiscoveryConfig(backendDiscoveryConfigs);
		}

		protected internal override string getName() {
			return "ServiceFabricExitPointDelegate";
		}
	}
}
