/*
 * Carries a list of backend discovery rules to an exit point delegate, returning the very list it
 * was given rather than a copy.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{
	public class TMSExitPointConfiguration : IExitPointConfiguration
	{
		private readonly IList<AgentBackendDiscoveryConfig> list;

		public TMSExitPointConfiguration(IList<AgentBackendDiscoveryConfig> list)
		{
			this.list = list;
		}

		public virtual IList<AgentBackendDiscoveryConfig> getBackendDiscoveryConfig()
		{
			return list;
		}
	}
}
