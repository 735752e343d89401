using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig
{

	/// <summary>
	/// The TMSComparator is used to sort the backend configurations by priority
	/// </summary>
	public class TMSComparator : IComparer<AgentBackendDiscoveryConfig>
	{
		/// <summary>
		/// Orders configurations by priority, lowest first. Priorities far apart could overflow the
		/// subtraction.
		/// </summary>
		public virtual int Compare(AgentBackendDiscoveryConfig o1, AgentBackendDiscoveryConfig o2)
		{
			return o1.getPriority() - o2.getPriority();
		}
	}
}
