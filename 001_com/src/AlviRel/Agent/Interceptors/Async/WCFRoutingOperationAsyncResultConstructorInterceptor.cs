/*
 * Records an asynchronous WCF routing operation as an exit call. When the operation result is
 * constructed, it creates a continuation context and ties it to the new object. At the end it
 * turns that into a snapshot exit call unless the work finished synchronously. Nothing is tracked
 * without a current transaction, while another exit call is in progress, or when creating or
 * tracking the context fails.
 */
using AlviRel.Agent.Interceptors.NoDependency;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async;

internal class WCFRoutingOperationAsyncResultConstructorInterceptor : AAsyncHelperInterceptor
{
    public const string Name = "WCF Routing OperationAsyncResult Constructor";

    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(WCFRoutingOperationAsyncResultConstructorInterceptor));

    public override string getName() => Name;

    protected override object? OnMethodBegin(MethodExecutionEnv env)
    {
        var btContext = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
        if (btContext == null)
            return null;

        if (btContext.getCurrentExitCall() != null)
        {
            Log.Debug("Existing exit call is detected. Call will not be detected.");
            return null;
        }

        var downStreamTxContext = AsyncCallContinuationTracker.CreateContinuationTxIdCtx();
        if (downStreamTxContext == null)
            return null;

        // A false return leaves no state, so OnMethodEnd does nothing for this object.
        if (!ADotNetForkingThreadInstanceTrackerInterceptor.TrackDownStreamTxIdCtx(env.This, downStreamTxContext))
            return null;

        return downStreamTxContext;
    }

    protected override void OnMethodEnd(object? state, MethodExecutionEnv env)
    {
        if (state == null)
            return;
        // A result that completed synchronously has no later continuation to correlate, so no exit
        // call is recorded.
        if (env.This is System.IAsyncResult { CompletedSynchronously: true })
        {
            Log.Debug("Call will not be tracked as exit call because it is executed synchronously.");
            return;
        }

        AsyncCallContinuationTracker.CreateSnapshotExitCall(ContinuationType.CallOperation, "WCF Routing async operation", null,
            (com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext)state);
    }
}
