/*
 * Prepares backend discovery settings for outgoing HTTP calls. Each backend discovery config from
 * the exit point configuration is initialized with HTTP identity options and identification
 * property defaults. The collected list is then installed as static configuration on the HTTP
 * request resolver.
 */
using System;
using System.Collections.Generic;
using System.Web;
using AlviRel.Agent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet
{
    public class HTTPExitPointDelegate: AExitPointDelegate
    {
        protected internal override void  configureInternal(IExitPointConfiguration configuration, bool initialized)
        {
            // The list is sized to the incoming count and keeps the configs in the order they are
            // enumerated.
            IList<AgentBackendDiscoveryConfig> transformedBackendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
            foreach (var backendDiscoveryConfig in configuration.getBackendDiscoveryConfig())
            {
                backendDiscoveryConfig.init(DefaultBackendDiscoveryConfigs.JAVA_HTTP_BACKEND_IDENTITY_OPTIONS, AgentBackendDiscoveryConfigDefaults.HTTP_IDENTIFICATION_PROPERTIES_MAP);
                transformedBackendDiscoveryConfigs.Add(backendDiscoveryConfig);
            }
            // An empty configuration still reaches the resolver as an empty list, together with
            // the initialized flag.
            AlviRel.Agent.Interceptors.BackendResolvers.HTTPRequestResolver.setStaticDiscoveryConfig(transformedBackendDiscoveryConfigs, initialized);
        }

        protected internal override string getName()
        {
            return "HTTPExitPointDelegate";
        }
    }
}
