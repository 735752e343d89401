/*
 * Times the iteration of JDBC result sets and records it in snapshots. Each thread keeps its own
 * ResultSetTrackingCache, created lazily on the first track call. onNextBegin stamps a start time
 * and onNextEnd adds the elapsed time and a row. Once a result set's total iteration time passes
 * the snapshot service's minimum, one exit call describing the iteration is sampled into the
 * current snapshot. onResultSetClose hands the entry back to the cache for final reporting. Calls
 * made before a result set is tracked, or on a thread without a cache, do nothing.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	/// <summary>
	/// A note on threads.  This class can be accessed from multiple threads.  However, 
	/// it is use with only a single transaction context - assuming all actions are initiator by the same thread
	/// It is possible that the rs resultset object is passed from one thread to another.  This should be an 
	/// edge case and is not addressed at this point.
	/// </summary>
	public class ResultSetTracker
	{
	    /// <summary>
	    /// Per-thread storage; the shared static instance exists only to own this field, so each
	    /// thread sees only the result sets it tracked.
	    /// </summary>
	    private readonly ClearableThreadLocal<ResultSetTrackingCache> tlCache = 
	        new ClearableThreadLocal<ResultSetTrackingCache>();
        
	    private static readonly ResultSetTracker instance = new ResultSetTracker();
	    /// <summary>
	    /// Checked only by the two track methods, so setting it stops new tracking while entries
	    /// already tracked keep being timed and closed.
	    /// </summary>
	    public static bool disabled = false;

	    /// <summary>
	    /// Fixed properties assigned to every iteration exit call built in
	    /// createSnapshotExitCallForResultSetNext.
	    /// </summary>
	    private static readonly NameValuePair[] props = new NameValuePair[]{new NameValuePair("Query Type", "Result Fetch")};

	    /// <summary>
	    /// No cache is created here, so closing an untracked result set on a fresh thread costs
	    /// only a thread-local read.
	    /// </summary>
	    public static void onResultSetClose(object resultset, bool errorOccurred)
	    {
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        if (cache != null){
	            cache.onResultSetClose(resultset, errorOccurred);
	        }
	    }

	    /// <summary>
	    /// called from JDBCTransformer.  Executed in the client thread
	    /// </summary>
	    public static void trackResultSetWithSql(object resultset, string sqlDetail, string toComponentID)
	    {
	        if (disabled)
	        {
	            return;
	        }
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        // The cache is created lazily so threads that never track a result set allocate
	        // nothing.
	        if (cache == null){
	            cache = new ResultSetTrackingCache();
	            instance.tlCache.set(cache);
	        }
	        cache.trackResultSetWithSql(resultset, sqlDetail, toComponentID);
	    }
	    
	    /// <summary>
	    /// Called from JDBCTransformer - only for SQL that doesn't return a resultset - like an update/delete/insert
	    /// </summary>
	    public static void trackResultSetWithSECPartOfCGCorrespondingToStmt(object resultset, SnapshotExitCall snapshotExitCall)
	    {
	        if (disabled)
	        {
	            return;
	        }
	        // Same lazy creation as trackResultSetWithSql; this path links the result set to the
	        // statement's existing exit call instead of to raw SQL text.
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        if (cache == null)
	        {
	            cache = new ResultSetTrackingCache();
	            instance.tlCache.set(cache);
	        }
	        cache.trackResultSetWithSECPartOfCGCorrespondingToStmt(resultset, snapshotExitCall);
	    }

	    /// <summary>
	    /// called from JDBCTransformer.  Executed in the client thread
	    /// </summary>
	    public static void onNextBegin(object resultset)
	    {
	        
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        if (cache != null){
	            ResultSetTrackingInfo resultSetTrackingInfo = cache.getTrackingInfo(resultset);
	            if (resultSetTrackingInfo != null){
	                // This start time is what onNextEnd and handleError subtract from the current
	                // clock to get one call's duration.
	                resultSetTrackingInfo.setBase(ClockUtils.getCurrentTime());
	            }
	        }
	    }

	    /// <summary>
	    /// called from JDBCTransformer when an exception is thrown
	    /// </summary>
	    public static void handleError(object resultset, string clsName, string methodName, object throwable){
        
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        if (cache != null){
	            ResultSetTrackingInfo resultSetTrackingInfo = cache.getTrackingInfo(resultset);
	            if (resultSetTrackingInfo != null){
	                StringBuilder sb = new StringBuilder();
	                sb.Append("Error while iterating resultset for [").Append(resultSetTrackingInfo.getSqlDetail()).Append("]");
	                IErrorObject errorObject = ErrorObjectFactory.getErrorObject(throwable, sb.ToString(), -1L);

	                TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().reportError(errorObject);
	                // The duration covers only the failed call, measured from the last onNextBegin
	                // stamp.
	                int elapsed = (int)(ClockUtils.getCurrentTime() - resultSetTrackingInfo.getBase());
	                createSnapshotExitCallForResultSetNext(clsName, methodName, resultSetTrackingInfo, elapsed, null);
	            }
	        }
	    }
    
	    /// <summary>
	    /// called from JDBCTransformer.  Executed in the client thread
	    /// </summary>
	    public static void onNextEnd(object resultset, string clsName, string methodName)
	    {
	   
	        ResultSetTrackingCache cache = instance.tlCache.get();
	        if (cache != null)
	        {
	            ResultSetTrackingInfo resultSetTrackingInfo = cache.getTrackingInfo(resultset);
	            if (resultSetTrackingInfo != null){
	                // Per-call time is cast to int and added to the running total. For example, a
	                // base of 1000 and a current time of 1004 give 4 ms for this row.
	                int elapsed = (int) (ClockUtils.getCurrentTime() - resultSetTrackingInfo.getBase());
	                resultSetTrackingInfo.addIterationTime(elapsed);
	                resultSetTrackingInfo.incrementRows();
	                if (!resultSetTrackingInfo.isCallSampleTaken())
	                {
	                    // Compares the running total, not this call, against the minimum. With a
	                    // minimum of 10 and rows taking 4, 4 and 4 ms, the sample is taken on the
	                    // third row (total 12).
	                    if (resultSetTrackingInfo.getIterationTime() > TransactionMonitoringService.getTransactionMonitor().getSnapshotService().getAppropriateMinDurationForJDBCCallSample()){
	                        createSnapshotExitCallForResultSetNext(clsName, methodName, resultSetTrackingInfo, elapsed, null);
	                    }
	                }
	            }
	        }
	    }

	    private static void createSnapshotExitCallForResultSetNext(string clsName, string methodName, ResultSetTrackingInfo trackingInfo, int elapsed, 
	                                                               IErrorObject errorObject)
	    {
	        ICurrentTransactionContext currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
	        // No exit call is built without a transaction, with snapshots disabled, or once the
	        // transaction's exit-call limit is reached.
	        if (currentTransaction != null && currentTransaction.isSnapshotEnabled() && !currentTransaction.isExitCallLimitReached())
	        {
	            Snapshot snapshot = currentTransaction.getSnapshot();
	            if (snapshot != null)
	            {
	                StringBuilder sb = new StringBuilder();
	                SnapshotExitCall snapshotExitCall = new SnapshotExitCall();
	                if (errorObject != null){
	                    snapshotExitCall.setErrorCount(1);
						snapshotExitCall.setErrorDetails(errorObject.getEventSummary());
	                }
	                sb.Append(clsName).Append(".").Append(methodName);
	                snapshotExitCall.setCallingMethod(sb.ToString());
	                snapshotExitCall.setTimeTakenInMillis(elapsed);
	                NameValuePair nameValuePair = new NameValuePair("Start Time", Convert.ToString(trackingInfo.getBase()));
	                snapshotExitCall.addProperties(new NameValuePair[]{nameValuePair});
	                string correlatedSequenceString = currentTransaction.getCorrelatedSequenceString();
	                int correlatedExitCallCounter = currentTransaction.getCorrelatedExitCallCounter();
	                // The sequence counter is "sequence|counter" when a correlated sequence
	                // exists, for example "s1|3", and otherwise just the counter, for example "3".
	                if (correlatedSequenceString != null){
	                    StringOperations.setLength(sb, 0);
	                    sb.Append(correlatedSequenceString).Append("|").Append(correlatedExitCallCounter);
	                    snapshotExitCall.setSnapshotSequenceCounter(sb.ToString());
	                }
	                else{
	                    snapshotExitCall.setSnapshotSequenceCounter(Convert.ToString(correlatedExitCallCounter));
	                }
	                snapshotExitCall.setToComponentId(trackingInfo.getToComponentID());
	                snapshotExitCall.setType(TransactionExitPointType.JDBC);
	                snapshotExitCall.setExitPointName("JDBC ResultSet Iteration");
	                snapshotExitCall.setProperties(props);
	                snapshotExitCall.setDetailString(trackingInfo.getSqlDetail());
	                snapshotExitCall.addResultSetIterationTime(trackingInfo.getIterationTime());
	                snapshotExitCall.addResultSetRowsCount(trackingInfo.getRows());
	                // Only a successfully collected exit call is kept on the tracking info, so
	                // onResultSetClose later overwrites its count and time with the final totals.
	                if (snapshot.collectInlineSample(snapshotExitCall))
	                {
	                    trackingInfo.setSnapshotExitCallPartOfCGCorrespondingToRS(snapshotExitCall);
	                }
	                if (errorObject != null){
	                    snapshotExitCall.setErrorCount(1);
						snapshotExitCall.setErrorDetails(errorObject.getEventSummary()
							.ToString());
	                }
	                else{
	                    //since the collectInlineSample could fail, we have to set the call sample taken here
	                    //else it will come through the onNextEnd again when the elapsed time increases for the next call
	                    trackingInfo.setCallSampleTaken(true);
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Dropping the reference lets this thread's next track call start a new, empty cache.
	    /// </summary>
	    public static void clearCacheForCurrentThread(){
	        instance.tlCache.set(null);
	    }

	    public static void clearCacheForAllThreads()
	    {
	        // A ReflectionException from unsafeClear is ignored, so callers get no signal that
	        // other threads' caches were left in place.
	        try{
	            instance.tlCache.unsafeClear();
	        }
	        catch (ReflectionException){
	        }
	    }
    }
}
