/*
 * Carries a continuation context that was captured for an async promise onto the thread that runs
 * the promise. MethodBegin looks up the tracked segment origin for the promise and starts a
 * continuing transaction segment on the current thread. It hands the promise, the context and the
 * new segment to MethodEnd as state. MethodEnd ends that segment with any exception raised by the
 * promise or by the call. Subclasses decide how to find the promise, its origin info and its
 * exception. When a context was found but no segment is started, the context is disposed through
 * the segment manager.
 */
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System;

#nullable enable
#pragma warning disable IDE0130

namespace AlviRel.Agent.Interceptors.Async;

/// <summary>
/// Subclasses supply the four abstract members. The object returned by GetAsyncPromise is passed
/// back into the origin and exception lookups.
/// </summary>
abstract class AsynPromiseExecuteInterceptor : IInterceptor
{
    private readonly LazyLogger log_;

    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor_;
    private readonly ISegmentManager segmentManager_;
    private readonly com.alvirel.ee.agent.appagent.services.transactionmonitor.ITransactionDelegate transactionDelegate_;

    public abstract string getName();
    protected abstract object GetAsyncPromise(MethodExecutionEnv env);
    /// <summary>
    /// A null result means no continuation was tracked for the promise. MethodBegin then returns
    /// null without disposing anything.
    /// </summary>
    protected abstract SegmentOriginInfo? GetAsynPromiseSegmentOriginInfo(ISegmentManager segmentManager, object asyncPromise);
    /// <summary>
    /// A null result makes MethodEnd fall back to env.Exception, and only when that value is an
    /// Exception.
    /// </summary>
    protected abstract Exception? GetAsyncPromiseException(object asyncPromise, MethodExecutionEnv env);

    protected AsynPromiseExecuteInterceptor(LazyLogger log,
                                            com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ITransactionMonitor transactionMonitor,
                                            ISegmentManager segmentManager,
                                            com.alvirel.ee.agent.appagent.services.transactionmonitor.ITransactionDelegate transactionDelegate)
    {
        log_ = log;

        transactionMonitor_ = transactionMonitor;
        segmentManager_ = segmentManager;
        transactionDelegate_ = transactionDelegate;
    }

    public object? MethodBegin(MethodExecutionEnv env)
    {
        var asyncPromise = GetAsyncPromise(env);
        var continuationContext = GetAsynPromiseSegmentOriginInfo(segmentManager_, asyncPromise);
        if (continuationContext == null)
        {
            log_.Trace($"Skip Async Promise Execute {asyncPromise.DescriptionOf(env)}. No Continuation Context tracked");
            return null;
        }

        log_.Debug($"Got Continuation Context for Async Promise Execute {asyncPromise.DescriptionOf(env)}: {continuationContext.DescriptionOf()}");

        // While monitoring is paused, the tracked context is disposed rather than continued.
        if (transactionMonitor_.isPaused())
        {
            log_.Debug($"Dispose Async Promise Execute {asyncPromise.DescriptionOf(env)}. Paused Transaction Monitoring");
            segmentManager_.disposeTask(continuationContext);
            return null;
        }

        // This fetches or creates the thread's transaction context. MethodEnd repeats the same
        // lookup to find the current segment.
        var threadLocalManager = transactionMonitor_.getThreadLocalManager();
        var threadContext = threadLocalManager.heavyDutyExtractOrCreateBTContext();

        ICurrentTransactionContext? continuaionSegment = threadContext.getCurrentTransaction();
        // If the thread's current segment belongs to the very same transaction object, the work is
        // already covered. The extra context is then disposed and no state is returned.
        if (continuaionSegment is LocalSegmentContext segment
            && ReferenceEquals(segment.txn(), continuationContext.txn()))
        {
            log_.Debug($"Dispose Continuation Context for Async Promise Execute {asyncPromise.DescriptionOf(env)}. Already tracked by Segment: {segment.DescriptionOf()}");
            segmentManager_.disposeTask(continuationContext);
            return null;
        }

        // A segment from another transaction is still on the thread. It is ended first so that the
        // continuing one can take its place.
        if (continuaionSegment != null)
        {
            log_.Warn($"Ending Existing Transaction on the thread: {continuaionSegment.DescriptionOf()}");
            transactionDelegate_.endContinuingTransactionAndRemoveCurrentThread();
        }

