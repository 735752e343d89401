using AlviRel.Agent.Interceptors.Async;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace AlviRel.Agent.Interceptors.AsyncUtils;

internal static class AsyncCorrelation
{
    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(AsyncCorrelation));

    /// <summary>
    /// Detaches the current transaction from this thread and packs everything needed to resume it
    /// elsewhere. Returns null when no transaction is running.
    /// </summary>
    public static BtValue? ConstructCorrelationAndReleaseThread(object state, ITaskEndInterceptor interceptor)
    {
        var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
        var btContext = transactionMonitor.getCurrentTransaction();
        var requestContext = transactionMonitor.getCurrentRequestContext();
        // Read before the reset further down, which would otherwise discard these endpoints.
        var serviceEndpoints = transactionMonitor.getBTContext().getServiceEndPoints();
        if (btContext == null)
        {
            Log.Trace("Transaction was not started. Nothing to correlate");
            return null;
        }

        if (btContext.isSnapshotEnabled())
            btContext.getSnapshot()?.getCallStackSampler()?.pauseSamplingHard();

        var requestBtContext = transactionMonitor.getBTContext();

        var analyticsCollector = requestBtContext.getAnalyticsCollector();
        // The collector moves into the returned value so the thread's context no longer holds it.
        requestBtContext.releaseAnalyticsCollectorToCaller();

        /*
         Set BeginSegment's end-user data context to TransactionMonitor's
         This allows continuation of the BT to the proper end-user data context
         */
        var beginTxEumContext = requestBtContext.getEUMContext();
        // A fresh context goes on the thread so that later work here does not write into the
        // detached transaction's end-user data.
        requestBtContext.setEUMContext(new com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.EUMContext());

        /*
         CrossAppBreadCrumb has to be reset now. The new begin-segment will capture the new value correctly.
         resetting will allow crossAppBreadCrumb to be null at next call. So as to indicate that its unset.
         */
        var crossAppBreadCrumb = requestBtContext.getCrossAppBreadCrumb();
        requestBtContext.setCrossAppBreadCrumb(null);

        btContext.setOwnerThread(null);
        // Clears the thread's request state; everything needed later has already been captured
        // above.
        requestBtContext.reset();

        var btValue = new BtValue { ctc = btContext, crc = requestContext, interceptorState = state, serviceEndpoints = serviceEndpoints };
        btValue.analyticsCollector = analyticsCollector;
        btValue.beginInterceptor = interceptor;
        btValue.beginTxEumContext = beginTxEumContext;
        btValue.crossAppBreadCrumb = crossAppBreadCrumb;
        return btValue;
    }
}
