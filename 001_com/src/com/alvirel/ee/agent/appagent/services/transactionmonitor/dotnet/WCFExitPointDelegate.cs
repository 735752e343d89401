/*
 * Prepares backend discovery for WCF exit points. Each backend discovery config in the exit-point
 * configuration is initialized in place with WCF identity options and the .NET WCF service
 * identification property map. The configs are gathered into a new list, which is handed to two
 * WCF resolver classes as static configuration.
 */
using System;
using System.Collections.Generic;

using AlviRel.Agent.Interceptors.BackendResolvers;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet {
    public class WCFExitPointDelegate : AExitPointDelegate {

        protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized) {
            
            IList<AgentBackendDiscoveryConfig> agentBackendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
            foreach (AgentBackendDiscoveryConfig agentBackendDiscoveryConfig in configuration.getBackendDiscoveryConfig()) {
                agentBackendDiscoveryConfig.init(DefaultBackendDiscoveryConfigs.WCF_BACKEND_IDENTITY_OPTIONS, AgentBackendDiscoveryConfigDefaults.DOTNET_WCF_SERVICE_IDENTIFICATION_PROPERTIES_MAP);
                agentBackendDiscoveryConfigs.Add(agentBackendDiscoveryConfig);
            }

            // Both resolvers receive the same list object, and only after every config in it has
            // been initialized.
            ASharedWCFResolver.SetStaticDiscoveryConfig(agentBackendDiscoveryConfigs);
            WCFDSResolver.SetStaticDiscoveryConfig(agentBackendDiscoveryConfigs);
        }

        protected internal override String getName() {
            return "WCFExitPointDelegate";
        }
    }
}
