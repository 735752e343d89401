using System;
using System.Collections.Generic;
using System.Threading;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	using AgentVersionLogger = com.alvirel.ee.agent.appagent.kernel.spi.AgentVersionLogger;
	using AgentDelegateFactoryBase = com.alvirel.ee.agent.appagent.kernel.spi.AgentDelegateFactoryBase;
	using IAgentEnvironment = com.alvirel.ee.agent.appagent.kernel.spi.IAgentEnvironment;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using IBTLogger = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTLogger;
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using com.alvirel.ee.agent.util.bounded.collections;
	using ThreadUtil = com.alvirel.ee.agent.util.thread.ThreadUtil;
	using BusinessTransaction = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.BusinessTransaction;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
	using com.alvirel.ee.util.csspecific.collections;
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

	/// <summary>
	/// Deduplicates per-BT log lines and is scheduled at construction to report dropped BTs
	/// periodically.
	/// </summary>
	public class BTLogger : IAgentRunnable, IBTLogger
	{

		/// <summary>
		/// Stays null until initialize runs; only run and the constructor check it, so the log
		/// methods must not be called before then.
		/// </summary>
		private static volatile ILogger logger;

		public const string EMPTY_STRING = "";

		/// <summary>
		/// Once this many dropped BTs have been logged, new dropped BTs are neither logged nor
		/// tracked.
		/// </summary>
		public const int MAX_DROPPED_BT_INDEX = 200;

		public BTLogger(IAgentSchedulerManager agentSchedulerManager)
		{
			try
			{
				// Schedules this instance, so run first fires after INITIAL_DELAY and then every
				// INTERVAL milliseconds.
				agentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(this, INITIAL_DELAY, INTERVAL, AgentTimeUnit.MILLISECONDS);

			}
			catch (System.InvalidOperationException e)
			{
				// The static logger may not be set yet, in which case a scheduling failure is
				// silently ignored.
				if (logger != null)
				{
					logger.Error(e, e.ToString());
				}
			}
		}

		/// <summary>
		/// Keep track of the discovered BTs. These will change depending on what types of transactions we're defining in detectables,
		/// but the important ones are JEE and WebServices </summary>
		private readonly IAgentAtomicInteger btIndex = new AgentAtomicIntegerImpl();

		/// <summary>
		/// Keep track of the total excluded BT's. These will change
		/// depending on what types of transactions are defined in the exclude section. The important ones are
		/// JEE and WebServices
		/// </summary>
		private readonly IAgentAtomicInteger excludedBTIndex = new AgentAtomicIntegerImpl();

		/// <summary>
		/// Keep track of the total dropped BT's. These will get logged periodically at all levels. These will change
		/// depending on what types of transactions are dropped due to various reasons including MaxBT limit
		/// reached, total transactions exceeded limit or unregistered transaction.
		/// </summary>
		private readonly IAgentAtomicInteger droppedBTIndex = new AgentAtomicIntegerImpl();

		/// <summary>
		/// A map that keeps track of the BTs discovered in Agent JVM.
		/// <code>Key</code> is Business Transaction,
		/// <code>Value</code> is just an empty string used to
		/// track the business transaction.
		/// </summary>
		private readonly ADConcurrentHashMap<string, string> discoveredBTs = new BoundedConcurrentHashMap<string, string>(500, "TransactionMonitoringService", "BTLogger-discoveredBTs-limit");

		/// <summary>
		/// A map that keeps track of the BTs that are excluded and never discovered by the Agent.
		/// This is only present to dedupe excluded log statements
		/// <code>Key</code> is Business Transaction,
		/// <code>Value</code> is just an empty string used to
		/// track the business transaction.
		/// </summary>
		private readonly ADConcurrentHashMap<BusinessTransaction, string> excludedBTs = new BoundedConcurrentHashMap<BusinessTransaction, string>(500, "TransactionMonitoringService", "BTLogger-excludedBTs-limit");

		/// <summary>
		/// A map that keeps track of the Dropped BTs discovered in Agent JVM.
		/// <code>Key</code> is Business Transaction,
		/// <code>Value</code> is the number of requests that was dropped the periodic
		/// state of the BTDropped last time we logged.
		/// </summary>
		private readonly ADConcurrentHashMap<BusinessTransaction, IAgentAtomicInteger> droppedBTs = new BoundedConcurrentHashMap<BusinessTransaction, IAgentAtomicInteger>(500, "TransactionMonitoringService", "BTLogger-droppedBTs-limit");

		public virtual void logBtIdentified(string name, string entryPointType, bool custom)
		{
			// The check and the put are separate steps, so two threads can both log the same name.
			if (discoveredBTs.containsKey(name))
			{
				return;
			}
			// The map is bounded at 500 entries, and names beyond that limit may not be remembered
			// for deduplication.
			discoveredBTs.put(name, EMPTY_STRING);
			logger.Info($"BT [{btIndex.incrementAndGet()}] Name [{name}] Type [{entryPointType}] Custom [{custom}]");
			logger.Info($"Discovery Stack \n{ThreadUtil.getStackSummary(Thread.CurrentThread)}");
		}

		public virtual void logBTExclude(string name, string entryPointType, bool custom)
		{
			// The key includes the current component ID, so the same name and type under another
			// component is logged again.
			BusinessTransaction bt = new BusinessTransaction(name, entryPointType, TransactionMonitoringService.getComponentID());
			if (excludedBTs.containsKey(bt))
			{
				/// <summary>
				/// BT exclude might get called multiple times for same Transaction. We dedupe this so we log only once.
				/// </summary>
				return;
			}
			logger.Info($"\nExcluded BT [{excludedBTIndex.incrementAndGet()}] Name[{name}] Type [{entryPointType}] Custom [{custom}]");
			logger.Info($"Discovery Stack \n{ThreadUtil.getStackSummary(Thread.CurrentThread)}");
			// Stored after logging, so concurrent callers can log the same exclusion twice.
			excludedBTs.put(bt, EMPTY_STRING);
		}

		/// <summary>
		/// Removing a name lets logBtIdentified log it again the next time it is seen.
		/// </summary>
		public virtual void clearRegisteredNames(IList<string> names)
		{
			foreach (string name in names)
			{
				discoveredBTs.remove(name);
			}
		}

		public virtual void logDroppedBT(string name, string entryPointType, bool custom, bool isLimitReached)
		{
			BusinessTransaction bt = new BusinessTransaction(name, entryPointType, TransactionMonitoringService.getComponentID());
			// Repeat drops only bump the counter; the first drop's counter starts at zero, so Load
			// counts repeats only.
			if (droppedBTs.containsKey(bt))
			{
				droppedBTs.get(bt).incrementAndGet();
				return;
			}
			// Compares before incrementing, so up to MAX_DROPPED_BT_INDEX + 1 distinct BTs get
			// logged.
			if (droppedBTIndex.get() > MAX_DROPPED_BT_INDEX)
			{
				return;
			}
			logger.Info($"Dropped BT [{droppedBTIndex.incrementAndGet()}] Name[{name}] Type [{entryPointType}] Custom [{custom}] DroppedDueToLimitReached [{isLimitReached}]");
			logger.Info($"Discovery Stack \n{ThreadUtil.getStackSummary(Thread.CurrentThread)}");
			droppedBTs.put(bt, new AgentAtomicIntegerImpl());
		}

		/// <summary>
		/// We log the BTDropped data every 3 minutes.
		/// </summary>
		public const int INITIAL_DELAY = 60000;
		/// <summary>
		/// Three minutes, after a one minute initial delay.
		/// </summary>
		public const int INTERVAL = 180000;

		public virtual void run()
		{
			// Also returns before initialize has run, since the scheduler may fire first.
			if (logger == null || droppedBTs.isADCHMEmpty())
			{
				return;
			}
			logger.Info("#############################################################\n");
			logger.Info($"Logging Dropped Transactions {ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime())}");
			ADIterator<BusinessTransaction> iterator = droppedBTs.keySetIterator();
			while (iterator.hasNext())
			{
				BusinessTransaction businessTransaction = iterator.next();
				// Counters are never reset, so Load is the running total since the BT was first
				// dropped, not the count per interval.
				logger.Info($"\nDropped BT [{businessTransaction.getInternalName()}] Load [{droppedBTs.get(businessTransaction)}]");
			}
			logger.Info("\n#############################################################");
		}

		public static void initialize(IAgentEnvironment agentEnvironment)
		{
			logger = new LazyLogger("com.alvirel.BusinessTransactions");
			logger.Info($"Starting BT Logs at {ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime())}");
			logger.Info("###########################################################");
			AgentVersionLogger.logAgentVersion(logger, agentEnvironment, AgentDelegateFactoryBase.getAgentDelegateBase());
		}
	}

}
