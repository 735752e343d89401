/*
 * Shared helpers and a global switch for tracking asynchronous continuations. Both helpers
 * delegate to ADotNetForkingThreadInstanceTrackerInterceptor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class AsyncCallContinuationTracker
    {
        /// <summary>
        /// Read by the async exit interceptors before any work. It is volatile so a change made on
        /// one thread is seen by the others.
        /// </summary>
        public static volatile bool AsyncTrackingEnable = true;

        public static TransactionIdentificationContext CreateContinuationTxIdCtx()
        {
            return ADotNetForkingThreadInstanceTrackerInterceptor.CreateDownStreamTxIdCtx(
                "Asynchronous Operation");
        }

        public static void CreateSnapshotExitCall(ContinuationType type, string details,
            com.alvirel.ee.controller.api.dto.NameValuePair[] props,
            TransactionIdentificationContext downStreamTxIdCtx)
        {
            // The exit-call name joins the type's string form and the configured component name
            // with "@". For example, type Foo and component "web" give "Foo@web".
            ADotNetForkingThreadInstanceTrackerInterceptor.CreateSnapshotExitCall(
                type + "@" + getTransactionMonitor().getConfigChannel().getComponentName(), details, props,
                downStreamTxIdCtx);
        }
    }
}
