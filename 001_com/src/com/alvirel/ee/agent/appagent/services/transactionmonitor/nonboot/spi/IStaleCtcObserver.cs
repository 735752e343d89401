/*
 * Callback interface that receives a transaction context reported as stale.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IStaleCtcObserver
	{
		void onStaleContext(ICurrentTransactionContext context);
	}
}
