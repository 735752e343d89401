using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;
using System.Threading;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.spi;


/**
   * Slow and stall transaction monitoring support
   */


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.stalls
{




	public class SlowAndStallRequestMonitor : IBTDataLifecycleListener
	{

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.SlowAndStallRequestMonitor");
        /// <summary>
        /// Floor in ms for the slow check interval, so very small thresholds do not make the
        /// checker run too often.
        /// </summary>
        private const int MIN_SLOW_REQUEST_CHECK_PERIOD = 100;
        /// <summary>
        /// Stall delay and interval are in seconds. The first stall check runs 60 s after
        /// construction, then every 10 s after each run ends.
        /// </summary>
        public const int STALL_CHECK_START_DELAY = 60;
        public const int SLOW_CHECK_START_DELAY = 10;
        public const int STALL_CHECK_INTERVAL = 10;

        private readonly IAgentScheduledExecutorService scheduler;
        private readonly IAgentScheduledFuture stallFuture;
        private readonly StallRequestMonitor stallMonitor;
        private readonly SlowRequestMonitor slowMonitor;
	    private readonly ADConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo> inflightTransactions;

        private IAgentScheduledFuture slowFuture;
	    /// <summary>
	    /// Stays 0 until setupSlowChecker receives a positive threshold.
	    /// </summary>
	    private readonly IAgentAtomicInteger slowRequestThreshold = new AgentAtomicIntegerImpl(0);
        private readonly PauseTransactionMonitoringAction action;


        public SlowAndStallRequestMonitor(IAgentScheduledExecutorService scheduler, int slowRequestThreshold, IBTThresholdCalculator thresholdCalculator, IConfigManager configManager, ITransactionSnapshotService snapshotService, IEventGenerationService eventService, IStaleCtcObserver staleCtcObserver)
		{

            var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            action = new PauseTransactionMonitoringAction(transactionMonitor, scheduler, eventService, configManager);
			// The map holds at most 2000 entries, and going past that calls the pause action. The
			// stall and slow monitors share this same map.
			inflightTransactions = new BoundedConcurrentHashMap<ICurrentTransactionContext, InflightTransactionInfo>(2000, BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED,
                    action, "TransactionMonitoringService", "SlowAndStallRequestMonitor-inflightTransactions-limit");


			this.scheduler = scheduler;

		    stallMonitor = new DotNetStallRequestMonitor(inflightTransactions, configManager, thresholdCalculator, snapshotService, staleCtcObserver);

		    var configChannel = configManager.getIConfigChannel();
            slowMonitor = new SlowRequestMonitor(inflightTransactions, configChannel, snapshotService);

		    // stall checking is done with a new background task and frequency as this can be set independently
            stallFuture = scheduler.scheduleWithFixedDelay(stallMonitor, STALL_CHECK_START_DELAY, STALL_CHECK_INTERVAL, AgentTimeUnit.SECONDS);
		    logger.Info("Stall Request checker setup");

            // This must run last because it uses the scheduler and slowMonitor assigned above.
            setupSlowChecker(slowRequestThreshold);
        }


        public virtual StallRequestMonitor getStallRequestMonitor()
        {
            return stallMonitor;
        }


        public virtual void onTransactionMonitorHotDisable()
        {
            //Since the TM is being disabled we want to cleanup the inflight transactions.
            if (AgentProperties.getInstance().isDotNet())
            {
                // On .NET each tracked context is cleaned up before the map is emptied, since
                // clearing alone would drop the entries without cleanup.
                var iter = inflightTransactions.keySetIterator();
                for (; iter.hasNext();)
                {
                    var context = iter.next();
                    var inflightTransaction = inflightTransactions.get(context);
                    TransactionMonitoringService.getTransactionMonitor().cleanup(context, inflightTransaction);
                }
            }
            // Clearing happens on every platform, and the pause action is reset after the map is
            // empty.
            inflightTransactions.clear();
            action.reset();
        }


        public virtual void onTransactionMonitorHotEnable()
        {
        }



        /// <summary>
        /// Record a transaction as an inflight transaction. It will either be removed via removeInflightTransaction when it completes, or monitored until it stalls </summary>
        /// <param name="context"> The (asynchronous) context, used to funnel TM activity to a particular BT. </param>
        /// <param name="transactionInfo"> Thread & timestamp </param>
        public virtual void addInflightTransaction(ICurrentTransactionContext context, InflightTransactionInfo transactionInfo)
		{
			// Only transactions flagged for in-flight slow detection are tracked, and removal uses
			// the same check.
			if (context.getTransaction().isDetectInflightSlow())
			{
			    inflightTransactions.put(context, transactionInfo);
			}
		}



		/// <summary>
		/// Remove a transaction from the inflight list </summary>
		/// <param name="context"> The (asynchronous) context, used to funnel TM activity to a particular BT. </param>
		public virtual void removeInflightTransaction(ICurrentTransactionContext context)
		{
		    if (context.getTransaction().isDetectInflightSlow())
		    {
		        inflightTransactions.remove(context);
		    }
		}

		/// <summary>
		/// stop background tasks that monitor inflight transactions (used in shutdown) </summary>
		public virtual void stopMonitors()
		{
		    // slowFuture is null while slow monitoring is off; stallFuture is always set by the
		    // constructor.
		    slowFuture?.cancel(true);
		    stallFuture.cancel(true);
		}

		/// <returns> true if the threshold for slow requests is non-zero, defaulting to false </returns>
		public virtual bool isSlowMonitoringEnabled()
		{
		    // A task exists only after a positive threshold was set, so this is false at zero or
		    // below.
		    return slowFuture != null;
		}


		/// <summary>
		/// Setup to check for slow requests.  Re-established with a new threshold when the threshold changes.
		/// A threshold of zero or less cancels the checker.
		/// The check interval is the threshold, but at least 100ms.
		/// </summary>
		/// <param name="val"> slow BT timelimit - similar to a response time threshold in the old world </param>
		public virtual void setupSlowChecker(int val)
		{
			//  we resetup the checker with a different timelimit. If the existing checker has not noticed
			//  it is no longer in use, it will just go away on it's own when it does.
			if (val > 0)
			{

				//if task already established and val not changed, just return, no need to change intervals
				if (slowFuture != null && val == slowRequestThreshold.get())
				{
					// Same threshold with a live task: the current schedule is kept.
					return;
				}

			    slowRequestThreshold.set(val);
				var checkInterval = slowRequestThreshold.get();

				//  delay at least 100ms
				if (val < MIN_SLOW_REQUEST_CHECK_PERIOD)
				{
					// For example, a 50 ms threshold is checked every 100 ms, but requests are
					// still judged against 50 ms.
					checkInterval = MIN_SLOW_REQUEST_CHECK_PERIOD;
				}

				if (slowFuture != null)
				{
					// The old task is cancelled before scheduling a new one, so at most one slow
					// checker is scheduled from here.
					slowFuture.cancel(false);
				}

				// The first check runs one interval after scheduling.
				slowFuture = scheduler.scheduleWithFixedDelay(slowMonitor, checkInterval, checkInterval, AgentTimeUnit.MILLISECONDS);
				logger.Info($"Slow Request checker setup to check for requests slower than {slowRequestThreshold.get()} ms, at interval {checkInterval} ms.");
            }
			else if (val <= 0 && slowFuture != null)
			{
				// The stored threshold keeps its last positive value, so a later identical
				// positive value schedules a new task because slowFuture is null.
				logger.Info("Slow threshold set to zero, cancelling slow request checker ");
                slowFuture.cancel(false);
                slowFuture = null;
            }
		}

		/// <summary>
		/// For statistics/monitoring
		/// </summary>
		public virtual InflightTransactionInfo getInflightTransactionInfo(ICurrentTransactionContext context)
		{
            return inflightTransactions.get(context);
		}

        public virtual int getNumTransactions()
		{
           // This count may lag concurrent adds and removes.
           return inflightTransactions.fastApproximateSize();
        }

        public virtual string[] getInflightTransactionNames()
        {
            var result = new List<string>();
            foreach (var info in inflightTransactions.getAllKeys())
            {
                var date = ClockUtilsHelper.millisToDefaultLocaleString(inflightTransactions.get(info).getStartTimeStamp());
                var name = info.getTransactionName();
                var record = name + " started at: " + date + " on thread " + ThreadUtil.getName(info.getOwnerThread());
                result.Add(record);
            }

            return CollectionHelper.collectionToArray(result, new string[result.Count]);
        }
    }
}
