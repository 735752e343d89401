namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	/// <summary>
	/// Provide access to service endpoint configuration and transaction (matchpoint) configuration
	/// </summary>
	public interface IConfigHolder
	{
		/// <summary>
		/// Service endpoint configuration; the transaction match point configuration is available
		/// separately.
		/// </summary>
		com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointConfiguration getServiceEndPointConfig();
		com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig getTransactionConfig();
	}
}
