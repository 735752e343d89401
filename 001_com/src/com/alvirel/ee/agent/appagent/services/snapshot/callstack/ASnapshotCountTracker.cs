/*
 * Tracks how many call-graph snapshots are running and whether new ones may start. Subclasses
 * supply the counting and limit checks, and this base class adds periodic resets and a
 * rate-limited diagnostic event. start schedules two fixed-rate tasks on the shared scheduler:
 * every 60 seconds the per-minute counters and the minute flag are cleared, and every 15 minutes
 * the event-sent flag is cleared. isWithinLimits(context) refuses while the scheduler-capacity
 * flag is set; otherwise it defers to the subclass check, and on a refusal it records the minute
 * and may send an event. stop cancels every future that scheduleTask recorded.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
	using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;
	using AgentEventData = com.alvirel.ee.events.AgentEventData;
	using EventType = com.alvirel.ee.controller.api.constants.EventType;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;
	using IAgentAtomicBoolean = com.alvirel.ee.util.spi.IAgentAtomicBoolean;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IAgentScheduledFuture = com.alvirel.ee.util.spi.IAgentScheduledFuture;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using ILogger = AlviRel.Log.ILogger;


	/// <summary>
	/// Abstract class for snapshot count trackers
	/// </summary>
	public abstract class ASnapshotCountTracker : ISnapshotCountTracker
	{
		public abstract void markSnapshotStarted(bool isOriginating, bool forceSnapshot);

		public abstract void markSnapshotEnded(bool isOriginating);

		public abstract int getInFlightSnapshotCount();

		public abstract bool isWithinLimits(bool isOriginating, bool forceSnapshot, ICurrentTransactionContext context);

		public abstract bool canTakeSample();

		public abstract ISnapshotCountTracker switchStyle();

		/// <summary>
		/// Resets all counters and caches
		/// </summary>
		protected internal abstract void resetAll();

		/// <summary>
		/// Resets per minute counters
		/// </summary>
		protected internal abstract void resetPerMinuteCounters();

		private static ILogger logger = new LazyLogger("com.alvirel.snapshot.ASnapshotCountTracker");

		/// <summary>
		/// Futures added by scheduleTask, kept so stop can cancel them. start and stop are
		/// synchronized on the instance while they touch this list.
		/// </summary>
		private readonly IList<IAgentScheduledFuture> taskFutures = new List<IAgentScheduledFuture>();

		/// <summary>
		/// A flag to indicate if snapshot scheduler is filled to capacity
		/// including both snapshot batches and future qeue
		/// </summary>
		private readonly com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl snapshotSchedulerCapacityReached = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl();

		public ASnapshotCountTracker(IAgentScheduledExecutorService scheduler, ITransactionSnapshotService snapshotService, IEventGenerationService eventService)
		{
			// The helper tasks only keep a reference to this tracker. Nothing runs until start
			// schedules them, so creating them before the fields below are assigned is harmless.
			limitReachedEventTracker = new LimitReachedEventTracker(eventService, this);
			resetCountersTask = new MinutelyResetCountersTask(this);
			resetSendEventTask = new QuarterHourlyResetSendEventTask(this);
			this.scheduler = scheduler;
			this.snapshotService = snapshotService;
			this.eventService = eventService;
		}

		internal class QuarterHourlyResetSendEventTask : IAgentRunnable
		{
			private readonly ASnapshotCountTracker tracker;

			internal QuarterHourlyResetSendEventTask(ASnapshotCountTracker tracker)
			{
				this.tracker = tracker;
			}

			public virtual void run()
			{
				// Clearing the flag lets the next refusal send a new event, so outside of reset at
				// most one event goes out per quarter-hour period.
				tracker.limitReachedEventTracker.resetEventSentFlag();
			}
		}

		internal class MinutelyResetCountersTask : IAgentRunnable
		{
			private readonly ASnapshotCountTracker tracker;

			internal MinutelyResetCountersTask(ASnapshotCountTracker tracker)
			{
				this.tracker = tracker;
			}

			public virtual void run()
			{
				// Clears the one-minute flag first, so a refusal in the new minute is counted once
				// more, and then clears the subclass's own per-minute counters.
				tracker.limitReachedEventTracker.resetPerMinuteLimitCounter();
				tracker.resetPerMinuteCounters();
			}
		}

		/// <summary>
		/// Track limit reach events
		/// </summary>
		internal class LimitReachedEventTracker
		{

			/// <summary>
			/// Number of distinct minutes with at least one refusal, counted since the last event
			/// was sent.
			/// </summary>
			private readonly IAgentAtomicInteger nMinLimitsReached = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl(0);
			/// <summary>
			/// Set by the first refusal of a minute and cleared by the minutely task, so several
			/// refusals in the same minute add only 1 to nMinLimitsReached.
			/// </summary>
			private readonly IAgentAtomicBoolean hasReachedLimitInThisMinute = new com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl(false);
			private volatile bool isEventSent;
			private readonly IEventGenerationService eventService;
			private readonly ASnapshotCountTracker snapshotCountTracker;

			internal LimitReachedEventTracker(IEventGenerationService eventService, ASnapshotCountTracker snapshotCountTracker)
			{
				this.eventService = eventService;
				this.snapshotCountTracker = snapshotCountTracker;
			}

			public virtual void markLimitReached()
			{
				// The plain get avoids an atomic write once the flag is already set. The getAndSet
				// makes sure only one of several racing threads increments the counter. Example:
				// three refusals within one minute raise the count by 1.
				if (!hasReachedLimitInThisMinute.get() && !hasReachedLimitInThisMinute.getAndSet(true))
				{
					nMinLimitsReached.incrementAndGet();
				}
				// Called on every refusal, but it does nothing while an event has already been
				// sent in this period.
				sendEvent();
			}

			public virtual void resetPerMinuteLimitCounter()
			{
				hasReachedLimitInThisMinute.set(false);
			}

			public virtual void resetEventSentFlag()
			{
				isEventSent = false;
			}

			public virtual void reset()
			{
				hasReachedLimitInThisMinute.set(false);
				nMinLimitsReached.set(0);
				isEventSent = false;
			}

			/// <summary>
			/// Send event for call graph limit once in LIMIT_CHECK_EVENT_PERIOD_IN_MIN minutes.
			/// </summary>
			private void sendEvent()
			{
				if (!isEventSent)
				{
					// The count is read and zeroed before the event is built. Example: the first
					// refusal after start reports 1. Refusals in minutes 3 and 7 raise the count
					// to 2. After the 15-minute reset, a refusal in minute 16 adds 1 and reports
					// 3.
					int @int = nMinLimitsReached.get();
					nMinLimitsReached.set(0);
					isEventSent = true;
					// Concatenation embeds the tracker's string form, so the message shows
					// whatever ToString gives for the current subclass.
					string msg = "Global callgraph limit reached " + @int + " times in last " + LIMIT_CHECK_EVENT_PERIOD_IN_MIN + " minutes." + " Limit trackers for current minute: " + snapshotCountTracker;
					AgentEventData eventData = new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.ALVIREL_INTERNAL_DIAGNOSTICS, null, msg);
					eventData.setSubType("SNAPSHOT_COUNTER");
					eventService.addApplicationEvent(eventData);
					logger.Info(msg);
				}
			}
		}

		/// <summary>
		/// Interval in seconds at which the number of snapshot starts should be checked.
		/// </summary>
		private const int LIMIT_CHECK_COUNTER_PERIOD_IN_SEC = 60;

		/// <summary>
		/// Interval in minutes at which the event should be sent.
		/// </summary>
		private const int LIMIT_CHECK_EVENT_PERIOD_IN_MIN = 15;

		/// <summary>
		/// timer metric is reported in seconds
		/// </summary>
		private const long SECONDS_IN_MINUTE = 60;

		private readonly LimitReachedEventTracker limitReachedEventTracker;

		protected internal readonly IAgentScheduledExecutorService scheduler;

		protected internal readonly IEventGenerationService eventService;

		protected internal readonly ITransactionSnapshotService snapshotService;

		/// <summary>
		/// task for minutely reset counters
		/// </summary>
		private readonly IAgentRunnable resetCountersTask;

		/// <summary>
		/// task for resetting QuarterHourlyResetSendEventTask
		/// so that we can send the event next time
		/// </summary>
		private readonly IAgentRunnable resetSendEventTask;

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void start()
		{
			// Passes 60 seconds for the counter reset and 15 × 60 = 900 seconds for the event
			// flag. scheduleTask uses the period as the initial delay too, so neither task runs
			// immediately.
			this.scheduleTask(resetCountersTask, SECONDS_IN_MINUTE, AgentTimeUnit.SECONDS);
			this.scheduleTask(resetSendEventTask, LIMIT_CHECK_EVENT_PERIOD_IN_MIN * SECONDS_IN_MINUTE, AgentTimeUnit.SECONDS);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void stop()
		{
			// Each future is cancelled and the list is then cleared, so a later start begins with
			// only the new futures.
			foreach (IAgentScheduledFuture f in taskFutures)
			{
				f.cancel(true);
			}
			this.taskFutures.Clear();
			logger.Debug($"Stopped tasks running as part of {ReflectionUtilityCommon.getClassSimpleName(this.GetType())}");
		}

		public void markSnapshotStarted(ICurrentTransactionContext context)
		{
			// A transaction that is not a continuation counts as originating. mustTakeSnapshot is
			// passed through as the force flag.
			markSnapshotStarted(!context.isContinuingTransaction(), context.mustTakeSnapshot());
		}

		public void markSnapshotEnded(ICurrentTransactionContext context)
		{
			markSnapshotEnded(!context.isContinuingTransaction());
		}

		public bool isWithinLimits(ICurrentTransactionContext context)
		{
			// A refusal for capacity returns before markLimitReached, so it is neither counted in
			// nMinLimitsReached nor reported in an event.
			if (snapshotSchedulerCapacityReached.get())
			{
				logger.Debug("SnapshotCountTracker is over limit due to snapshot scheduler reaching its bounded capacity");
				return false;
			}
			bool isWithinLimit = isWithinLimits(!context.isContinuingTransaction(), context.mustTakeSnapshot(), context);
			if (!isWithinLimit)
			{
				limitReachedEventTracker.markLimitReached();
				logger.Debug($"Global snapshot limit reached for this minute, not starting snapshots. {this}");
			}
			return isWithinLimit;
		}

		/// <summary>
		/// The flag stays as given until it is set again. While it is true, every isWithinLimits
		/// call returns false.
		/// </summary>
		public virtual void setIsCapacityReached(bool value)
		{
			snapshotSchedulerCapacityReached.set(value);
			logger.Debug("Setting SanpshotCountTracker limit since snapshot scheduler has reached its bounded capacity");
		}

		/// <summary>
		/// Clears the event-tracker state and the subclass counters. It leaves the capacity flag
		/// and the scheduled tasks untouched.
		/// </summary>
		public void reset()
		{
			limitReachedEventTracker.reset();
			resetAll();
		}

		public virtual IAgentScheduledFuture scheduleTask(IAgentRunnable task, long period, AgentTimeUnit? unit)
		{
			// The same value is used for the initial delay and the period, and the returned future
			// is also recorded for stop.
			IAgentScheduledFuture future = scheduler.scheduleAtFixedRate(task, period, period, unit);
			taskFutures.Add(future);
			return future;
		}
	}
}
