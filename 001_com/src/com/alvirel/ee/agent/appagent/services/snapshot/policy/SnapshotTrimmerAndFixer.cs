/*
 * Drops short, uninteresting non-root segments from a snapshot before the base call-graph
 * consolidator handles the rest, and reports how many were dropped. preProcess decides per segment
 * and counts each trim in a shared atomic counter; processAll later reads that counter to report
 * trimmed versus total before delegating to the base processing.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;

	/// <summary>
	/// A snapshot trimmer and fixer should be used when only partial snapshots should be collected. it guarantees
	/// that all snapshots matching a trim condition would not be removed, such as snapshots with exit calls, with custom data etc.
	/// </summary>
	public class SnapshotTrimmerAndFixer : SnapshotCallGraphConsolidator
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.snapshot.SnapshotTrimmerAndFixer");

		private readonly int minimumSnapshotTime;
		private readonly AgentAtomicIntegerImpl trimCount;

		public SnapshotTrimmerAndFixer(SnapshotMetricHolder metricHolder, int timeLimit) : base(metricHolder)
		{
			this.minimumSnapshotTime = timeLimit;
			trimCount = new AgentAtomicIntegerImpl(0);
		}

		public override Snapshot preProcess(Snapshot snapshot, bool isRoot)
		{

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Evaluating segment [{snapshot.getSnapshotSequenceCounter()}] for BTid={snapshot.getTransactionId()}, latency={snapshot.getTimeTaken()}, isRoot={isRoot}");
			}
			long start = currentTimeNanos();
			try
			{
				// A segment is dropped only when it is not the root, its time taken is below the
				// configured limit and mustNotTrim finds nothing worth keeping; returning null
				// signals the drop. With a limit of 50, a non-root segment taking 20 with no
				// error, exit call or user data is dropped.
				if (!isRoot && snapshot.getTimeTaken() < minimumSnapshotTime && !mustNotTrim(snapshot))
				{
					if (logger.IsTraceEnabled)
					{
						logger.Trace($"Trimming segment [{snapshot.getSnapshotSequenceCounter()}]");
					}
					trimCount.incrementAndGet();
					return null;
				}
			}
			finally
			{
				// Sits in finally so processing time is recorded for kept and trimmed segments
				// alike, including the early null return.
				long endTime = currentTimeNanos();
				recordProcessingTime(endTime - start);
			}

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Keeping segment [{snapshot.getSnapshotSequenceCounter()}]");
			}
			return snapshot;
		}

		private bool mustNotTrim(Snapshot snapshot)
		{

			if (snapshot.isErrorOccurred() || snapshot.isEndSegment())
			{
				return true;
			}

			// Any exit call that is not an async hand-off keeps the segment; a segment whose only
			// exit calls are async hand-offs can still be trimmed.
			foreach (SnapshotExitCall exitCall in snapshot.getExitCallSummary().getExitCalls())
			{
				if (!isAsyncHandOff(exitCall))
				{
					return true;
				}
			}

			// if there's custom data
			if (snapshot.getCurrentSegmentData() != null && snapshot.getCurrentSegmentData().getUserData() != null && !snapshot.getCurrentSegmentData().getUserData().isEmpty())
			{
				return true;
			}

			return false;
		}

		public override IList<Snapshot> processAll(IList<Snapshot> snapshots, Snapshot root)
		{
			// Trimmed segments are no longer in the list, so the total adds them back: 3 trimmed
			// plus 7 remaining reports 3 out of 10.
			int decrement = trimCount.get();
			int totalSnapshots = decrement + snapshots.Count;
			metricHolder.reportTrimmingStats(decrement, totalSnapshots);

			if (logger.IsDebugEnabled && root != null)
			{
				logger.Debug($"Trimmed {decrement} segments out of {totalSnapshots} for BTid={root.getTransactionId()}");
			}

			return base.processAll(snapshots, root);
		}
	}

}
