/*
 * Scheduled task that asks the business transaction registry to register transactions, logging any
 * exception as a warning instead of letting it leave run. It holds no state besides the registry
 * and logger.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;

	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;

	public class RegisterTask : IAgentRunnable
	{
		private readonly BusinessTransactionRegistry businessTransactionRegistry;
		private readonly ILogger logger;

		public RegisterTask(BusinessTransactionRegistry businessTransactionRegistry, ILogger logger)
		{
			this.businessTransactionRegistry = businessTransactionRegistry;
			this.logger = logger;
		}

		public virtual void run()
		{
			try
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace("Registering transactions");
				}
				businessTransactionRegistry.registerTransactions();
			}
			catch (Exception t)
			{
				logger.Warn(t, "Error registering transactions [");
			}
		}
	}

}
