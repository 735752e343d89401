/*
 * Static helpers that ask the transaction monitor's config channel and a request context whether
 * the agent is registered or enabled and whether correlation is disabled.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class TransactionDiscoveryUtils
	{
        public static bool isAgentRegistered(ITransactionMonitor txMonitor)
        {
            return txMonitor.getConfigChannel().isRegistered();
        }

        public static bool isCorrelationDisabled(ICurrentRequestContext requestContext)
        {
            // A null request context counts as correlation enabled.
            return requestContext != null && requestContext.isTransactionIdentificationDisabled();
        }

        public static bool isAgentEnabled(ITransactionMonitor txMonitor)
        {
            var configChannel = txMonitor.getConfigChannel();
            return configChannel != null && configChannel.isAgentEnabled();
        }
    }
}
