/*
 * Resumes a tracked transaction while a WCF routing operation result runs its call. On begin it
 * takes the job tracked for this object and continues it, but only when no transaction is active
 * on the thread. On end it closes that continuation.
 */
using AlviRel.Agent.Interceptors.NoDependency;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async;

internal class WCFRoutingOperationAsyncResultCallInterceptor : AAsyncHelperInterceptor
{
    public const string Name = "WCF Routing OperationAsyncResult CallOperation";

    public override string getName() => Name;

    protected override object? OnMethodBegin(MethodExecutionEnv env)
    {
        var delegator = (ITransactionDelegate)TransactionMonitoringService.getTransactionDelegate();
        // The removal consumes the tracked job even when the next check returns early.
        var trackedContext = delegator.removeAndGetTrackedJob(env.This);
        if (trackedContext == null)
            return null;

        var btInfo = TransactionMonitoringService.getTransactionMonitor().getCurrentTransaction();
        if (btInfo != null)
            return null;

        delegator.beginContinuingTransactionAndAddCurrentThread(trackedContext);

        return trackedContext;
    }

    protected override void OnMethodEnd(object? state, MethodExecutionEnv env)
    {
        // Only a context returned by OnMethodBegin means a continuation was started. The
        // exception, if any, is passed on as System.Exception, or as null.
        if (state is not com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionIdentificationContext trackedContext)
            return;

        var exception = env.Exception as System.Exception;

        TransactionMonitoringService.getTransactionDelegate()
            .endContinuingTransactionAndRemoveCurrentThread(exception);
    }
}
