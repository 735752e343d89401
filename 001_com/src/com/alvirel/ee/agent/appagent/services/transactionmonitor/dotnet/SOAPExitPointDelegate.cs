/*
 * Prepares backend discovery settings for outgoing SOAP calls and passes them to the SOAP
 * resolver. configureInternal initialises each discovery config from the supplied configuration
 * with the .NET web-service identity options and identification property map. It collects them
 * into a new list sized to the source count and hands that list, with the initialized flag, to a
 * static setter on SOAPResolver.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet
{
    public class SOAPExitPointDelegate : AExitPointDelegate
    {
        protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
        {
            IList<AgentBackendDiscoveryConfig> agentBackendDiscoveryConfigs =
                    new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);

            // Each config is initialised in place, so the list holds the same objects the
            // configuration returns, not copies.
            foreach (AgentBackendDiscoveryConfig agentBackendDiscoveryConfig in configuration.getBackendDiscoveryConfig())
            {
                agentBackendDiscoveryConfig.init(DefaultBackendDiscoveryConfigs
                        .DOTNET_WEBSERVICE_BACKEND_IDENTITY_OPTIONS,
                    AgentBackendDiscoveryConfigDefaults.DOTNET_WEB_SERVICE_IDENTIFICATION_PROPERTIES_MAP);
                agentBackendDiscoveryConfigs.Add(agentBackendDiscoveryConfig);
            }

            AlviRel.Agent.Interceptors.BackendResolvers.SOAPResolver.setStaticDiscoveryConfig(
                agentBackendDiscoveryConfigs, initialized);
        }

        protected internal override String getName()
        {
            return "SOAPExitPointDelegate";
        }
    }
}
