/*
 * Allows at most one error snapshot per error id per hour. shouldAllowOncePerHour records each id
 * it allows in a shared set. The constructor schedules run on the global agent scheduler every
 * 3600 seconds, starting after the first hour, and run empties that set so every id can be allowed
 * once more.
 */
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
    using AlviRel.Log;
    using System;

    public class ErrorSnapshotPolicyHelper : IAgentRunnable
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.ErrorSnapshotPolicyHelper"); //NOI18N
		private const long ONE_HOUR_IN_SECONDS = 3600L;
		private readonly ADHashSet<System.Nullable<long>> errorSnapshotTakenSet = new ADHashSet<System.Nullable<long>>();

		public ErrorSnapshotPolicyHelper(IAgentSchedulerManager agentSchedulerManager)
		{
			agentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(this, ONE_HOUR_IN_SECONDS, ONE_HOUR_IN_SECONDS, AgentTimeUnit.SECONDS);
		}



		/// <summary>
		/// A null id is always refused. The membership check and the add happen under one lock, so
		/// two threads asking for the same id cannot both get true.
		/// </summary>
		internal virtual bool shouldAllowOncePerHour(System.Nullable<long> errorId)
		{
			if (errorId == null)
			{
				return false;
			}
			lock (errorSnapshotTakenSet)
			{
				if (errorSnapshotTakenSet.contains(errorId))
				{
					return false;
				}
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Allowing Error Snapshot for error id: {errorId}");
				}

				errorSnapshotTakenSet.add(errorId);
			}
			return true;
		}

		public virtual void run()
		{
			logger.Info("Performing hourly reset of the error snapshot set."); //NOI18N
			lock (errorSnapshotTakenSet)
			{
				errorSnapshotTakenSet.clear();
			}
		}



	}
}
