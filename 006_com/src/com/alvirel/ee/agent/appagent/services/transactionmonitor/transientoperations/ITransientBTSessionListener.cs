/*
 * Notified when the transient BT match point config changes and when the transient BT session
 * ends.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations
{
	public interface ITransientBTSessionListener
	{
		void onTransientBTConfigChange(com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig config);

		void onTransientBTSessionEnd();
	}
}
