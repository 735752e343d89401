/*
 * Prepares backend discovery settings for messaging exit points. Each backend discovery config
 * from the exit point configuration is initialized with the .NET JMS identity options and
 * identification property defaults. The collected list is then installed as static configuration
 * on JMSBackendResolver.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO.Compression;
using System.Transactions;
using AlviRel.Agent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet
{
    public class MessagingExitPointDelegate: AExitPointDelegate
    {
        protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
		{
			// The list is sized to the incoming count and keeps the configs in their enumeration
			// order.
			IList<AgentBackendDiscoveryConfig> transformedBackendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
			foreach (var backendDiscoveryConfig in configuration.getBackendDiscoveryConfig())
			{
				backendDiscoveryConfig.init(DefaultBackendDiscoveryConfigs.DOTNET_JMS_BACKEND_IDENTITY_OPTIONS, AgentBackendDiscoveryConfigDefaults.DOTNET_JMS_IDENTIFICATION_PROPERTIES_MAP);
				transformedBackendDiscoveryConfigs.Add(backendDiscoveryConfig);
			}
            // An empty configuration still reaches the resolver as an empty list, along with the
            // initialized flag.
            AlviRel.Agent.Interceptors.BackendResolvers.JMSBackendResolver.setStaticDiscoveryConfig(transformedBackendDiscoveryConfigs, initialized);
		}

        protected internal override string getName()
        {
            return "MessagingExitPointDelegate";
        }
    }
}
