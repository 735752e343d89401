/*
 * Parks a transaction that was detached from the current thread with an IAsyncResult, and hands it
 * back when the matching end method runs. Tasks whose type has the extra state field keep the
 * BtValue on their own state object. Any other result goes into a pair of bounded maps: one from
 * result to value, and a reverse one from transaction context to result that CleanStaleContext
 * uses. TrackBeginTransaction runs on the begin side and CorrelateEndMethod on the end side.
 */
using System;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;

namespace AlviRel.Agent.Interceptors.AsyncUtils;

internal static class AsyncResultCorrelationExtensions
{
    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(AsyncResultCorrelationExtensions));

    /// <summary>
    /// Keys are held weakly and compared by identity, values strongly. So an entry can vanish once
    /// its async result is collected, and two equal but distinct results never share an entry.
    /// </summary>
    private static readonly
        ConcurrentReferenceHashMap<IAsyncResult, BtValue> AsyncResultCorrelationMap =
            new BoundedConcurrentReferenceHashMap<IAsyncResult, BtValue>(
                16,
                0.75f,
                16,
                ConcurrentReferenceHashMap.ReferenceType.WEAK,
                ConcurrentReferenceHashMap.ReferenceType.STRONG,
                null,
                ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS,
                10000,
                BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY, "TransactionMonitoringService",
                "NewTransactionMonitorHelperLanguageSpecific-forkedJobInstances-limit"
            );

    /// <summary>
    /// Reverse index of the map above, kept in step by TrackBeginTransaction, GetBtValue and
    /// CleanStaleContext.
    /// </summary>
    private static readonly ConcurrentReferenceHashMap
        <ICurrentTransactionContext, IAsyncResult> CtcToAsyncResult =
            new BoundedConcurrentReferenceHashMap<ICurrentTransactionContext, IAsyncResult>(
                16,
                0.75f,
                16,
                ConcurrentReferenceHashMap.ReferenceType.WEAK,
                ConcurrentReferenceHashMap.ReferenceType.STRONG,
                null,
                ConcurrentReferenceHashMap.Option.IDENTITY_COMPARISONS,
                10000,
                BoundedCollectionLimits.DEFAULT_BOUNDS_POLICY, "TransactionMonitoringService",
                "NewTransactionMonitorHelperLanguageSpecific-forkedJobInstances-limit"
            );

    public static bool TrackBeginTransaction(this IAsyncResult asyncResult, object state, ITaskEndInterceptor interceptor = null)
    {
        try
        {
            // Detaches the transaction from this thread; null means there was none, and nothing is
            // stored.
            var value = AsyncCorrelation.ConstructCorrelationAndReleaseThread(state, interceptor);
            if (value == null)
                return false;

            var taskReflector = TaskReflector.getInstance();
            // Uses the same test as GetBtValue, so the lookup goes to the same store the value was
            // put in.
            if (taskReflector.IsTask(asyncResult) && taskReflector.HasAlviRelStateField())
            {
                taskReflector.GetOrCreateAlviRelState(asyncResult).BTValue = value;
            }
            else
            {
                // Both maps are written so the entry can be found either from the result or from
                // its transaction context.
                AsyncResultCorrelationMap.put(asyncResult, value);
                CtcToAsyncResult.put(value.ctc, asyncResult);
            }
        }
        catch (Exception e)
        {
            // Any failure is logged and reported as false rather than thrown to the caller.
            Log.Error("Failure in tracking begin segment of an async entry. Limiting monitoring to begin segment: " + e);
            return false;
        }

        return true;
    }

    public static BtValue? CorrelateEndMethod(this IAsyncResult asyncResult, string declaringType, string methodName)
    {
        // The context is restored only when ClaimIfNotClaimed returns true. For tasks this is the
        // only guard against restoring twice, since GetBtValue leaves their state in place.
        if (asyncResult.GetBtValue(out var btValue) && btValue.ClaimIfNotClaimed())
        {
            btValue.RestoreTransactionContext(declaringType, methodName);
            return btValue;
        }

        return null;
    }

    public static bool GetBtValue(this IAsyncResult asyncResult, out BtValue? btValue)
    {
        var taskReflector = TaskReflector.getInstance();
        if (taskReflector.IsTask(asyncResult) && taskReflector.HasAlviRelStateField())
        {
            // Reads without removing, so repeated calls on one task return the same value.
            var state = taskReflector.GetAlviRelState(asyncResult);
            btValue = state?.BTValue;
        }
        else
        {
            // Removing consumes the entry, so a second call for the same result finds nothing and
            // returns false; the reverse entry is dropped too.
            btValue = AsyncResultCorrelationMap.remove(asyncResult);
            if (btValue?.ctc != null)
                CtcToAsyncResult.remove(btValue.ctc);
        }

        return btValue != null;
    }

    /// <summary>
    /// Removes the async result tracked for the given transaction context together with its correlation.
    /// </summary>
    /// <param name="ctc">The transaction context to clean up.</param>
    public static void CleanStaleContext(this ICurrentTransactionContext ctc)
    {
        // Only map-stored entries are reachable here; values kept on a task's state object are
        // never in the reverse map.
        var asyncResult = CtcToAsyncResult.remove(ctc);
        if (asyncResult != null)
            AsyncResultCorrelationMap.remove(asyncResult);
    }
}
