/*
 * Declares one accessor returning the current IBootTransactionContext.
 */
namespace com.alvirel.ee.agent.appagent.boot.transactionmonitor
{
    public interface INonBootTransactionMonitor
    {
        IBootTransactionContext getBootCurrentTransaction();
    }
}
