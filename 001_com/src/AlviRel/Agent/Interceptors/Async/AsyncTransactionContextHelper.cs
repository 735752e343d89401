/*
 * Builds the correlation header for an exit call made from async code by temporarily giving the
 * transaction context an async-operation caller chain derived from its own chain. When there is no
 * context, or no async chain can be built, it returns the disabling header instead. The swap is
 * undone in a finally block, so the context gets its original chain back even if header generation
 * throws.
 */
namespace AlviRel.Agent.Interceptors.Async
{
    internal static class AsyncTransactionContextHelper
    {
        /// <summary>
        /// Generates the transaction correlation header for an async execution,
        /// using an async operation caller chain in place of the current transaction's caller chain.
        /// The original caller chain is restored afterwards.
        /// </summary>
        public static string GetTransactionHeader(com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext context)
        {
            // With no transaction to correlate, the disabling header is returned rather than null.
            if (context == null)
            {
                return com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelator.getDisablingCorrelationHeader();
            }
            var originalCallerChain = context.getCallerComponentList();
            var asyncCallerChain = ExitCallAsync.CreateAsyncOperationCallerChain(originalCallerChain);
            // A null async chain means the exit cannot be correlated, so the header disables
            // correlation downstream.
            if (asyncCallerChain == null)
            {
                return com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelator.getDisablingCorrelationHeader();
            }
            // This flag is computed before the chain is swapped, so it is evaluated against the
            // context while it still holds its original caller chain.
            var isAetbTransaction = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitorHelper.determineIfETELatencyDefinedTransaction(context);
            context.setCallerComponentList(asyncCallerChain);
            try
            {
                // Assumes the context has a current exit call, whose type, subtype, component ID
                // and component are all read from it; the two false arguments and the correlated
                // exit call counter are passed through unchanged.
                return com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.TransactionCorrelator.getCorrelationHeader(context, context.getCurrentExitCall().getExitType(), context.getCurrentExitCall().getExitSubtype(), context.getCurrentExitCall().getComponentID(), context.getCorrelatedExitCallCounter(),
                    false, false, context.getCurrentExitCall().getExitComponent(), isAetbTransaction, com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor(), com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor().getConfigChannel());
            }
            finally
            {
                context.setCallerComponentList(originalCallerChain);
            }
        }
    }
}
