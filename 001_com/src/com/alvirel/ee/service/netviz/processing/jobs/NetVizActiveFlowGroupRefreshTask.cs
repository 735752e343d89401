/*
 * Refreshes which flow groups count as active by reading the active set from the flow group
 * registry and handing it to the active flow group manager. It runs as an agent runnable, and both
 * collaborators are supplied once through the constructor.
 */
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.service.netviz.processing.jobs
{
	public class NetVizActiveFlowGroupRefreshTask : IAgentRunnable
	{
		private readonly NetVizActiveFlowGroupManager netVizActiveFlowGroupManager;

		private readonly INetVizFlowGroupRegistry flowGroupRegistry;

		public NetVizActiveFlowGroupRefreshTask(NetVizActiveFlowGroupManager netVizActiveFlowGroupManager, INetVizFlowGroupRegistry flowGroupRegistry)
		{
			this.netVizActiveFlowGroupManager = netVizActiveFlowGroupManager;
			this.flowGroupRegistry = flowGroupRegistry;
		}

		/// <summary>
		/// Each scheduled execution does one full refresh; no state is kept between runs.
		/// </summary>
		public virtual void run()
		{
			refreshActiveInactiveFlowGroups();
		}

		private void refreshActiveInactiveFlowGroups()
		{
			// The manager receives whatever the registry reports at this moment, so the order of
			// runs decides which snapshot wins.
			netVizActiveFlowGroupManager.updateActiveFlowGroupIds(flowGroupRegistry.getActiveFlowGroups());
		}

		public virtual void getInActiveFlowGroupIds()
		{
		}
	}
}
