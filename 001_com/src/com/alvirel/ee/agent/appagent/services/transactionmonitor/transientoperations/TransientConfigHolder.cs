/*
 * Wraps a single TransactionMatchPointConfig as an IConfigHolder, so a transient transaction
 * definition can be passed wherever a config holder is expected. It returns the wrapped config
 * unchanged and always reports no service end point configuration.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations {
using ServiceEndPointConfiguration = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.ServiceEndPointConfiguration;
using IConfigHolder = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IConfigHolder;
using TransactionMatchPointConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.TransactionMatchPointConfig;

public class TransientConfigHolder : IConfigHolder
{
	private TransactionMatchPointConfig transactionMatchPointConfig;

	public TransientConfigHolder(TransactionMatchPointConfig transactionMatchPointConfig)
	{
		this.transactionMatchPointConfig = transactionMatchPointConfig;
	}

	public virtual ServiceEndPointConfiguration getServiceEndPointConfig()
	{
		return null;
	}

	public virtual TransactionMatchPointConfig getTransactionConfig()
	{
		return transactionMatchPointConfig;
	}
}

}
