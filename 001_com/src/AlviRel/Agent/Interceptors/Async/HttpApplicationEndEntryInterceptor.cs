/*
 * Ends or parks the request's transaction when an HttpApplication step completes in the IIS
 * integrated pipeline. MethodBegin only forwards to the base interceptor and, with debug logging
 * on, logs the notification, module index and transaction. MethodEnd reads the per-request
 * IISPipelineState from HttpContext.Items. From UpdateRequestCache onward it drops that state and
 * ends the transaction; at earlier stages it detaches the transaction into the state's Bt, where
 * FindState can reach it later. Nothing happens when instrumentation is off, the target is not an
 * HttpApplication, or classic mode runs.
 */
using System.Web;
using AlviRel.Agent.Interceptors.AsyncUtils;
using AlviRel.Agent.Interceptors.NoDependency;

namespace AlviRel.Agent.Interceptors.Async;

internal class HttpApplicationEndEntryInterceptor : AASPdotNETAsyncEndEntryInterceptor
{
    public const string Name = "ASP.NET IIS Pipeline End";

    private static readonly Log.LazyLogger Log = new("com.alvirel.tm." + nameof(HttpApplicationEndEntryInterceptor));

    public override int getInterceptorId() => -1;

    public override string getName() => Name;

    public override string getLoggerName() => Log.Name;

    public override string getDescription() => "ASP.NET IIS Pipeline End Interceptor";

    protected override bool IsActive => ASPdotNETNodeProperties.IISPipelineInstrumentation;

    public override object? MethodBegin(MethodExecutionEnv env)
    {
        if (!IsActive)
            return null;
        if (env.This is not HttpApplication httpApp || !HttpRuntime.UsingIntegratedPipeline)
            return null;

        var begin = base.MethodBegin(env);
        if (Log.IsDebugEnabled)
        {
            var btContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor().getBTContext();
            var btInfo = btContext?.getCurrentTransaction();
            var httpContext = httpApp.Context;
            var currentNotification = httpContext.CurrentNotification;
            // Uses the static getter owned by HttpApplicationBeginEntryInterceptor; the
            // null-forgiving operator assumes it was set up before this runs.
            var currentModuleIndex = HttpApplicationBeginEntryInterceptor._currentModuleIndexGetter!.Invoke(httpContext);

            Log.Debug($"Current notification = {currentNotification} [{currentModuleIndex}], transaction = {btInfo}");
        }

        return begin;
    }

    public override void MethodEnd(object? state, MethodExecutionEnv env)
    {
        if (!IsActive)
            return;
        if (env.This is not HttpApplication httpApp || !HttpRuntime.UsingIntegratedPipeline)
            return;

        var httpContext = httpApp.Context;
        var iisState = IISPipelineState.FindState(httpContext);
        // Without begin-side state there is nothing to end, so base.MethodEnd is skipped.
        if (iisState == null)
        {
            Log.Debug($"No IIS state found in HttpContext [{httpContext.CurrentNotification}]");
            return;
        }

        // RequestNotification values rise along the pipeline order, so this test means "this stage
        // or later". For example, ExecuteRequestHandler (128) is below UpdateRequestCache (512)
        // and parks the transaction, while LogRequest (1024) ends it.
        if (httpContext.CurrentNotification >= RequestNotification.UpdateRequestCache)
        {
            IISPipelineState.RemoveState(httpContext);

            Log.Debug($"Ending transaction at {httpContext.CurrentNotification}");
            base.MethodEnd(state, env);
            return;
        }

        // Note that, we are altering execution semantics. Original number of state transitions in IIS pipeline is
        // independent of current thread through out. But here, we introduce a scenario where we will have to
        // start/end transaction in backgroung thread at different stages depending on controller configuration.

        // Following block makes sure that BT associated with current thread is processed only once
        Log.Trace("Removing transaction from thread for future IIS pipeline state processing.");
        // Detaching clears the transaction's owner thread and resets the thread's request context
        // instead of ending it. A null result means no transaction was on this thread.
        iisState.Bt = AsyncCorrelation.ConstructCorrelationAndReleaseThread(state, null);
        if (iisState.Bt == null)
        {
            // With nothing to park, the state is dropped and the transaction is ended as in the
            // late-stage branch.
            IISPipelineState.RemoveState(httpContext);

            Log.Debug($"No transaction found on current thread. Ending transaction at {httpContext.CurrentNotification}");
            base.MethodEnd(state, env);
        }
    }
}
