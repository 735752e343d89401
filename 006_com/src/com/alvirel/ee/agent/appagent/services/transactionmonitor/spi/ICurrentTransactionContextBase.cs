using System;
using com.alvirel.ee.agent.appagent.boot.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.snapshot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.spi
{
	public interface ICurrentTransactionContextBase : IBootTransactionContext
	{
		/// <summary>
		/// Check this before collecting data through getISnapshot.
		/// </summary>
		System.Boolean isSnapshotEnabled();

		/// <returns> transaction snapshot handler to assist in snapshot data collection </returns>
		com.alvirel.ee.agent.appagent.services.snapshot.spi.ISnapshot getISnapshot();

		System.String getActivityName();
	}
}
