/*
 * Base for API delegates; isNotInitialized is true whenever the transaction monitor's config
 * channel reports controller communication as inactive.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    public abstract class ATransactionDelegate
    {

        protected ATransactionDelegate() 
        { 
        }

        protected internal virtual bool isNotInitialized()
        {
            return !TransactionMonitoringService.getTransactionMonitor().getConfigChannel().isControllerCommunicationActive();
        }
    }
}
