/*
 * Hands out one shared limiter per identifier and resets all of them every 60 seconds on the
 * agent's global scheduler. Callers get limiters through getNewCPMLimiter; the registry is itself
 * the scheduled task whose run resets every stored limiter.
 */
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using AgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;

	using ILogger = AlviRel.Log.ILogger;

	using CollectionUtils = com.alvirel.ee.util.collections.CollectionHelper;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;

	public class ReaperBasedCPMLimiterRegistry : IAgentRunnable
	{
		private readonly ADConcurrentHashMap<string, ResetableCallsLimiter> cpmLimitersByIdentifier = new ADConcurrentHashMap<string, ResetableCallsLimiter>();

		private const int REAPER_INTERVAL_IN_MILLIS = 60000;

		public ReaperBasedCPMLimiterRegistry(AgentSchedulerManager schedulerManager)
		{
			schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(this, REAPER_INTERVAL_IN_MILLIS, REAPER_INTERVAL_IN_MILLIS, AgentTimeUnit.MILLISECONDS);
		}

		public virtual ResetableCallsLimiter getNewCPMLimiter(string identifier, int upperBound, ILogger logger)
		{
			// Get-or-create without a lock: two threads may both build a limiter, but putIfAbsent
			// stores only one and the other caller returns it. Once an identifier exists, later
			// upperBound and logger arguments are ignored.
			ResetableCallsLimiter newLimiter = cpmLimitersByIdentifier.get(identifier);
			if (newLimiter == null)
			{
				newLimiter = new ResetableCallsLimiter(identifier, upperBound, logger);
				ResetableCallsLimiter alreadyCreatedLimiter = cpmLimitersByIdentifier.putIfAbsent(identifier, newLimiter);
				if (alreadyCreatedLimiter != null)
				{
					return alreadyCreatedLimiter;
				}
			}
			return newLimiter;
		}

		public virtual void resetAllLimiters()
		{
			// The debug flag is read once per pass, not once per limiter.
			bool debugEnabled = logger.IsDebugEnabled;
			if (debugEnabled)
			{
				logger.Debug("Resetting all CPM Counters");
			}
			foreach (ResetableCallsLimiter limiter in CollectionUtils.getAllValues(cpmLimitersByIdentifier))
			{
				limiter.reset();
				if (debugEnabled)
				{
					logger.Debug($"Reset {limiter}");
				}
			}
		}


		public virtual void run()
		{
			resetAllLimiters();
		}

		private readonly static ILogger logger = new LazyLogger("com.alvirel.tm.ReaperBasedCPMLimiterRegistry");
	}
}
