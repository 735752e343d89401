/*
 * Runs periodically to push socket tuples through the app assist manager on every tick and server
 * port information on a slower cadence. The slower cadence is derived from a tick counter, the run
 * frequency and a refresh interval.
 */
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.service.netviz.processing.jobs
{
	public class NetVizAppAssistRefreshTask : IAgentRunnable
	{
		/// <summary>
		/// Static, so every instance of this task shares and advances the same counter.
		/// </summary>
		private static int tickCount = 0;

		private int serverPortRefreshInterval = 180;

		private readonly int frequency;

		private readonly NetVizAppAssistManager netVizAppAssistManager;

		public NetVizAppAssistRefreshTask(NetVizAppAssistManager netVizZmqManager, int frequency, int serverPortRefreshInterval)
		{
			netVizAppAssistManager = netVizZmqManager;
			this.frequency = frequency;
			this.serverPortRefreshInterval = serverPortRefreshInterval;
		}

		public virtual void run()
		{
			netVizAppAssistManager.sendSocketTuples();
			// Elapsed time is ticks times frequency; with frequency 60 and interval 180, ticks 0,
			// 3, 6 match, so the first run always sends port info.
			if (tickCount * frequency % serverPortRefreshInterval == 0)
			{
				netVizAppAssistManager.sendServerPortInfo();
			}
			tickCount++;
		}
	}
}
