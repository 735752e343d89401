/*
 * Keeps one thread's tracked result sets in a map keyed by the result set object. Entries come
 * from a pool, so info objects are reused rather than reallocated. Tracking stops once
 * MAX_RESULTSETS_TO_TRACK entries are open. On close, an entry's totals are reported as
 * backend-call metrics, written into the statement's and the iteration's snapshot exit calls, and
 * the entry is returned to the pool.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class ResultSetTrackingCache
	{
	    private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.jdbc.ResultSetTrackingCache");

	    /// <summary>
	    /// Static and mutable, so changing it affects every thread's cache. At 10 open entries,
	    /// further result sets are ignored until one closes.
	    /// </summary>
	    public static int MAX_RESULTSETS_TO_TRACK = 10;

	    private ResultSetTrackingInfoPool pool = new ResultSetTrackingInfoPool();
	    /// <summary>
	    /// Built by ResultSetTrackingCacheHelper.createIdentityHashMap.
	    /// </summary>
	    private ADMap<object, ResultSetTrackingInfo> rs2TrackingInfo = ResultSetTrackingCacheHelper.createIdentityHashMap();

	    public virtual void trackResultSetWithSql(object resultset, string sqlDetail, string toComponentID)
	    {
	        // When the cap is reached nothing is stored, so later getTrackingInfo calls for this
	        // result set return null and its timing calls do nothing.
	        if (rs2TrackingInfo.Count < MAX_RESULTSETS_TO_TRACK){
	            ResultSetTrackingInfo resultSetTrackingInfo = pool.checkoutResultSetTrackingInfo();
	            resultSetTrackingInfo.setSqlDetail(sqlDetail);
	            resultSetTrackingInfo.setToComponentID(toComponentID);
	            rs2TrackingInfo.put(resultset, resultSetTrackingInfo);
	        }
	    }
    
	    public virtual void trackResultSetWithSECPartOfCGCorrespondingToStmt(object resultset, SnapshotExitCall snapshotExitCall)
	    {
	        if (rs2TrackingInfo.Count < MAX_RESULTSETS_TO_TRACK){
	            ResultSetTrackingInfo resultSetTrackingInfo = pool.checkoutResultSetTrackingInfo();
	            resultSetTrackingInfo.setSnapshotExitCallPartOfCGCorrespondingToStmt(snapshotExitCall);
	            rs2TrackingInfo.put(resultset, resultSetTrackingInfo);
	        }
	    }
    
	    public virtual ResultSetTrackingInfo getTrackingInfo(object resultset)
	    {
	        return rs2TrackingInfo.get(resultset);
	    }
    
	    public virtual void onResultSetClose(object resultset, bool reportErrorMetric)
	    {
	        // Removing the entry first means a second close of the same result set finds nothing
	        // and reports nothing again.
	        ResultSetTrackingInfo resultSetTrackingInfo = rs2TrackingInfo.remove(resultset);
	        if (resultSetTrackingInfo != null){
	            //report both time and error metrics
	            reportTimeAndErrorMetricAsPartOfJDBCExitCallMetrics(resultSetTrackingInfo, reportErrorMetric);

	            // The statement's exit call gets a summary property. The iteration exit call, if
	            // one was sampled, gets the final row count and total time.
	            SnapshotExitCall snapshotExitCall = resultSetTrackingInfo.getSnapshotExitCallPartOfCGCorrespondingToStmt();
	            if (snapshotExitCall != null){
	                reportStatsAsNVPairProperties(resultSetTrackingInfo, snapshotExitCall);
	            }
	            snapshotExitCall = resultSetTrackingInfo.getSnapshotExitCallPartOfCGCorrespondingToRS();
	            if (snapshotExitCall != null){
	                snapshotExitCall.setCount(resultSetTrackingInfo.getRows());
	                snapshotExitCall.setTimeTakenInMillis((int) resultSetTrackingInfo.getIterationTime());
	            }
	            // Check-in comes last because every step above still reads the info's fields.
	            pool.checkinResultSetTrackingInfo(resultSetTrackingInfo);
	        }
	    }

	    private void reportTimeAndErrorMetricAsPartOfJDBCExitCallMetrics(ResultSetTrackingInfo trackingInfo, bool errorOccurred){
	        // The cast assumes the transaction monitor also implements the nonboot
	        // ITransactionMonitor interface. Metrics are reported only when a current transaction
	        // exists.
	        BackendCallHandler backendCallHandler = ((nonboot.spi.ITransactionMonitor) TransactionMonitoringService.getTransactionMonitor()).getBackendCallHandler();
	        ICurrentTransactionContext currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
	        if (currentTransaction != null){
	            backendCallHandler.endBackendInvocation(currentTransaction.getTransaction(), (int) trackingInfo.getIterationTime(), trackingInfo.getToComponentID(), 
	                                                    TransactionExitPointType.JDBC, currentTransaction.getCallerComponentList(), errorOccurred, true, (AExitComponent) null);
	        }
	    }

	    private void reportStatsAsNVPairProperties(ResultSetTrackingInfo trackingInfo, SnapshotExitCall snapshotExitCall){
	        StringBuilder sb = new StringBuilder();
	        // With 3 rows and 12 ms the value is "Count=3 Iteration Time=12 ms". It is stored
	        // under "ResultSet", replacing any earlier value for that key.
	        sb.Append("Count=").Append(trackingInfo.getRows()).Append(" ");
	        sb.Append("Iteration Time=").Append(trackingInfo.getIterationTime()).Append(" ms");
	        ADMap<string, string> map = NameValuePair.convertNameValuePairsToMap(snapshotExitCall.getProperties());
	        map.put("ResultSet", sb.ToString());
	        snapshotExitCall.setProperties(NameValuePair.convertMap(map));
	    }

	    public virtual void logAnyResultSetsNotClosed(){
	        // Entries still in the map were never passed to onResultSetClose. Their SQL is logged
	        // at info level, and only when a current transaction exists.
	        if (rs2TrackingInfo.Count > 0){
	            StringBuilder sb = new StringBuilder();
	            ICurrentTransactionContext currentTransaction = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
	            if (currentTransaction != null){
	                sb.Append("Following JDBC ResultSets for BT[").Append(currentTransaction.getTransaction().getId()).Append("] and SQL weren't closed [");
	                foreach (ResultSetTrackingInfo resultSetTrackingInfo in rs2TrackingInfo.values()){
	                    sb.Append("Sql [").Append(resultSetTrackingInfo.getSqlDetail()).Append("], ");
	                }
	                logger.Info(sb.ToString());
	            }
	        }
	    }
    }
}
