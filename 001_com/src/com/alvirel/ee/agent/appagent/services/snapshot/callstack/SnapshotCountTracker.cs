/*
 * Limits and counts transaction snapshots and call-stack samples with atomic counters. In-flight
 * counts are raised by markSnapshotStarted and lowered by markSnapshotEnded, while per-minute
 * start counts only grow. isWithinLimits and canTakeSample decide whether a new snapshot or sample
 * may begin, and they set flags when a limit refuses one. resetPerMinuteCounters drains the
 * per-minute counts and passes them to SnapshotCounterReporter, which buffers the minutes in which
 * a limit was hit and emits a diagnostics event after a fixed number of minutes. A task scheduled
 * in start clears the half-second sample counter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{

	public class SnapshotCountTracker : ASnapshotCountTracker
	{

	  private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.SnapshotCountTracker");

	  /// <summary>
	  /// Interval in milliseconds handed to scheduleTask for the task that resets the half-second
	  /// sample counter.
	  /// </summary>
	  private const int PERIOD = 500;
	  protected internal readonly RequestSegmentDataReporter rsdReporter;

	  private readonly HalfSecondResetSampleCountTask resetSampleCountTask;
	  private readonly SnapshotCounterReporter snapReporter;
	  protected internal readonly IAgentAtomicInteger nTotalSnapshotsNow = new AgentAtomicIntegerImpl(0);
	  private readonly IAgentAtomicInteger nOrigSnapshotsNow = new AgentAtomicIntegerImpl(0);

	  protected internal readonly IAgentAtomicInteger nOrigSnapshotsStartedThisMin = new AgentAtomicIntegerImpl(0);
	  protected internal readonly IAgentAtomicInteger nContinuingSnapshotsStartedThisMin = new AgentAtomicIntegerImpl(0);
	  /// <summary>
	  /// Bounds bursts of sampling: canTakeSample raises it and HalfSecondResetSampleCountTask sets
	  /// it back to zero.
	  /// </summary>
	  private readonly IAgentAtomicInteger nSampleThisHalfSecond = new AgentAtomicIntegerImpl(0); // half sec, max
	  private readonly IAgentAtomicInteger nSampleThisMinute = new AgentAtomicIntegerImpl(0);
	  protected internal readonly IAgentAtomicInteger nForcedSnapshotsStartedThisMin = new AgentAtomicIntegerImpl(0);
	  private readonly IAgentAtomicInteger nTotalSnapshotsThisMinute = new AgentAtomicIntegerImpl(0);
	  /// <summary>
	  /// Set when a limit refuses a sample during the current minute; it is read and cleared when
	  /// that minute's numbers are reported.
	  /// </summary>
	  private readonly IAgentAtomicBoolean sampleLimitHitThisMin = new AgentAtomicBooleanImpl();
	  protected internal readonly IAgentAtomicBoolean snapLimitHitThisMin = new AgentAtomicBooleanImpl();

	  public SnapshotCountTracker(IAgentScheduledExecutorService scheduler, RequestSegmentDataReporter rsdReporter, ITransactionSnapshotService snapshotService, IEventGenerationService eventService) : base(scheduler, snapshotService, eventService)
	  {
		this.rsdReporter = rsdReporter;
		this.resetSampleCountTask = new HalfSecondResetSampleCountTask(this);
		this.snapReporter = new SnapshotCounterReporter(eventService);
	  }

	  /// <summary>
	  /// Runs base.start before scheduling the sample reset task. The method lock keeps two
	  /// concurrent start calls from interleaving those steps.
	  /// </summary>
	  [MethodImpl(MethodImplOptions.Synchronized)]
	  public override void start()
	  {
		base.start();
		scheduleTask(resetSampleCountTask, PERIOD, AgentTimeUnit.MILLISECONDS);
	  }


	  /// <summary>
	  /// Mark a snapshot has started. This should be called by a <seealso cref="TransactionSnapshotService"/> instance.
	  /// </summary>
	  public override void markSnapshotStarted(bool isOriginating, bool forceSnapshot)
	  {
		nTotalSnapshotsNow.incrementAndGet();
		// A forced snapshot is counted both as forced and as originating or continuing, so forced
		// starts are a subset of the other two counts.
		if (forceSnapshot)
		{
		  nForcedSnapshotsStartedThisMin.incrementAndGet();
		}

		if (isOriginating)
		{
		  nOrigSnapshotsNow.incrementAndGet();
		  nOrigSnapshotsStartedThisMin.incrementAndGet();
		}
		else
		{
		  nContinuingSnapshotsStartedThisMin.incrementAndGet();
		}

		logger.Debug(String.Format("Snapshot counts after snapshot start: {0}", this));
		// Each call lands in exactly one of the originating or continuing branches, so total
		// starts this minute equal the sum of both, unless a minute reset falls between the
		// increments.
		nTotalSnapshotsThisMinute.incrementAndGet();
	  }

	  /// <summary>
	  /// Mark a snapshot has ended. This should be called by a <seealso cref="TransactionSnapshotService"/> instance.
	  /// </summary>
	  public override void markSnapshotEnded(bool isOriginating)
	  {
		// Only the in-flight counts drop when a snapshot ends; the per-minute start counts stay
		// until resetPerMinuteCounters runs.
		nTotalSnapshotsNow.decrementAndGet();
		if (isOriginating)
		{
		  nOrigSnapshotsNow.decrementAndGet();
		}
		logger.Debug(String.Format("Snapshot counts after snapshot end: {0}", this));
	  }

	  public override int getInFlightSnapshotCount()
	  {
		return nTotalSnapshotsNow.get();
	  }

	  /// <summary>
	  /// Determine if we are within the limits for snapshot counts and the Snapshot Reporter queue.
	  /// </summary>
	  /// <param name="isOriginating"> indicates whether the snapshot is originating or not </param>
	  /// <param name="forceSnapshot"> indicates whether the snapshot is being forced or not </param>
	  /// <returns> true if the call can take a snapshot, false otherwise </returns>
	  public override bool isWithinLimits(bool isOriginating, bool forceSnapshot, ICurrentTransactionContext context)
	  {
		// When in dev mode we wish to ignore The limits
		if (context.isDevModeEnabled())
		{
		  return true;
		}

		// A forced snapshot checks only the forced per-minute quota and skips the queue and
		// concurrency checks. A refusal here returns before snapLimitHitThisMin is set.
		if (forceSnapshot)
		{
		  return nForcedSnapshotsStartedThisMin.get() < snapshotService.getMaxForcedSnapshotsPerMinute();
		}

		bool canTakeSnapshot;

		if (isOriginating)
		{
		  // An originating snapshot needs three things: room in the request-segment queue, fewer
		  // originating snapshots in flight than the originating maximum, and fewer originating
		  // starts this minute than the per-minute maximum.
		  canTakeSnapshot = !rsdReporter.isQueueLimitReached() && nOrigSnapshotsNow.get() < snapshotService.getMaxOriginatingConcurrentSnapshots() && nOrigSnapshotsStartedThisMin.get() < TransactionSnapshotService.getMaxSnapshotsPerMinute().get();
		}
		else
		{
		  // Continuing snapshots are limited against every snapshot in flight, using the sum of
		  // both concurrency maxima. For example, with 5 continuing and 10 originating allowed, a
		  // continuing snapshot is refused once 15 snapshots of either kind are running.
		  int totalConcurrentSnapsAllowed = snapshotService.getMaxContinuingConcurrentSnapshots() + snapshotService.getMaxOriginatingConcurrentSnapshots();
		  canTakeSnapshot = !rsdReporter.isQueueLimitReached() && nTotalSnapshotsNow.get() < totalConcurrentSnapsAllowed && nContinuingSnapshotsStartedThisMin.get() < snapshotService.getMaxContinuingSnapshotsPerMinute();
		  if (!canTakeSnapshot)
		  {
			logger.Debug($"Not allowing a continuing snap to start: rsdQueueAtLimit: {rsdReporter.isQueueLimitReached()} " +
			 $"nTotalSnapshotsNow < maxConcurrentSnapshots : {nTotalSnapshotsNow.get()} < {totalConcurrentSnapsAllowed} ?, " +
			 $"requestId: {context.getRequestGUID()}, callchain: {context.getCallerComponentList()}");
		  }
		}

		// The flag only moves from false to true here; resetPerMinuteCounters clears it when it
		// reports the minute.
		if (!canTakeSnapshot && !snapLimitHitThisMin.get())
		{
		  snapLimitHitThisMin.set(true);
		}

		return canTakeSnapshot;
	  }

	  /// <summary>
	  /// Determine if we are within the limits for sampling base on the max samples per minute and the max samples per half second.
	  /// </summary>
	  /// <returns> true if a sample can be taken, false otherwise </returns>
	  public override bool canTakeSample()
	  {
		int maxSamplesPerHalfSec = TransactionSnapshotService.getMaxSamplesPerHalfSecond();
		int maxSamplesPerMinute = TransactionSnapshotService.getMaxSamplesPerMinute();
		// Validate that we are not exceeding the minute and the half sec limits
		bool canTakeSample = nSampleThisHalfSecond.get() < maxSamplesPerHalfSec && nSampleThisMinute.get() < maxSamplesPerMinute && nSampleThisMinute.incrementAndGet() <= maxSamplesPerMinute && !(nSampleThisHalfSecond.incrementAndGet() > maxSamplesPerHalfSec);
		if (!canTakeSample)
		{
		  if (!sampleLimitHitThisMin.get())
		  {
			sampleLimitHitThisMin.set(true);
		  }
		  logger.Debug($"nSampleThisHalfSecond < maxSamplesPerHalfSecond {nSampleThisHalfSecond.get()} < {maxSamplesPerHalfSec} ? , nSampleThisMinute < maxSamplesPerMinute {nSampleThisMinute.get()} < {maxSamplesPerMinute} ?");
		}
		return canTakeSample;
	  }

	  protected internal override void resetAll()
	  {
		// Clears the in-flight counts, the half-second sample count, several per-minute start
		// counts, the reporter's buffered minutes and both limit flags.
		nSampleThisHalfSecond.set(0);
		nOrigSnapshotsNow.set(0);
		nTotalSnapshotsNow.set(0);
		nOrigSnapshotsStartedThisMin.set(0);
		nContinuingSnapshotsStartedThisMin.set(0);
		nTotalSnapshotsThisMinute.set(0);

		snapReporter.reset();
		sampleLimitHitThisMin.set(false);
		snapLimitHitThisMin.set(false);
	  }

	  protected internal override void resetPerMinuteCounters()
	  {
		// getAndSet reads and zeroes each counter in one atomic step, so a start that races the
		// reset is counted in either the old minute or the new one, never lost.
		int numOfOrigSnapsThisMin = nOrigSnapshotsStartedThisMin.getAndSet(0);
		int numOfContinuingSnapshotsThisMin = nContinuingSnapshotsStartedThisMin.getAndSet(0);
		logger.Debug(String.Format("nForcedSnapshotsStartedThisMin: {0}", nForcedSnapshotsStartedThisMin.get()));
		int numOfForcedSnapsThisMin = nForcedSnapshotsStartedThisMin.getAndSet(0);
		int numOfSamplesThisMin = nSampleThisMinute.getAndSet(0);
		int numOfSnapsThisMin = nTotalSnapshotsThisMinute.getAndSet(0);
		// In-flight counts are not reset here because those snapshots are still running. The limit
		// flags are cleared in the same call that reports them.
		snapReporter.reportMinuteNumbers(numOfOrigSnapsThisMin, numOfContinuingSnapshotsThisMin, numOfForcedSnapsThisMin, numOfSnapsThisMin, numOfSamplesThisMin, snapLimitHitThisMin.getAndSet(false), sampleLimitHitThisMin.getAndSet(false));
	  }

	  protected internal virtual int getOriginalSnapshotCount()
	  {
		return nOrigSnapshotsNow.get();
	  }

	  protected internal virtual int getOriginalSnapshotCountMin()
	  {
		return nOrigSnapshotsStartedThisMin.get();
	  }

	  protected internal virtual int getSnapshotCountMin()
	  {
		return nTotalSnapshotsThisMinute.get();
	  }

	  protected internal virtual int getForcedSnapshotCountMin()
	  {
		return nForcedSnapshotsStartedThisMin.get();
	  }

	  protected internal virtual int getContinuingSnapshotCountMin()
	  {
		return nContinuingSnapshotsStartedThisMin.get();
	  }

	  public override ISnapshotCountTracker switchStyle()
	  {
		// The replacement starts with zero counts, so the snapshots now in flight are not carried
		// over.
		stop();
		return new Pre3Dot6SnapshotCountTracker(scheduler, rsdReporter, snapshotService, eventService);
	  }

	  public override string ToString()
	  {
		StringBuilder sb = new StringBuilder(ReflectionUtilityCommon.getClassSimpleName(GetType()));
		// Used by the debug messages in markSnapshotStarted and markSnapshotEnded; it reports the
		// queue size and the snapshot counters, but not the sample counts.
		sb.Append(": Snapshot Reporter Queue size [").Append(rsdReporter.getQueueByteSize()).Append(" bytes], ");
		sb.Append("total concurrent snapshots [").Append(nTotalSnapshotsNow).Append("], ");
		sb.Append("originating concurrent snapshots [").Append(nOrigSnapshotsNow).Append("], ");
		sb.Append("originating snapshots this minute [").Append(nOrigSnapshotsStartedThisMin).Append("], ");
		sb.Append("continuing snapshots this minute [").Append(nContinuingSnapshotsStartedThisMin).Append("], ");
		sb.Append("nForcedSnapshotsStartedThisMin [" + nForcedSnapshotsStartedThisMin.get().ToString() + "]");
		return sb.ToString();
	  }

	  /// <summary>
	  /// Fills one slot per reported minute and, once every slot is filled, emits a single
	  /// diagnostics event listing the minutes in which a limit was hit.
	  /// </summary>
	  internal class SnapshotCounterReporter
	  {
		  private readonly IEventGenerationService eventService;

		private const int DEFAULT_INTERVAL_VALUE = 15;

		/// <summary>
		/// The slot count, and so the number of minutes covered by each event, comes from the
		/// system property alvirel.agent.snapshot.debug.event.interval and defaults to 15.
		/// </summary>
		private SnapCounterPacket[] packets = new SnapCounterPacket[SystemUtilsTranslateable.getIntProperty("alvirel.agent.snapshot.debug.event.interval", DEFAULT_INTERVAL_VALUE)];

		/// <summary>
		/// Next slot to fill; constructDetails and reset both return it to 0.
		/// </summary>
		private int packetIndex = 0;

		public SnapshotCounterReporter(IEventGenerationService eventService)
		{
		  this.eventService = eventService;
		}

		public virtual void reportMinuteNumbers(int numOfOrigSnapsThisMin, int numOfContinuingSnapshotsThisMin, int numOfForcedSnapsThisMin, int numOfSnapsThisMin, int numOfSamplesThisMin, bool snapLimitHit, bool sampleLimitHit)
		{
		  // A minute with no limit hit stores null, so constructDetails skips it.
		  if (snapLimitHit || sampleLimitHit)
		  {
			packets[packetIndex] = new SnapCounterPacket(numOfOrigSnapsThisMin, numOfContinuingSnapshotsThisMin, numOfForcedSnapsThisMin, numOfSnapsThisMin, numOfSamplesThisMin);
		  }
		  else
		  {
			logger.Debug("No limit hit, drop!");
			packets[packetIndex] = null;
		  }
		  packetIndex++;

		  // With 15 slots, the fifteenth call reaches this point. If limits were hit in slots 3
		  // and 7, the event details hold the keys "3" and "7". constructDetails also resets
		  // packetIndex, so reporting continues from slot 0 even when no event is sent.
		  if (packetIndex >= packets.Length)
		  {
			ADMap<string, string> details = constructDetails();
			if (details.Count > 0)
			{
			  eventService.addApplicationEvent(new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.ALVIREL_INTERNAL_DIAGNOSTICS, details, "Agent Diagnostics: Snapshot Counter"));
			}
		  }
		}

		private ADMap<string, string> constructDetails()
		{
		  // Keys are slot indices as strings and values are the packet text. Each collected slot
		  // is cleared so the next cycle starts empty.
		  ADMap<string, string> f = new ADHashMap<string, string>();
		  for (int i = 0; i < packets.Length; i++)
		  {
			SnapCounterPacket p = packets[i];
			if (p != null)
			{
			  packets[i] = null;
			  f.put(Convert.ToString(i), p.ToString());
			}
		  }

		  packetIndex = 0;

		  return f;
		}

		public virtual void reset()
		{
		  // Discards the buffered minutes without emitting an event.
		  for (int i = 0; i < packets.Length; i++)
		  {
			packets[i] = null;
		  }

		  packetIndex = 0;
		}

		/// <summary>
		/// Immutable copy of one minute's counts, kept only for its ToString text in the event
		/// details.
		/// </summary>
		private class SnapCounterPacket
		{
		  private readonly int numOfOrigSnapsThisMin;
		  private readonly int numOfForcedSnapsThisMin;
		  private readonly int numOfSnapsThisMin;
		  private readonly int numOfSamplesThisMin;
		  private readonly int numOfContinuingSnapshotsThisMin;

		  public SnapCounterPacket(int numOfOrigSnapsThisMin, int numOfContinuingSnapshotsThisMin, int numOfForcedSnapsThisMin, int numOfSnapsThisMin, int numOfSamplesThisMin)
		  {
			this.numOfOrigSnapsThisMin = numOfOrigSnapsThisMin;
			this.numOfForcedSnapsThisMin = numOfForcedSnapsThisMin;
			this.numOfSnapsThisMin = numOfSnapsThisMin;
			this.numOfSamplesThisMin = numOfSamplesThisMin;
			this.numOfContinuingSnapshotsThisMin = numOfContinuingSnapshotsThisMin;
		  }

		  public override string ToString()
		  {
			StringBuilder sb = new StringBuilder();
			sb.Append("numOfOrigSnapsThisMin=").Append(numOfOrigSnapsThisMin).Append(", numOfContinuingSnapshotsThisMin=").Append(numOfContinuingSnapshotsThisMin).Append(", numOfForcedSnapsThisMin=").Append(numOfForcedSnapsThisMin).Append(", numOfSnapsThisMin=").Append(numOfSnapsThisMin).Append(", numOfSamplesThisMin=").Append(numOfSamplesThisMin);
			return sb.ToString();
		  }
		}
	  }

	  /// <summary>
	  /// Scheduled in start; each run zeroes nSampleThisHalfSecond, which opens a new half-second
	  /// sampling window. As a nested class, it reads the tracker's private counter directly.
	  /// </summary>
	  internal class HalfSecondResetSampleCountTask : IAgentRunnable
	  {
		  private readonly SnapshotCountTracker tracker;

		internal HalfSecondResetSampleCountTask(SnapshotCountTracker tracker)
		{
			this.tracker = tracker;
		}

		  public virtual void run()
		  {
			tracker.nSampleThisHalfSecond.getAndSet(0);
		  }

	  }
	}

}
