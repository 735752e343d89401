/*
 * Configures backend discovery for remoting exit points. Each backend discovery config from the
 * exit point configuration is initialized with the remoting identity options and the default
 * identification properties. The whole list is then handed to RemotingResolver.
 */
using AlviRel.Agent.Interceptors.BackendResolvers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.remoting
{
	class RemotingExitPointDelegate : AExitPointDelegate
	{
		protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
		{
			var backendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
			foreach (var config in configuration.getBackendDiscoveryConfig())
			{
				// init runs on the configuration's own objects, so the list passed on below holds
				// those same initialized instances.
				config.init(DefaultBackendDiscoveryConfigs.DOTNET_REMOTING_BACKEND_IDENTITY_OPTIONS,
					AgentBackendDiscoveryConfigDefaults.DOTNET_REMOTING_IDENTIFICATION_PROPERTIES_MAP);
				backendDiscoveryConfigs.Add(config);
			}
			// The setter is called on the type, not on an instance, so the list is not tied to
			// this delegate.
			RemotingResolver.SetStaticDiscoveryConfig(backendDiscoveryConfigs);
		}

		protected internal override string getName()
		{
			return "RemotingExitPointDelegate";
		}
	}
}
