/*
 * Watches transactions and thread contexts registered with it and hands ones that outlive a
 * timeout to the transaction cleaner. Callers add transactions with a start time and thread
 * contexts with a last-seen time. A scheduled run compares each entry's age with its timeout and
 * calls the cleaner for overdue entries. Both timeouts are in seconds, start from constructor
 * values, and can change at runtime through the config property listener. Hot disable empties both
 * maps.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;

	using ILogger = AlviRel.Log.ILogger;

	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IServicePropertyListener = com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener;

	using StringOps = com.alvirel.ee.util.stringop.StringOperations;

	public class NewTransactionWatchman : ITransactionWatchman, IAgentRunnable, IServicePropertyListener, IBTDataLifecycleListener
	{
		/// <summary>
		/// Unbounded map from transaction identifier to the snapshot run needs to kill it later:
		/// startTime, multiThread, isContinuingTx and btContext.
		/// </summary>
		private readonly ADConcurrentHashMap<ITransactionIdentifier, NewTransactionInfo> monitoredTransactions = new ADConcurrentHashMap<ITransactionIdentifier, NewTransactionInfo>();
		/// <summary>
		/// Thread context to last-seen time in milliseconds, created in the constructor as a
		/// bounded map with a 10000 limit argument.
		/// </summary>
		private readonly ADConcurrentHashMap<ICurrentTransactionContext, ADLong> monitoredThreads;
		private const int PERIOD = 60;
		private const int DELAY = 60;

		public const string API_TRANSACTION_TIMEOUT_PROPERTY = "api-transaction-timeout-in-seconds";
		public const string THREAD_ACTIVITY_TIMEOUT_PROPERTY = "api-thread-activity-timeout-in-seconds";
		/// <summary>
		/// Defaults are in seconds; run multiplies the current values by 1000 before comparing them
		/// with clock differences.
		/// </summary>
		public const int API_TRANSACTION_TIMEOUT_DEFAULT = 30; //seconds
		public const int THREAD_ACTIVITY_TIMEOUT_DEFAULT = 5 * 60; //seconds
		/// <summary>
		/// Atomic holders let the property listener change a timeout while the scheduled run is
		/// reading it.
		/// </summary>
		private IAgentAtomicInteger apiTransactionTimeout;
		private IAgentAtomicInteger threadActivityTimeout;
		private readonly ITransactionCleaner transactionCleaner;
		private readonly IConfigManager configManager;

		public NewTransactionWatchman(ITransactionCleaner transactionCleaner, IConfigManager configManager, IAgentScheduledExecutorService scheduler, int apiTimeout, int threadActivityTimeout)
		{
			this.transactionCleaner = transactionCleaner;
			this.configManager = configManager;
			this.apiTransactionTimeout = new AgentAtomicIntegerImpl(apiTimeout);
			this.threadActivityTimeout = new AgentAtomicIntegerImpl(threadActivityTimeout);
			// Subscribes to both timeout properties of TransactionMonitoringService; changes
			// arrive in servicePropertyChanged.
			this.configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", new string[] { API_TRANSACTION_TIMEOUT_PROPERTY, THREAD_ACTIVITY_TIMEOUT_PROPERTY }, this);

			// The watchman is its own scheduled task: run first fires after 60 seconds and then 60
			// seconds after each previous run finishes.
			scheduler.scheduleWithFixedDelay(this, 60, 60, AgentTimeUnit.SECONDS);
			monitoredThreads = new BoundedConcurrentHashMap<ICurrentTransactionContext, ADLong>(10000, "TransactionMonitoringService", "NewTransactionWatchman-monitoredTransactions-limit");

		}

		public virtual void onTransactionMonitorHotDisable()
		{
			monitoredTransactions.clear();
			monitoredThreads.clear();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			//no-op
		}

		public virtual void addTransactionToWatchList(TransactionIdentificationContext transactionIdentificationContext, bool multiThread, bool isContinuingTx)
		{
			// Start time and BT context are captured now, on the calling thread, so the timeout is
			// measured from this call.
			monitoredTransactions.put(transactionIdentificationContext, new NewTransactionInfo(transactionIdentificationContext, multiThread, isContinuingTx, ClockUtils.getCurrentTime(), TransactionMonitoringService.getTransactionMonitor().getBTContext()));
		}

		public virtual void removeTransactionFromWatchList(ITransactionIdentifier transactionIdentifier)
		{
#pragma warning disable 612, 618
			monitoredTransactions.remove(transactionIdentifier);
#pragma warning restore 612, 618
		}

		internal virtual void resetTransactionFromWatchList(string oldTransactionId, string newTransactionId)
		{
			// One identifier object serves as the old key and, after reset, the new key. The
			// stored info and its original startTime carry over, so an id change does not restart
			// the timeout. An unwatched old id adds nothing.
			TransactionIdentifier oldTransactionIdentifier = new TransactionIdentifier(oldTransactionId, false);

#pragma warning disable 612, 618
			NewTransactionInfo transactionInfo = monitoredTransactions.remove(oldTransactionIdentifier);
#pragma warning restore 612, 618

			if (transactionInfo != null)
			{
				oldTransactionIdentifier.reset(newTransactionId, false);
				monitoredTransactions.put(oldTransactionIdentifier, transactionInfo);
			}
		}

		internal virtual void addThreadToWatchList(ICurrentTransactionContext currentThreadContext)
		{
			// Stores the time of this call; adding the same context again stores a newer time.
			monitoredThreads.put(currentThreadContext, new ADLong(ClockUtils.getCurrentTime()));
		}

		public virtual void removeThreadFromWatchList(ICurrentTransactionContext currentThreadContext)
		{
#pragma warning disable 612, 618
			monitoredThreads.remove(currentThreadContext);
#pragma warning restore 612, 618
		}

		public virtual void run()
		{
			// Nothing is cleaned while the agent's config channel is not registered and enabled;
			// entries wait for a later run.
			if (!configManager.getIConfigChannel().isRegisteredAndAgentEnabled())
			{
				return;
			}

			try
			{

				// A single timestamp for the whole pass, so every entry is aged against the same
				// moment.
				long now = ClockUtils.getCurrentTime();

				//cleanup threads
				if (monitoredThreads.Count > 0)
				{
					ADIterator<ICurrentTransactionContext> iterator = monitoredThreads.keySetIterator();
					while (iterator.hasNext())
					{
						ICurrentTransactionContext context = iterator.next();
						ADLong lastSeen = monitoredThreads.get(context);
						// Another thread may remove the key between the iterator and get, hence
						// the null check.
						if (lastSeen != null)
						{
							long? timeDiff = now - lastSeen.get();
							// Example: the 300-second default gives 300000 ms, so a context last
							// seen at 1000 is cleaned in a run where now exceeds 301000.
							long threshold = threadActivityTimeout.get() * 1000;
							if (timeDiff > threshold)
							{
								transactionCleaner.removeThreadFromTransaction(context);
								logger.Warn($"Remove Current Thread was not invoked, cleaning up thread's activity {context.getActivityName()}");
							}
						}
					}
				}

				if (monitoredTransactions.Count > 0)
				{
					ADIterator<ITransactionIdentifier> iterator = monitoredTransactions.keySetIterator();
					while (iterator.hasNext())
					{
						ITransactionIdentifier transactionIdentifier = iterator.next();
						NewTransactionInfo transactionInfo = monitoredTransactions.get(transactionIdentifier);
						if (transactionInfo == null)
						{
							continue;
						}
						// Example: the 30-second default gives 30000 ms, so a transaction started
						// at 10000 is killed in a run where now exceeds 40000. With the 60-second
						// schedule it can outlive the timeout by about one interval.
						if (now - transactionInfo.startTime > (apiTransactionTimeout.get() * 1000))
						{
							logger.Warn($"End Transaction was not invoked, cleaning up timedout transaction with  :{transactionInfo}");
							// Continuing and originating transactions go to different cleaner
							// calls; the originating call passes null for its two middle
							// arguments.
							if (transactionInfo.isContinuingTx)
							{
								transactionCleaner.killContinuingTransaction(transactionIdentifier, transactionInfo.multiThread, transactionInfo.btContext);
							}
							else
							{
								transactionCleaner.killOriginatingTransaction(transactionIdentifier, transactionInfo.multiThread, null, null, transactionInfo.btContext);
							}
						}
					}
				}
			}
			catch (Exception t)
			{
				// An exception ends this pass early but is logged here instead of leaving run.
				logger.Error(t, "Error while cleaning up long running transactions");
			}
		}

		public virtual int getApiTransactionTimeout()
		{
			return apiTransactionTimeout.get();
		}

		public virtual int getThreadActivityTimeout()
		{
			return threadActivityTimeout.get();
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			logger.Info($"Property {propertyName}, Value {newPropertyValue}");
			// A negative parse result is ignored and the old timeout stays. Zero is accepted and
			// makes every entry overdue at the next run. A property name matching neither constant
			// changes nothing.
			int parsed = StringOps.safeParseInteger(newPropertyValue);
			if (parsed >= 0)
			{
				if (propertyName.Equals(API_TRANSACTION_TIMEOUT_PROPERTY))
				{
					apiTransactionTimeout.set(parsed);
				}
				else if (propertyName.Equals(THREAD_ACTIVITY_TIMEOUT_PROPERTY))
				{
					threadActivityTimeout.set(parsed);
				}
			}
		}

		private readonly static ILogger logger = new LazyLogger("com.alvirel.tm.NewTransactionWatchman");

		/// <summary>
		/// Snapshot taken when a transaction is added to the watch list. ToString shows only the
		/// identification context, which is what the timeout warning logs.
		/// </summary>
		internal class NewTransactionInfo
		{
			internal TransactionIdentificationContext transactionIdentificationContext;
			internal bool multiThread;
			internal bool isContinuingTx;
			internal long startTime;
			internal IBTContext btContext;

			internal NewTransactionInfo(TransactionIdentificationContext transactionIdentificationContext, bool multiThread, bool continuingTx, long startTime, IBTContext btContext)
			{
				this.transactionIdentificationContext = transactionIdentificationContext;
				this.multiThread = multiThread;
				this.isContinuingTx = continuingTx;
				this.startTime = startTime;
				this.btContext = btContext;
			}
			public override string ToString()
			{
				return transactionIdentificationContext.ToString();
			}
		}
	}

}
