using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.util.csspecific.threads;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Task that purges current request contexts whose business transaction (BT) has not yet been reported
	/// and is considered expired --that is, moved to a so-called rogue status. A BT is considered rogue if
	/// after some maximum allowed time, it has not transited the agent's ARM and thus not reported to the
	/// controller. Rogue bts are considered dead and are subject to garbace collection by this async task. </p>
	/// 
	/// A BT's <seealso cref="com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentRequestContext"/> which is purged, will not be reported.
	/// The purge task also ensures that any objects owned by the thread from which the purge happens are
	/// also purged as necessary. </p>
	/// </summary>
	internal class CRCMaintenanceTask : IAgentRunnable
	{
		
		/// <summary>
		/// Has no effect: nothing is queued and run does nothing, so no request context is ever
		/// purged by this task.
		/// </summary>
		public void queueForAutoPurge(CurrentRequestContext crc, IBTContext btContext, long durationPriorToPurge)
		{
            // not implemented in C# as there is no shutdown in case of Unknown BT
		}

		
		public void run()
		{
		}
	}
}
