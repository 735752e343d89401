/*
 * Supplies backend discovery settings: a fixed three-entry name list for RMI, and the default
 * backend discovery configs taken from DefaultBackendDiscoveryConfigs' .NET set.
 */
using com.alvirel.ee.controller;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	public class AgentBackendDiscoveryConfigHelper
	{
		internal static string[] getStringArrayForRMI()
		{
			return new string[] { "HOST", "PORT", "URL" };
		}

		public static BackendDiscoveryConfig[] getDefaultBackendDiscoveryConfig()
		{
			return DefaultBackendDiscoveryConfigs.getDOTNetDefaultConfigs();
		}
	}
}
