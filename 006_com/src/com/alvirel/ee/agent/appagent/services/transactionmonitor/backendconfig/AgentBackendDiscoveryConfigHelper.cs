/*
 * Supplies static defaults for backend discovery: a fixed set of three default names and the
 * agent's default discovery configuration.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.util.net;
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.util.org.apache.log4j;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	///<summary>Holds static methods that are specifically for the AgentBackendDiscovery class, abstracted out to keep LOC lower.</summary>
	public class AgentBackendDiscoveryConfigHelper
	{
		/// <summary>
		/// Builds a new three-element array from three string-producing calls on each call, so a
		/// caller can change its copy without touching later results.
		/// </summary>
		internal static System.String[] getDefaultNames()
		{
					      
            return new System.String[]{                  
                ErrorConfiguration.j(5,847562662,typeof(BTRequestThresholds),'\u00F8'),
                CustomActivityNamingRule.u(4,7,1655670012,1),
                CustomExitPointDefinition.k(13,4,543354885)};
		}

		///<returns>The default configuration for an agent.</returns>
		public static BackendDiscoveryConfig[] getDefaultBackendDiscoveryConfig()
		{
		  // The array comes straight from ui.og; this method adds no checks or copying of its own.
		  return ui.og();
		}
	}   
}