        // When downstream detection is disabled, the shared marker is begun instead of the context
        // itself. The original context is still the one disposed or kept in state.
        var continuationSegmentToBegin = continuationContext.isDisableDownStreamTxDetection()
                                             ? SegmentOriginInfo.disableDownStreamTxDetectionMarker
                                             : continuationContext;
        if (continuationSegmentToBegin.isDisableDownStreamTxDetection())
        {
            log_.Debug($"Continuation Context for Async Promise Execute {asyncPromise.DescriptionOf(env)} has DownStreamTxDetection disabled");
        }

        var continuationSegment = transactionDelegate_.beginContinuingTransactionAndAddCurrentThread(continuationSegmentToBegin);
        // Null means the delegate started no segment, so the context would otherwise stay
        // unresolved.
        if (continuationSegment == null)
        {
            log_.Debug($"Dispose Continuation Context for Async Promise Execute {asyncPromise.DescriptionOf(env)}. No new segment started for it: {continuationContext.DescriptionOf()}");
            segmentManager_.disposeTask(continuationContext);
            return null;
        }

        // The current transaction is read again because the begin call installed the new segment
        // on the thread. MethodEnd compares against this object by reference.
        continuaionSegment = threadContext.getCurrentTransaction();
        log_.Debug($"Started Segment for Async Promise Execute {asyncPromise.DescriptionOf(env)} tracked by Continuation Context {continuationContext.DescriptionOf()}: {continuaionSegment.DescriptionOf()}");

        var timeWaitingForThreadPool = continuaionSegment.getTimeWaitingForThreadPool();
        // Only a positive wait is recorded. If the segment has no snapshot, nothing is set.
        if (timeWaitingForThreadPool > 0)
        {
            continuaionSegment.getSnapshot()?.setTimeWaitingForThreadPoolDispatch(timeWaitingForThreadPool, continuaionSegment.getAssociatedThreadPool());
        }

        return new ExecutionState(asyncPromise, continuationContext, continuaionSegment);
    }

    public void MethodEnd(object? state, MethodExecutionEnv env)
    {
        // Null or foreign state means MethodBegin returned early, so there is nothing to end.
        if (state is not ExecutionState executionState)
        {
            return;
        }

        var continuaionSegment = transactionMonitor_.getThreadLocalManager().heavyDutyExtractOrCreateBTContext().getCurrentTransaction();
        // An empty thread slot means the segment was already ended by some other path.
        if (continuaionSegment == null)
        {
            log_.Trace($"Skip Ending Segment for Async Promise Execute {executionState.AsyncPromise.DescriptionOf(env)} tracked by Continuation Context {executionState.ContinuationContext.DescriptionOf()}: {executionState.ContinuaionSegment.DescriptionOf()}. Probably finished by TaskEnd tracking");
            return;
        }

        // A different segment on the thread is left alone, so that another transaction's work is
        // not ended.
        if (!ReferenceEquals(continuaionSegment, executionState.ContinuaionSegment))
        {
            log_.Warn($"Skip Ending Segment for Async Promise Execute {executionState.AsyncPromise.DescriptionOf(env)}. Unexpected segment on thread: {continuaionSegment.DescriptionOf()}");
            return;
        }

        // The promise's own exception wins. The call's exception is used only when that lookup
        // gives null.
        var ex = GetAsyncPromiseException(executionState.AsyncPromise, env) ?? env.Exception as Exception;
        // A false result means the delegate could not end the transaction. It is only logged.
        if (transactionDelegate_.endContinuingTransactionAndRemoveCurrentThread(ex))
        {
            log_.Debug($"Ended Segment for Async Promise Execute {executionState.AsyncPromise.DescriptionOf(env)} tracked by Continuation Context {executionState.ContinuationContext.DescriptionOf()}: {executionState.ContinuaionSegment.DescriptionOf()}");
        }
        else
        {
            log_.Warn($"Failed to end Segment for Async Promise Execute {executionState.AsyncPromise.DescriptionOf(env)} tracked by Continuation Context {executionState.ContinuationContext.DescriptionOf()}: {executionState.ContinuaionSegment.DescriptionOf()}. Transaction may have been ended by another thread or watchdog. Enable DEBUG logging for NewTransactionDelegate for details.");
        }
    }

    /// <summary>
    /// Holds, from MethodBegin to MethodEnd: the promise, the originally tracked context (not the
    /// marker) and the segment that was started.
    /// </summary>
    private record struct ExecutionState(object AsyncPromise, SegmentOriginInfo ContinuationContext, ICurrentTransactionContext ContinuaionSegment);
}
