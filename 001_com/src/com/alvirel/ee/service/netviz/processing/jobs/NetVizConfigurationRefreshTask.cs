/*
 * Triggers a configuration refresh on the NetViz configuration channel each time the scheduler
 * runs it. The same channel is exposed through a getter for other callers.
 */
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.service.netviz.processing.jobs
{
	public class NetVizConfigurationRefreshTask : IAgentRunnable
	{
		private readonly NetVizConfigurationChannel netVizConfigurationChannel;

		public NetVizConfigurationRefreshTask(NetVizConfigurationChannel netVizConfigurationChannel)
		{
			this.netVizConfigurationChannel = netVizConfigurationChannel;
		}

		/// <summary>
		/// Delegates entirely to the channel; this task adds no scheduling or error handling of its
		/// own.
		/// </summary>
		public virtual void run()
		{
			netVizConfigurationChannel.refreshConfiguration();
		}

		public virtual NetVizConfigurationChannel getNetVizConfigurationChannel()
		{
			return netVizConfigurationChannel;
		}
	}
}
