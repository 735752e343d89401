
/*
 * Carries the state captured at an ASP.NET Core entry point: whether that call started a
 * transaction, its method execution environment, and an opaque interceptor state object.
 */
namespace AlviRel.Agent.Services.TransactionMonitor.AspDotNetCore
{
    class AspDotNetCoreEntryPointState
    {
        public AspDotNetCoreEntryPointState(bool startedTransaction, MethodExecutionEnv entryPointMee, object aspDotNetCoreInterceptorState)
        {
            StartedTransaction = startedTransaction;
            EntryPointMee = entryPointMee;
            AspDotNetCoreInterceptorState = aspDotNetCoreInterceptorState;
        }

        internal object AspDotNetCoreInterceptorState { get; set; }

        internal bool StartedTransaction { get; set; }

        internal readonly MethodExecutionEnv EntryPointMee;
    }
}
