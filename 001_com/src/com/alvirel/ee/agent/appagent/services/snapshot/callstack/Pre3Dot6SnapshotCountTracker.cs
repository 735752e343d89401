/*
 * Enforces snapshot limits with three atomic counters: snapshots in flight, originating snapshots
 * in flight, and snapshots started in the current minute. markSnapshotStarted and
 * markSnapshotEnded raise and lower the in-flight counts, while the per-minute counter only grows
 * until resetPerMinuteCounters clears it. isWithinLimits compares these counts against limits read
 * from the snapshot service and against the request-segment reporter's queue. Sampling is not
 * limited here, and switchStyle stops this tracker and replaces it with a SnapshotCountTracker.
 */
using System;
using System.Text;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.rsd;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.callstack
{

	public class Pre3Dot6SnapshotCountTracker : ASnapshotCountTracker
	{
	  private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.Pre3Dot6SnapshotCountTracker");

	  private readonly RequestSegmentDataReporter rsdReporter;
	  private readonly IAgentAtomicInteger nTotalSnapshotsNow = new AgentAtomicIntegerImpl(0);
	  private readonly IAgentAtomicInteger nOrigSnapshotsNow = new AgentAtomicIntegerImpl(0);
	  /// <summary>
	  /// Counts starts only; ending a snapshot does not lower it, so it holds the snapshots begun
	  /// since the last per-minute reset.
	  /// </summary>
	  private readonly IAgentAtomicInteger nSnapshotsStartedThisMin = new AgentAtomicIntegerImpl(0);

	  public Pre3Dot6SnapshotCountTracker(IAgentScheduledExecutorService scheduler, RequestSegmentDataReporter rsdReporter, ITransactionSnapshotService snapshotService, IEventGenerationService eventService) : base(scheduler, snapshotService, eventService)
	  {
		this.rsdReporter = rsdReporter;
	  }

	  /// <summary>
	  /// forceSnapshot is not used here, so a forced snapshot is counted like any other.
	  /// </summary>
	  public override void markSnapshotStarted(bool isOriginating, bool forceSnapshot)
	  {
		nTotalSnapshotsNow.incrementAndGet();
		if (isOriginating)
		{
		  nOrigSnapshotsNow.incrementAndGet();
		}
		nSnapshotsStartedThisMin.incrementAndGet();

		// The debug check keeps String.Format, and with it the ToString call on this tracker, from
		// running when debug logging is off.
		if (logger.IsDebugEnabled)
		{
		  logger.Debug(String.Format("Snapshot counts after snapshot start: {0}", this));
		}
	  }

	  public override void markSnapshotEnded(bool isOriginating)
	  {
		nTotalSnapshotsNow.decrementAndGet();
		if (isOriginating)
		{
		  nOrigSnapshotsNow.decrementAndGet();
		}
		if (logger.IsDebugEnabled)
		{
		  logger.Debug(String.Format("Snapshot counts after snapshot end: {0}", this));
		}
	  }

	  public override int getInFlightSnapshotCount()
	  {
		return nTotalSnapshotsNow.get();
	  }

	  public override bool canTakeSample()
	  {
		// Deprecated, no sample support in pre-3.6
		return true;
	  }

	  public override bool isWithinLimits(bool isOriginating, bool forceSnapshot, ICurrentTransactionContext context)
	  {
		// When in dev mode we wish to ignore The limits
		if (context.isDevModeEnabled())
		{
		  return true;
		}

		// All four conditions must hold, and forceSnapshot gives no exemption. The per-minute
		// count uses a strict less-than, while the in-flight counts use less-or-equal. For
		// example, with a concurrent maximum of 10 and 10 snapshots in flight, the call still
		// returns true.
		return nSnapshotsStartedThisMin.get() < TransactionSnapshotService.getMaxSnapshotsPerMinute().get() && nOrigSnapshotsNow.get() <= snapshotService.getMaxOriginatingConcurrentSnapshots() && nTotalSnapshotsNow.get() <= snapshotService.getMaxConcurrentSnapshots() && !rsdReporter.isQueueLimitReached();
	  }

	  protected internal override void resetAll()
	  {
		nTotalSnapshotsNow.set(0);
		nOrigSnapshotsNow.set(0);
		nSnapshotsStartedThisMin.set(0);
	  }

	  protected internal override void resetPerMinuteCounters()
	  {
		// The in-flight counters are left alone because those snapshots are still running, and
		// markSnapshotEnded will lower them.
		nSnapshotsStartedThisMin.set(0);
	  }

	  public override ISnapshotCountTracker switchStyle()
	  {
		// The new tracker starts every counter at zero, so snapshots still in flight are not
		// carried over to it.
		stop();
		return new SnapshotCountTracker(scheduler, rsdReporter, snapshotService, eventService);
	  }

	  public override string ToString()
	  {

		StringBuilder sb = new StringBuilder(ReflectionUtilityCommon.getClassSimpleName(GetType()));
		sb.Append(": currentMinuteSnapshotCount < maxSnapshotsPerMinute: ").Append(nSnapshotsStartedThisMin.get()).Append("<").Append(TransactionSnapshotService.getMaxSnapshotsPerMinute().get());
		sb.Append(", inflightSnapshotCount <= maxConcurrentSnapshots: ").Append(nTotalSnapshotsNow.get()).Append("<=").Append(snapshotService.getMaxConcurrentSnapshots());
		sb.Append(", originatingInflightSnapshotCount <= maxOriginatingConcurrentSnapshots").Append(nOrigSnapshotsNow.get()).Append("<=").Append(snapshotService.getMaxOriginatingConcurrentSnapshots());
		sb.Append(", rsdReporter.isQueueLimitReached(): ").Append(rsdReporter.isQueueLimitReached());
		return sb.ToString();
	  }
	}

}
