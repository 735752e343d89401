/*
 * Prepares backend discovery settings for ADO.NET database calls and hands them to two backend
 * resolvers. configureInternal initializes each backend discovery config from the exit point
 * configuration with the ADO.NET identity options and identification property defaults. It then
 * installs the collected list as static configuration on both the connection resolver and the
 * ADO.NET resolver.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Odbc;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.controller;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet
{
    public class ADODOTNETExitPointDelegate: AExitPointDelegate
    {
        /// <summary>
        /// Nothing is set up here; all configuration arrives through configureInternal.
        /// </summary>
        public override void init(IServiceConfig serviceConfig, IConfigManager configManager)
        {
            //Noop
            return;
        }

        protected internal override void configureInternal(IExitPointConfiguration configuration, bool initialized)
		{
            // Sized to the incoming count, so an empty configuration yields an empty list that is
            // still passed to both resolvers.
            IList<AgentBackendDiscoveryConfig> transformedBackendDiscoveryConfigs = new List<AgentBackendDiscoveryConfig>(configuration.getBackendDiscoveryConfig().Count);
            foreach (var backendDiscoveryConfig in configuration.getBackendDiscoveryConfig())
            {
                backendDiscoveryConfig.init(DefaultBackendDiscoveryConfigs.DOTNET_ADO_BACKEND_IDENTITY_OPTIONS, AgentBackendDiscoveryConfigDefaults.ADODOTNET_IDENTIFICATION_PROPERTIES_MAP);
                transformedBackendDiscoveryConfigs.Add(backendDiscoveryConfig);
            }            
            // Both resolvers receive the same list instance, with the initialized flag passed
            // through unchanged.
            AlviRel.Agent.Interceptors.BackendResolvers.ADOdotNetConnectionBackendResolver.setStaticDiscoveryConfig(transformedBackendDiscoveryConfigs, initialized);
            AlviRel.Agent.Interceptors.BackendResolvers.AADOdotNETBackendResolver.setStaticDiscoveryConfig(transformedBackendDiscoveryConfigs, initialized);
		}

        protected internal override string getName()
        {
            return "ADODOTNETExitPointDelegate";
        }
    }
}
