/*
 * Combines the scheduler and thread pool executor contracts and adds setters for a logger, a queue
 * limit, a measurer provider and a guard against nanosecond time inconsistencies.
 */
namespace com.alvirel.ee.util.spi
{
	using IAgentSchedulerMeasurerProvider = alvirel.ee.util.csspecific.scheduler.IAgentSchedulerMeasurerProvider;
	using ILogger = AlviRel.Log.ILogger;

	public interface IAgentScheduledThreadPoolExecutor : IAgentScheduledExecutorService, IAgentThreadPoolExecutor
	{
		void setLogger(ILogger logger);

		void look();

		void setLimit(int queueLimit);

		void setGuardAgainstNanoTimeInconsistencies();
		void setAgentSchedulerMeasurerProvider(IAgentSchedulerMeasurerProvider agentSchedulerMeasurerProvider);
	}
}
