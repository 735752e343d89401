/*
 * Custom action that pauses the transaction monitor when its barrier is raised and un-pauses it
 * when the barrier is lowered. The bounded collection passed to either hook is not used. The base
 * class derives the override property "pause-transaction-monitoring-override" from the raise
 * description. Setting that property to true disables the action.
 */
namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections
{


	using LazyLogger = AlviRel.Log.LazyLogger;
	using ILogger = AlviRel.Log.ILogger;
	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using TransactionMonitor = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IBoundedCollection = com.alvirel.ee.util.collections.bounded.IBoundedCollection;

	public class PauseTransactionMonitoringAction : AAppAgentCustomAction
	{

		private static readonly LazyLogger logger = new LazyLogger("com.alvirel.PauseTransactionMonitoringAction");

		/// <summary>
		/// Editing this text changes the derived override property name as well, so existing
		/// configuration would no longer match.
		/// </summary>
		private const string RAISE_BARRIER_DESCRIPTION = "Pause transaction monitoring";
		private const string LOWER_BARRIER_DESCRIPTION = "Un-pause transaction monitoring";

		private readonly TransactionMonitor transactionMonitor;

		public PauseTransactionMonitoringAction(TransactionMonitor transactionMonitor, IAgentScheduledExecutorService scheduler, IEventGenerationService eventService, IConfigManager configManager) : base(eventService, scheduler, configManager, RAISE_BARRIER_DESCRIPTION, LOWER_BARRIER_DESCRIPTION)
		{

			this.transactionMonitor = transactionMonitor;
		}

		protected internal override void raiseBarrier(IBoundedCollection collection)

		{
			// The collection that triggered the barrier has no effect on the pause. Raising the
			// barrier only sets the monitor's pause flag.
			transactionMonitor.setPause(true);

		}

		protected internal override void lowerBarrier(IBoundedCollection collection)
		{
			transactionMonitor.setPause(false);
		}

		/// <summary>
		/// Gives the shared base logic this class's own logger.
		/// </summary>
		protected internal override ILogger getLogger()
		{
			return logger;
		}

	}

}
