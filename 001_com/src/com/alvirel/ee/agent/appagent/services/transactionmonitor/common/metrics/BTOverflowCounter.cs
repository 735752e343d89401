/*
 * Counts business transactions and backend calls dropped for overflow and reports them
 * periodically. Callers record drops through incrementBTOverflowCount and reportBackendOverflow,
 * which fill two concurrent maps held in atomic references. Backend drops also feed a summed
 * metric that is created on first use. A scheduled EventReporter swaps each map for an empty one,
 * sends the transaction drops as a warning diagnostics event covering the time since the previous
 * run, and logs the backend drops. Reports start every 60 seconds, move to every 300 seconds after
 * 15 fast runs, and return to 60 seconds whenever onBTCleanup is called.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.controller.events;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.events;
using com.alvirel.ee.events.translate;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using System.Runtime.CompilerServices;
using AgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class BTOverflowCounter
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BTOverflowCounter");

		/// <summary>
		/// Seconds; the scheduler is given AgentTimeUnit.SECONDS.
		/// </summary>
		public const long FAST_EVENT_REPORT_INTERVAL = 60;

		public const long SLOW_EVENT_REPORT_INTERVAL = 300;

		/// <summary>
		/// At the 60-second rate, the switch to the slow rate happens on the 15th run, about 15
		/// minutes after the schedule starts.
		/// </summary>
		public const long NUM_OF_FAST_EVENTS_BEFORE_SLOWING_DOWN = 15;

		/// <summary>
		/// Compared with an approximate map size using &lt;=, so a map can reach 51 keys before it
		/// counts as over the limit.
		/// </summary>
		public const int MAX_OVERFLOWS_MONITORED = 50;

		/// <summary>
		/// Shared key under which every backend beyond the limit is counted.
		/// </summary>
		public const string EXIT_OVERFLOW_GENERIC_BUCKET = "ExitOverflow-Generic Bucket";

		private readonly IEventGenerationService eventService;

		private readonly IMetricHandler metricService;

		private readonly IControllerTimeSkewHandler skewHandler;

		private readonly IAgentScheduledExecutorService globalScheduler;

		private IMetricAggregator exitOverflowCounter;

		private AgentRawMetricIdentifier exitOverflowMetricId;

		/// <summary>
		/// Start of the current reporting window; each EventReporter run moves it to that run's
		/// timestamp.
		/// </summary>
		private long startTimestamp;

		private IAgentScheduledFuture eventFuture;

		/// <summary>
		/// Held in atomic references so a report can swap in a fresh map in one step while
		/// recording threads keep writing.
		/// </summary>
		private readonly IAgentAtomicReference<ADConcurrentHashMap<string, DroppedTransaction>> btDroppedMap = new AgentAtomicReferenceImpl<ADConcurrentHashMap<string, DroppedTransaction>>(null);

		private readonly IAgentAtomicReference<ADConcurrentHashMap<string, DroppedBackend>> exitDroppedMap = new AgentAtomicReferenceImpl<ADConcurrentHashMap<string, DroppedBackend>>(null);


		public BTOverflowCounter(IMetricHandler metricService, EventHandler eventHandler, IConfigManager configManager, IAgentSchedulerManager schedulerManager)
		{
			this.eventService = eventHandler.getEventService();
			this.skewHandler = configManager.getIConfigChannel().getSkewHandler();
			this.metricService = metricService;
			this.globalScheduler = schedulerManager.getAgentGlobalScheduler();
			btDroppedMap.set(new ADConcurrentHashMap<string, DroppedTransaction>());
			exitDroppedMap.set(new ADConcurrentHashMap<string, DroppedBackend>());
			// The first run is scheduled one full interval (60 seconds) after construction.
			resetReportingInterval(FAST_EVENT_REPORT_INTERVAL);
			startTimestamp = getTimestamp();
		}

		/// <summary>
		/// Synchronized so concurrent first callers create the aggregator once; if creation fails,
		/// exitOverflowCounter stays null and the next call tries again.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		protected internal virtual void createExitOverflowMetric()
		{
			if (exitOverflowCounter == null)
			{
				// Values add up within a period and across time rollups (SUM), with INDIVIDUAL
				// cluster rollup.
				exitOverflowMetricId = new AgentRawMetricIdentifier("Agent|Discovered Backends|Unmonitored Calls per Minute", MetricAggregatorType.SUM, MetricTimeRollupType.SUM, MetricClusterRollupType.INDIVIDUAL, MetricHoleHandlingType.REGULAR_COUNTER);
				try
				{
					exitOverflowCounter = metricService.getAggregatorFactory().safeGetAggregator(exitOverflowMetricId);
				}
				catch (MetricReporterTypeMismatchException e)
				{
					logger.Error(e, "Error creating Exit overflow metric. Not reporting overflow BTs.");
				}
				catch (MetricOverflowException e)
				{
					logger.Error(e, "Error creating Exit overflow metric. Not reporting overflow BTs.");
				}
			}
		}

		public virtual void onBTCleanup()
		{
			logger.Info("Transactions cleanup detected. Resetting overflow transaction timer.");
			// A new reporter replaces the current one, so the fast-run count restarts at zero.
			resetReportingInterval(FAST_EVENT_REPORT_INTERVAL);
		}

		protected internal virtual void resetReportingInterval(long interval)
		{
			if (eventFuture != null)
			{
				// cancel(false) lets a run already in progress finish; this method is also called
				// from inside such a run when switching to the slow rate.
				eventFuture.cancel(false);
			}
			// Each schedule gets its own reporter carrying the interval, which is how run knows
			// whether it is on the fast rate.
			EventReporter eventReporter = new EventReporter(this, interval);

			eventFuture = globalScheduler.scheduleAtFixedRate(eventReporter, interval, interval, AgentTimeUnit.SECONDS);
		}

		public virtual void reportBackendOverflow(string cacheableName, ExitCallInfo exitCallInfo)
		{
			createExitOverflowMetric();
			// Once more than 50 backend names are tracked, further names are folded into the
			// generic bucket; for example, a 52nd distinct name is counted under
			// EXIT_OVERFLOW_GENERIC_BUCKET.
			if (!isWithinExitOverflowLimits())
			{
				cacheableName = EXIT_OVERFLOW_GENERIC_BUCKET;
			}
			DroppedBackend backendDropped = exitDroppedMap.get().get(cacheableName);
			if (backendDropped == null)
			{
				// The entry keeps the first ExitCallInfo seen for its key, which must be non-null
				// because the constructor reads from it.
				backendDropped = new DroppedBackend(cacheableName, exitCallInfo);
				exitDroppedMap.get().put(cacheableName, backendDropped);
			}
			// The entry starts at 0, so this increment makes the first drop count as 1.
			backendDropped.count.incrementAndGet();
			// Metric reporting is skipped while the aggregator could not be created, but the map
			// count still rises.
			if (exitOverflowCounter != null)
			{
				exitOverflowCounter.report(1);
			}
		}

		public virtual int getExitOverflowCount(string backendName)
		{
			// Reads the current window only; the lookup result is used without a null check, so
			// the name must have been recorded since the last report swapped the map.
			return exitDroppedMap.get().get(backendName).count.get();
		}

		public virtual bool isWithinBTOverflowLimits()
		{
			return btDroppedMap.get().fastApproximateSize() <= MAX_OVERFLOWS_MONITORED;
		}

		public virtual bool isWithinExitOverflowLimits()
		{
			return exitDroppedMap.get().fastApproximateSize() <= MAX_OVERFLOWS_MONITORED;
		}

		public virtual void incrementBTOverflowCount(string btName, BusinessTransactionType? type)
		{
			// Joins name and type text with no separator, and a null type adds nothing; for
			// example, "orders" with no type is keyed "orders".
			string key = btName + (type == null ? "" : type.ToString());
			DroppedTransaction dropped = btDroppedMap.get().get(key);
			// A new entry is stored without calling incrementCount; only repeat drops increment.
			if (dropped == null)
			{
				dropped = new DroppedTransaction(btName, type);
				btDroppedMap.get().put(key, dropped);
			}
			else
			{
				dropped.incrementCount();
			}

			if (logger.IsDebugEnabled)
			{
				ILogger logger = BTOverflowCounter.logger;
				ILogger.DebugLogInterpolatedStringHandler logInterpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(36, 2, logger, out bool enabled);
				if (enabled)
				{
					logInterpolatedStringHandler.AppendLiteral("Unmonitored Transaction [");
					logInterpolatedStringHandler.AppendFormatted(key);
					logInterpolatedStringHandler.AppendLiteral("], count [");
					logInterpolatedStringHandler.AppendFormatted(dropped.getCount());
					logInterpolatedStringHandler.AppendLiteral("]");
				}
				logger.Debug(logInterpolatedStringHandler);
			}
		}

		public virtual int getBTOverflowCount(string btName, BusinessTransactionType? type)
		{
			// Builds the same key as incrementBTOverflowCount and, like getExitOverflowCount,
			// needs the entry to exist in the current window.
			return btDroppedMap.get().get(btName + (type == null ? "" : type.ToString())).getCount().get();
		}

		protected internal virtual long getTimestamp()

		{
			// Falls back to 0 when there is no skew handler or it has no snapshot yet, so event
			// times can be 0.
			if (skewHandler != null)
			{
				ControllerTimeSkewSnapshot skewSnapshot = skewHandler.getTimeSkewSnapshot();
				if (skewSnapshot != null)
				{
					return skewSnapshot.adjustForSkew(ClockUtils.getCurrentTime());
				}
			}
			return 0;
		}

		internal class EventReporter : IAgentRunnable
		{

			private readonly BTOverflowCounter btOverflowCounter;

			/// <summary>
			/// Runs completed by this reporter; it is reset only by creating a new reporter.
			/// </summary>
			private int numOfTimes;

			private long interval;

			internal EventReporter(BTOverflowCounter btOverflowCounter, long interval)
			{
				this.btOverflowCounter = btOverflowCounter;
				this.interval = interval;
			}

			public virtual void run()
			{
				// Swapping before reading means drops recorded during the report land in the new
				// map and are reported on the next run.
				ADConcurrentHashMap<string, DroppedTransaction> tempMap = btOverflowCounter.btDroppedMap.getAndSet(new ADConcurrentHashMap<string, DroppedTransaction>());

				long currentTime = btOverflowCounter.getTimestamp();
				if (!tempMap.isADCHMEmpty())
				{
					ADMap<string, DroppedTransaction> dropped = BTOverflowCounterHelper.toRegularMap(tempMap);
					ADMap<string, string> eventMsg = EventEncoderFactory.getEncoderFactory().getBTOverflowDataEncoder().encodeEventData(new BTOverflowEventDetails(dropped));
					if (logger.IsDebugEnabled)
					{
						ILogger logger = BTOverflowCounter.logger;
						ILogger.DebugLogInterpolatedStringHandler logInterpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(35, 1, logger, out bool enabled);
						if (enabled)
						{
							logInterpolatedStringHandler.AppendLiteral("Reporting unmonitored transactions:");
							logInterpolatedStringHandler.AppendFormatted(eventMsg);
						}
						logger.Debug(logInterpolatedStringHandler);
					}
					// The event spans from the previous run's timestamp, or from construction, to
					// now.
					AgentEventData @event = new AgentEventData(btOverflowCounter.startTimestamp, NotificationSeverity.WARN, EventType.AGENT_DIAGNOSTICS, eventMsg, "OVERFLOW_BT");
					@event.setEndTime(currentTime);
					@event.setSubType("OVERFLOW_BT");
					btOverflowCounter.eventService.addApplicationEvent(@event);
				}
				// Advanced even when nothing was reported, so each event covers only the latest
				// window.
				btOverflowCounter.startTimestamp = currentTime;

				numOfTimes++;
				// Only a fast-rate reporter switches; the slow reporter keeps running until
				// onBTCleanup replaces it.
				if (interval == BTOverflowCounter.FAST_EVENT_REPORT_INTERVAL && numOfTimes >= BTOverflowCounter.NUM_OF_FAST_EVENTS_BEFORE_SLOWING_DOWN)
				{
					btOverflowCounter.resetReportingInterval(BTOverflowCounter.SLOW_EVENT_REPORT_INTERVAL);
				}
				// Backend drops are only logged, after the BT event and any rate change.
				dumpExitMap();
			}

			private void dumpExitMap()
			{
				ADConcurrentHashMap<string, DroppedBackend> tempMap = btOverflowCounter.exitDroppedMap.getAndSet(new ADConcurrentHashMap<string, DroppedBackend>());

				// The map has already been replaced at this point, so backend counts restart every
				// run whether or not anything is logged.
				if (tempMap.Count > 0)
				{
					BTOverflowCounter.logger.Info("Dropped Backends:");
					foreach (DroppedBackend dropped in tempMap.getAllValues())
					{
						BTOverflowCounter.logger.Info(dropped.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Tracks one dropped backend key with a thread-safe counter, plus the identifying
		/// properties and exit type taken from its first ExitCallInfo.
		/// </summary>
		private class DroppedBackend
		{

			internal string key;
			internal AgentAtomicInteger count;
			internal ADMap<string, string> identifyingProperties;

			private TransactionExitPointType? exitType;

			public DroppedBackend(string cachebleName, ExitCallInfo exitCallInfo)
			{
				key = cachebleName;
				identifyingProperties = exitCallInfo.getIdentifyingProperties();
				exitType = exitCallInfo.getExitPointType();
				count = new AgentAtomicIntegerImpl(0);
			}

			public override string ToString()
			{
				return "DroppedBackend{" +
					"key='" + key + '\'' +
					", count=" + count +
					", identifyingProperties=" + identifyingProperties +
					", exitType=" + exitType + '}';
			}
		}
	}
}
