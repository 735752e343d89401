/*
 * Merges the call graphs of a transaction's snapshot segments into one graph by linking each child
 * segment to the async hand-off exit call in its parent. processAll drives a fixed sequence:
 * buildMaps walks every graph breadth-first, registering child sequence counters and the call
 * sites of async hand-offs; tryToAdoptOrphans then attaches segments that no exit call targets to
 * the nearest ancestor's call site; and removeDanglingAsyncCalls strips hand-offs whose target
 * segment never arrived. Data errors surface as CorruptDataException, which is only thrown while
 * building the maps, so on bad data no graph is changed. Elapsed time goes to the metric holder.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	/// <summary>
	/// This class converts a hierarchy of CallGraph-containing Snapshots into a single coherent CallGraph by
	/// embedding secondary graphs (i.e. graphs sent by snapshot child segments) into their parent call graphs.
	/// For this purpose, it matches target snapshot sequence counters in <seealso cref="CallElement.getExitCalls()"/>
	/// and <seealso cref="Snapshot.getSnapshotSequenceCounter()"/>.
	/// </summary>
	public class SnapshotCallGraphConsolidator : SnapshotCluster.Processor
	{
		/// <summary>
		/// Receives the consolidation time reported at the end of each processAll run.
		/// </summary>
		protected internal readonly SnapshotMetricHolder metricHolder;

		/// <summary>
		/// Nanosecond total added by recordProcessingTime and read, not reset, by processAll when
		/// reporting.
		/// </summary>
		private readonly AgentAtomicIntegerImpl summaryTimeNanos;

		private const string ROOT_SEGMENT_SEQUENCE_COUNTER = "";


		/* Constants copied from ADCallConfigResolver */
		private const string ASYNC_HANDOFF_EXIT_POINT_NAME1 = "ASYNC ACTIVITY";
		private const string ASYNC_HANDOFF_EXIT_POINT_NAME2 = "Async.Activity";


		/// <summary>
		/// Lazy logger shared by all instances of this class.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.SnapshotCallGraphConsolidator");

		/// <summary>
		/// The number of incomplete hand-offs, for statistics </summary>
		private int danglingHandOffCount;

		public SnapshotCallGraphConsolidator(SnapshotMetricHolder metricHolder)
		{
			this.metricHolder = metricHolder;
			summaryTimeNanos = new AgentAtomicIntegerImpl(0);
			danglingHandOffCount = 0;
		}

		/// <summary>
		/// No per-snapshot work is needed; all consolidation happens over the full list in
		/// processAll.
		/// </summary>
		public virtual Snapshot preProcess(Snapshot snapshot, bool isRoot)
		{
			return snapshot;
		}

		public virtual IList<Snapshot> processAll(IList<Snapshot> snapshots, Snapshot root)
		{
			// The timing covers the whole consolidation, including the case where it is aborted by
			// corrupt data.
			long start = currentTimeNanos();
			try
			{
				consolidateCallGraphs(snapshots, root);
			}
			catch (CorruptDataException e)
			{
				// The error is only logged and the list is still returned, with every graph
				// unchanged because nothing is modified before the maps are complete.
				logger.Warn($"{e.Message}");
			}
			long end = currentTimeNanos();
			int oldSummaryTime = summaryTimeNanos.get();
			// The nanosecond difference is narrowed to int; the log divides by 1000 to show
			// microseconds.
			int timeTaken = (int)(end - start);
			// The reported value is the earlier summary plus this run's time; this run's time is
			// not added to summaryTimeNanos.
			metricHolder.reportTrimmingTime(oldSummaryTime + timeTaken);
			logger.Debug($"Consolidated {snapshots.Count} CallGraphs in {timeTaken / 1000}+{oldSummaryTime / 1000} μs, " + $"eliminated {danglingHandOffCount} incomplete hand-offs, BTid={(root == null ? -1L : root.getTransactionId())}");
			return snapshots;
		}

		protected internal virtual long currentTimeNanos()
		{
			// Converts Stopwatch ticks to nanoseconds: with a frequency of 10,000,000 ticks per
			// second, each tick counts as 100 ns.
			return (long)(System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000.0 / System.Diagnostics.Stopwatch.Frequency));
		}

		protected internal virtual void recordProcessingTime(long timeNanos)
		{
			// The long is narrowed to int before it is accumulated into the shared counter.
			int time = (int)timeNanos;
			summaryTimeNanos.addAndGet(time);
		}

		/// <summary>
		/// Builds two maps. One maps snapshot sequence counters to CallSites with the exit calls, the other maps the
		/// segment's own snapshot sequence counters to every segment.
		/// It then iterates over all existing CallSites, and identifies the orphans, and attempts to associate them
		/// with their parent CallSites, stitching together the segments' call graphs in the process.
		/// </summary>
		/// <param name="allSnapshots"> all snapshots to be processed </param>
		private void consolidateCallGraphs(IList<Snapshot> allSnapshots, Snapshot root)
		{
			logger.Trace($"Consolidating CallGraphs for {allSnapshots.Count} segments");
			ADHashSet<string> childSeqCounters = new ADHashSet<string>();
			ADMap<string, CallSite> targetToCallSite = new ADHashMap<string, CallSite>();
			IList<CallElement> handOffSites = new List<CallElement>();
			buildMaps(childSeqCounters, targetToCallSite, handOffSites, allSnapshots, root);
			logger.Trace($"Found {handOffSites.Count} CallElements with async hand-offs");

			// calculate orphans before running the adoption process
			IList<string> orphans = new List<string>();
			ICollection<string> snapshotSequenceCounters = targetToCallSite.Keys;
			foreach (string segment in childSeqCounters)
			{
				if (!snapshotSequenceCounters.contains(segment))
				{
					orphans.Add(segment);
				}
			}
			logger.Trace($"Number of orphan segments is {orphans.Count}");
			// Orphans are adopted before dangling calls are removed; each adopted call targets a
			// counter in childSeqCounters, so the removal step keeps it.
			tryToAdoptOrphans(orphans, targetToCallSite);
			removeDanglingAsyncCalls(handOffSites, childSeqCounters);
		}

		private void buildMaps(ADHashSet<string> childSeqCounters, ADMap<string, CallSite> targetToCallSite, IList<CallElement> handOffSites, IList<Snapshot> allSnapshots, Snapshot root)
		{
			foreach (Snapshot s in allSnapshots)
			{
				string seqCounter = s.getSnapshotSequenceCounter();
				// The root is exempt from the counter checks and may have a null counter; every
				// other segment needs a unique one.
				if (s != root)
				{
					if (seqCounter == null)
					{
						throw new CorruptDataException("Non-root segments must have snapshot sequence counter, BTid=" + s.getTransactionId());
					}
					// A false result from add means the counter was already registered, which
					// aborts consolidation.
					if (!childSeqCounters.add(seqCounter))
					{
						throw new CorruptDataException("Found duplicate snapshot sequence counter [" + seqCounter + "]" + (root == null ? "" : " for BTid=" + root.getTransactionId()));
					}
				}
				// A segment without a graph or graph root is still registered as a child, but
				// contributes no call sites.
				if (s.getCallGraph() != null && s.getCallGraph().getRoot() != null)
				{
					traverseCallGraphAndCollectCallSites(seqCounter, s.getCallGraph().getRoot(), targetToCallSite, handOffSites);
				}
			}
		}

		private void traverseCallGraphAndCollectCallSites(string segmentSequenceCounter, CallElement root, ADMap<string, CallSite> targetToCallSite, IList<CallElement> handOffSites)
		{
			// The root segment uses the constant prefix; a child segment "3" requires its hand-off
			// targets to start with "3|".
			string snapshotPrefix = segmentSequenceCounter == null ? ROOT_SEGMENT_SEQUENCE_COUNTER : segmentSequenceCounter + "|";
			AlviRel.Utils.Collections.Queue<CallElement> queue = new ADArrayQueue<CallElement>();
			queue.add(root);
			// Breadth-first walk: children are queued as each element is taken, until peek returns
			// null.
			while (queue.peek() != null)
			{
				CallElement current = queue.poll();
				CallElement[] children = current.getChildren();
				if (!ArrayUtils.isEmpty(children))
				{
					queue.addAll(children);
				}

				SnapshotExitCall[] existingCalls = current.getExitCalls();
				if (!ArrayUtils.isEmpty(existingCalls))
				{
					// Ensures an element enters handOffSites once, even when it holds several
					// async hand-offs.
					bool foundCallSite = false;
					foreach (SnapshotExitCall exitCall in existingCalls)
					{
						string seqCounter = exitCall.getSnapshotSequenceCounter();
						if (seqCounter != null && isAsyncHandOff(exitCall))
						{
							// A hand-off must point below its own segment: segment "3" may target
							// "3|1" but not "4|1".
							if (!seqCounter.StartsWith(snapshotPrefix))
							{
								throw new CorruptDataException("Exit call sequence counter [" + seqCounter + "] seen within segment [" + segmentSequenceCounter + "]");
							}
							// A non-null result from put means another exit call already claimed
							// this target counter.
							if (targetToCallSite.put(seqCounter, new CallSite(current, exitCall)) != null)
							{
								throw new CorruptDataException("Multiple snapshot exit calls with the same target snapshot sequence" + $" counter [{seqCounter}] detected");
							}
							if (!foundCallSite)
							{
								handOffSites.Add(current);
								foundCallSite = true;
							}
						}
					}
				}
			}
		}

		private void tryToAdoptOrphans(IList<string> orphans, ADMap<string, CallSite> targetToCallSite)
		{
			foreach (string orphan in orphans)
			{
				// Walks up the counter hierarchy: orphan "1|2|3" tries "1|2", then "1", and stops
				// at the empty key, so it joins the nearest ancestor that has a call site.
				for (string parentPrefix = parentKey(orphan); parentPrefix.Length > 0; parentPrefix = parentKey(parentPrefix))
				{
					CallSite parentSite = targetToCallSite.get(parentPrefix);
					if (parentSite != null)
					{
						// An orphan with no ancestor call site is left unlinked.
						parentSite.accommodateTargetSegment(orphan);
						logger.Trace($"Created a new call site for {orphan}");
						break;
					}
				}
			}
		}

		private void removeDanglingAsyncCalls(IList<CallElement> handOffSites, ADHashSet<string> childSeqCounters)
		{
			foreach (CallElement callerWithAsyncCalls in handOffSites)
			{
				SnapshotExitCall[] existingCalls = callerWithAsyncCalls.getExitCalls();
				List<SnapshotExitCall> validCalls = new List<SnapshotExitCall>();
				// The exit-call array is rewritten only when at least one hand-off was dropped; an
				// empty result is stored as null.
				if (verifyCallTargets(existingCalls, validCalls, childSeqCounters))
				{
					if (validCalls.Count == 0)
					{
						callerWithAsyncCalls.setExitCalls(null);
					}
					else
					{
						SnapshotExitCall[] resultCalls = validCalls.ToArray();
						callerWithAsyncCalls.setExitCalls(resultCalls);
					}
				}
			}
		}

		private bool verifyCallTargets(SnapshotExitCall[] existingCalls, IList<SnapshotExitCall> validCalls, ADHashSet<string> childSeqCounters)
		{
			bool removed = false;
			foreach (SnapshotExitCall exitCall in existingCalls)
			{
				string seqCounter = exitCall.getSnapshotSequenceCounter();
				// Calls without a target counter and non-async calls are always kept.
				if (seqCounter == null || !isAsyncHandOff(exitCall))
				{
					validCalls.Add(exitCall);
					continue;
				}
				// An async hand-off survives only when its target segment is among the child
				// segments received.
				if (childSeqCounters.contains(seqCounter))
				{
					validCalls.Add(exitCall);
					continue;
				}
				removed = true;
				// The dropped call is detached from its call element and counted as a dangling
				// hand-off.
				exitCall.setCallElement(null);
				danglingHandOffCount++;
				logger.Trace($"No target for async hand-off [{seqCounter}]");
			}
			return removed;
		}

		protected internal virtual bool isAsyncHandOff(SnapshotExitCall exitCall)
		{
			// Async hand-offs are exit calls with a null type and one of the two async exit point
			// names.
			return exitCall.getType() == null && (ASYNC_HANDOFF_EXIT_POINT_NAME1.Equals(exitCall.getExitPointName()) || ASYNC_HANDOFF_EXIT_POINT_NAME2.Equals(exitCall.getExitPointName()));
		}

		private static string parentKey(string sequenceCounter)
		{
			int pos = sequenceCounter.LastIndexOf('|');
			// Drops the last "|" segment: "1|2|3" gives "1|2", and a counter without "|" gives the
			// empty string.
			return pos < 0 ? "" : sequenceCounter.Substring(0, pos);
		}

		/// <summary>
		/// Pairs a call element with one of its async exit calls, which serves as the template for
		/// adopting orphan segments.
		/// </summary>
		private class CallSite
		{
			private readonly CallElement caller;
			private readonly SnapshotExitCall existingCall;

			public CallSite(CallElement c, SnapshotExitCall snapshotExitCall)
			{
				caller = c;
				existingCall = snapshotExitCall;
			}

			public virtual void accommodateTargetSegment(string targetSequenceCounter)
			{
				// The new call is built from the existing one, with only the target sequence
				// counter changed.
				SnapshotExitCall newCall = new SnapshotExitCall(existingCall);
				newCall.setSnapshotSequenceCounter(targetSequenceCounter);
				SnapshotExitCall[] existingCalls = caller.getExitCalls();
				int length = existingCalls.Length;
				// The array is replaced by one a slot longer rather than modified in place, with
				// the new call last.
				SnapshotExitCall[] updatedCalls = new SnapshotExitCall[length + 1];
				Array.Copy(existingCalls, 0, updatedCalls, 0, length);
				updatedCalls[length] = newCall;
				caller.setExitCalls(updatedCalls);
			}
		}

		/// <summary>
		/// Only thrown while building the maps and caught in processAll.
		/// </summary>
		private class CorruptDataException : Exception
		{
			public CorruptDataException(string detailMessage) : base(detailMessage)
			{
			}
		}
	}
}
