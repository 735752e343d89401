/*
 * Declares an exit point configuration that exposes its list of backend discovery configs.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config {
	public interface IExitPointConfiguration {
		IList<AgentBackendDiscoveryConfig> getBackendDiscoveryConfig();
	}
}
