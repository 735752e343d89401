/*
 * Tracks the lifecycle of every segment origin token announced within one server transaction, so
 * that unfinished work can be reported later. Each token has a History whose state moves from
 * checked-in to checked-out, running and expired, and per-thread clones run alongside that main
 * path. Every transition goes through the synchronized recordTransition, which both guards and
 * updates the two identity maps. A token's history is dropped once it is expired and has no open
 * clones. diagnose then counts the tokens still left in the map, plus one if the originating
 * segment never ended.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using com.alvirel.ee.agent.commonservices.config;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;
using AlviRel.Utils.Collections;

public partial class TxnTracer
{
    internal enum Action : int
    {
        CHECK_IN,
        CHECK_OUT,
        CLONE_OUT,
        CANCEL,
        LOST_ENTRY,
        DISPOSE,
        SEGMENT_START,
        SEGMENT_END,
        SEGMENT_ABORT
    }

    /// <summary>
    /// The transitions enforced in recordTransition are as follows. CHECK_IN creates CHECKED_IN,
    /// and CHECK_OUT moves it to CHECKED_OUT. SEGMENT_START moves CHECKED_OUT to RUNNING. CANCEL or
    /// LOST_ENTRY from CHECKED_IN, DISPOSE from CHECKED_OUT, and SEGMENT_END or SEGMENT_ABORT from
    /// RUNNING all lead to EXPIRED.
    /// </summary>
    private enum State
    {
        CHECKED_IN,
        // token is available in the queue, no action has started
        CHECKED_OUT,
        // checked in and no action after
        RUNNING,
        // segment has started
        EXPIRED
    }

    internal static readonly ILogger logger;

    static TxnTracer()
    {
        logger = new LazyLogger("com.alvirel.segment.TxnTracer");
    }

    private readonly ServerTransaction txn;
    /// <summary>
    /// Starts at 1 and drops to 0 only when the originating segment ends or aborts. diagnose adds
    /// this value directly into its issue count.
    /// </summary>
    private int primordialSegmentRunning;
    private readonly CapturedStackTrace stackTraceForTxn;
    internal TxnTracer(ServerTransaction transaction)
    {
        this.txn = transaction;
        this.primordialSegmentRunning = 1;
        // Captured when the tracer is created and logged by diagnose if the originating segment is
        // still running.
        this.stackTraceForTxn = currentStackTrace(Action.SEGMENT_START);
    }

    /// <summary>
    /// Turns an illegal transition into a warning instead of letting it escape to the caller. Any
    /// map changes made before the throw are kept.
    /// </summary>
    internal virtual void onTransition(Action? operation, SegmentOriginInfo soi, LocalSegmentContext lsc)
    {
        try
        {
            recordTransition(operation, soi, lsc);
        }
        catch (InvalidOperationException ex)
        {
            logger.Warn(ex, $"Illegal transition for ServerTransaction@{txn.GetHashCode()}");
        }
    }

    /// <summary>
    /// Keys are compared by reference, so two distinct tokens are tracked separately even if they
    /// compare equal.
    /// </summary>
    private readonly IdentityHashMap<SegmentOriginInfo, History> stateMap = new IdentityHashMap<SegmentOriginInfo, History>();
    /// <summary>
    /// Filled at SEGMENT_START and cleared at SEGMENT_END or SEGMENT_ABORT. It lets calls that pass
    /// a null token find it from the segment context.
    /// </summary>
    private readonly IdentityHashMap<LocalSegmentContext, SegmentOriginInfo> segmentOriginInfoMap = new IdentityHashMap<LocalSegmentContext, SegmentOriginInfo>();

    private class History
    {
        private State? state;
        internal readonly CapturedStackTrace announcementStackTrace;
        public CapturedStackTrace checkoutStackTrace;
        /// <summary>
        /// Keyed by thread id. CLONE_OUT throws if the current thread already has a clone, so each
        /// thread holds at most one clone per token at a time.
        /// </summary>
        public readonly ADHashMap<long?, CloneState> clones = new ADHashMap<long?, CloneState>();

        internal History()
        {
            setState(State.CHECKED_IN);
            announcementStackTrace = currentStackTrace(Action.CHECK_IN);
        }

        internal virtual CloneState cloneForThread(long? threadId)
        {
            return clones.get(threadId);
        }

        internal virtual void deleteClone(long? threadId)
        {
            clones.remove(threadId);
        }

        /// <summary>
        /// Entering CHECKED_OUT records where the check-out happened. RUNNING keeps that trace,
        /// which logState uses for unterminated segments, and EXPIRED clears it.
        /// </summary>
        internal virtual void recordTransition(Action? operation, State? newState)
        {
            switch (newState.GetValueOrDefault())
            {
                case State.EXPIRED:
                    checkoutStackTrace = null;
                    break;
                case State.CHECKED_OUT:
                    checkoutStackTrace = currentStackTrace(operation);
                    break;
            }
            setState(newState);
        }

        /// <summary>
        /// Creates the clone on its first operation, stamped with that operation's trace.
        /// recordTransition calls this only for CLONE_OUT, so the clone is created not running. A
        /// later SEGMENT_START sets it running, and DISPOSE or segment end deletes it.
        /// </summary>
        internal virtual void recordCloneOperation(long? threadId, Action? operation)
        {
            CloneState clone = clones.get(threadId);
            if (clone == null)
            {
                clone = new CloneState(currentStackTrace(operation));
                clones.put(threadId, clone);
            }

            var terminateClone = false;
            switch (operation)
            {
                case Action.SEGMENT_ABORT:
                case Action.SEGMENT_END:
                    terminateClone = true;
                    break;
                case Action.DISPOSE:
                    terminateClone = true;
                    break;
                case Action.SEGMENT_START:
                    clone.isRunning = true;
                    break;
                default:
                    break;
            }
            if (terminateClone)
            {
                clones.remove(threadId);
            }
        }

        internal virtual State? lastState()
        {
            return state;
        }

        private void setState(State? state)
        {
            this.state = state;
        }

        internal virtual CapturedStackTrace getCheckoutStackTrace()
        {
            return checkoutStackTrace;
        }
    }

    private class CloneState
    {
        internal bool isRunning;
        internal readonly CapturedStackTrace cloneStackTrace;

        internal CloneState(CapturedStackTrace stackTrace)
        {
            this.cloneStackTrace = stackTrace;
        }
    }
    /// <summary>
    /// The method is synchronized on the instance, so both maps and every History change under one
    /// lock, which diagnose shares.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal virtual void recordTransition(Action? operation, SegmentOriginInfo soi, LocalSegmentContext lsc)
    {
        // With no token given, the token is looked up from the segment context that SEGMENT_START
        // registered.
        if (soi == null)
        {
            soi = segmentOriginInfoMap.get(lsc);
            if (soi == null)
            {
                // A context with no registered token is valid only for the transaction's
                // originating segment. That segment has no History, and ending or aborting it just
                // clears the running flag.
                if (!txn.isOriginatingSegment(lsc))
                {
                    throw new InvalidOperationException("No SegmentOriginInfo for transition " + operation);
                }
                if (operation == Action.SEGMENT_END || operation == Action.SEGMENT_ABORT)
                {
                    primordialSegmentRunning = 0;
                    return;
                }
                throw new InvalidOperationException("Operation " + operation + " is not allowed for originating segment");
            }
        }
        // An unknown token with any operation other than CHECK_IN is logged and ignored rather
        // than thrown. This includes tokens whose history has already been purged.
        History history = stateMap.get(soi);
        if (history == null)
        {
            if (operation != Action.CHECK_IN)
            {
                logger.Info($"Unknown SegmentOriginInfo for transition {operation}");
                return;
            }
        }
        // With a null operation nothing changes. If the history is unknown, the check above has
        // already logged and returned.
        if (operation != null)
        // Take some action based on transition
        {
            switch (operation.Value)
            {
                case Action.CHECK_IN:
                    if (history != null)
                    {
                        throw new InvalidOperationException("Reusing SegmentOriginInfo for another announcement");
                    }
                    history = new History();
                    stateMap.put(soi, history);
                    history.recordTransition(operation, State.CHECKED_IN);
                    break;
                case Action.CHECK_OUT:
                    if (history.lastState() != State.CHECKED_IN)
                    {
                        throw new InvalidOperationException("Check-out for SegmentOriginInfo in state " + history.lastState());
                    }
                    history.recordTransition(operation, State.CHECKED_OUT);
                    break;
                // Cloning is allowed in any state and only logs when the token is not checked in.
                // It creates a per-thread clone and leaves the main state unchanged.
                case Action.CLONE_OUT:
                    if (history.lastState() != State.CHECKED_IN)
                    {
                        logger.Info($"Check-out cloned while not checked-in, state = {history.lastState()}");
                    }
                    long threadId = ThreadUtil.getCurrentThreadId();
                    TxnTracer.CloneState cloneState = history.cloneForThread(threadId);
                    if (cloneState != null)
                    {
                        throw new InvalidOperationException("Check-out cloned while not completed previous clone, clone running = " + cloneState.isRunning);
                    }
                    history.recordCloneOperation(threadId, operation);
                    break;
                // Cancelling is valid only before check-out, and it expires the token.
                case Action.CANCEL:
                    if (history.lastState() != State.CHECKED_IN)
                    {
                        throw new InvalidOperationException("Cancelling while state is " + history.lastState());
                    }
                    history.recordTransition(operation, State.EXPIRED);
                    purgeHistoryIfTxnComplete(soi, history);
                    break;
                // A token collected before check-out is expired. After check-out the event is only
                // logged and the state stays as it was, so the purge below removes the history
                // only if the token had already expired.
                case Action.LOST_ENTRY:
                    if (history.lastState() == State.CHECKED_IN)
                    {
                        logger.Info(history.announcementStackTrace, "Fulcrum has been GC'ed before it was used");
                        history.recordTransition(operation, State.EXPIRED);
                    }
                    else
                    {
                        logger.Info(history.checkoutStackTrace, "Fulcrum has been GC'ed after it was used");
                    }
                    purgeHistoryIfTxnComplete(soi, history);
                    break;
                // A clone on this thread is disposed first and must not be running. Otherwise the
                // main path must be CHECKED_OUT and is expired.
                case Action.DISPOSE:
                    long threadId2 = ThreadUtil.getCurrentThreadId();
                    TxnTracer.CloneState cloneState2 = history.cloneForThread(threadId2);
                    if (cloneState2 != null)
                    {
                        if (cloneState2.isRunning)
                        {
                            throw new InvalidOperationException("Dispose while running a clone");
                        }
                        history.deleteClone(threadId2);
                    }
                    else
                    {
                        if (history.lastState() != State.CHECKED_OUT)
                        {
                            throw new InvalidOperationException("Dispose while state = " + history.lastState());
                        }
                        history.recordTransition(operation, State.EXPIRED);
                    }
                    purgeHistoryIfTxnComplete(soi, history);
                    break;
                case Action.SEGMENT_START:
                    // The context is mapped before the checks, so the mapping remains even if the
                    // start is rejected.
                    segmentOriginInfoMap.put(lsc, soi);
                    long threadId3 = ThreadUtil.getCurrentThreadId();
                    TxnTracer.CloneState cloneState3 = history.cloneForThread(threadId3);
                    if (cloneState3 != null)
                    {
                        if (cloneState3.isRunning)
                        {
                            throw new InvalidOperationException("Segment start while already running a clone");
                        }
                        cloneState3.isRunning = true;
                    }
                    else
                    {
                        if (history.lastState() != State.CHECKED_OUT)
                        {
                            throw new InvalidOperationException("Starting a segment while state = " + history.lastState());
                        }
                        history.recordTransition(operation, State.RUNNING);
                    }
                    break;
                case Action.SEGMENT_END:
                case Action.SEGMENT_ABORT:
                    // The context mapping is removed before the checks, so it is gone even if the
                    // end is rejected.
                    segmentOriginInfoMap.remove(lsc);
                    long threadId4 = ThreadUtil.getCurrentThreadId();
                    TxnTracer.CloneState cloneState4 = history.cloneForThread(threadId4);
                    if (cloneState4 != null)
                    {
                        if (!cloneState4.isRunning)
                        {
                            throw new InvalidOperationException("Ending (clone) segment while segment not running");
                        }
                        history.deleteClone(threadId4);
                    }
                    else
                    {
                        if (history.lastState() != State.RUNNING)
                        {
                            throw new InvalidOperationException("Ending segment while state = " + history.lastState());
                        }
                        history.recordTransition(operation, State.EXPIRED);
                    }
                    purgeHistoryIfTxnComplete(soi, history);
                    break;
            }
        }
    }

    /// <summary>
    /// A history is kept while any clone is open. For example, an expired token whose clone still
    /// runs on another thread stays in the map until that clone ends.
    /// </summary>
    private void purgeHistoryIfTxnComplete(SegmentOriginInfo soi, History history)
    {
        if (history.lastState() == State.EXPIRED && history.clones.isEmpty())
        {
            stateMap.remove(soi);
        }
    }

    /// <summary>
    /// Records the operation and the current thread's name, for use in the diagnostic log messages.
    /// </summary>
    private static CapturedStackTrace currentStackTrace(Action? operation)
    {
        string threadName = ThreadUtil.getName(Thread.CurrentThread);
        return new CapturedStackTrace(operation, threadName);
    }
    /// <summary>
    /// This method returns the number of issues with the current server transaction. Issues are
    /// incompleted tasks or segments.
    /// </summary>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public virtual int diagnose()
    {
        // Purging leaves in the map only tokens that are not expired or still have open clones, so
        // every remaining key counts as one issue.
        ICollection<SegmentOriginInfo> @lostEntries = getForensicEvidence();
        int numEvidence = @lostEntries.Count;
        if (numEvidence > 0)
        {
            logger.Info($"Found {numEvidence} unfinished SegmentOriginInfos");
            foreach (SegmentOriginInfo soi in @lostEntries)
            {
                logState(soi);
            }
        }
        if (primordialSegmentRunning > 0)
        {
            logger.Info(stackTraceForTxn, "The originating segment has not completed");
        }
        if (numEvidence + primordialSegmentRunning == 0)
        {
            logger.Info("No anomalies detected for transaction");
        }
        // For example, two leftover tokens with the originating segment still running return 3.
        return numEvidence + primordialSegmentRunning;
    }

    /// <summary>
    /// Each key comes from stateMap, so a History exists. An expired token with open clones logs
    /// only its clone lines.
    /// </summary>
    private void logState(SegmentOriginInfo soi)
    {
        History history = stateMap.get(soi);
        string txnName = "ServerTransaction@" + txn.GetHashCode();
        string tokenName = "SegmentToken@" + RuntimeHelpers.GetHashCode(soi);
        switch (history.lastState())
        {
            case State.CHECKED_OUT:
                logger.Info(history.getCheckoutStackTrace(), $"{txnName} - No segment created for checked-out task {tokenName}");
                break;
            case State.CHECKED_IN:
                logger.Info(history.announcementStackTrace, $"{txnName} - No matching check-out for announced task {tokenName}");
                break;
            case State.RUNNING:
                logger.Info(history.getCheckoutStackTrace(), $"{txnName} - Unterminated segment {tokenName}");
                logger.Info(history.announcementStackTrace, $"{txnName} - The announcement for the above segment is {tokenName}");
                break;
        }
        foreach (CloneState clone in history.clones.values())
        {
            // "running " is inserted only for clones whose segment has started. A clone that was
            // created but never started is reported without that word.
            logger.Info($"{txnName} - Unterminated {(clone.isRunning ? "running " : "")} segment cloned at\n{clone.cloneStackTrace}");
        }
    }

    private ICollection<SegmentOriginInfo> getForensicEvidence()
    {
        return stateMap.Keys;
    }
}
