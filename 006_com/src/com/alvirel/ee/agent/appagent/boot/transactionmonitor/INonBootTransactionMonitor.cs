/*
 * Exposes the current transaction as an IBootTransactionContext.
 */
namespace com.alvirel.ee.agent.appagent.boot.transactionmonitor
{
	public interface INonBootTransactionMonitor
	{
	  IBootTransactionContext getBootCurrentTransaction();

	}
}
