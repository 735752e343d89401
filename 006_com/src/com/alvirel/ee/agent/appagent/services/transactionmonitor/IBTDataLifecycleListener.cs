/*
 * Callbacks fired when transaction monitoring is switched off or on while running.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	public interface IBTDataLifecycleListener
	{
		void onTransactionMonitorHotDisable();
		
		void onTransactionMonitorHotEnable();
	}
}
