/*
 * Exposes two configuration objects through getters: the service end point configuration and the
 * transaction match point configuration.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IConfigHolder
	{

		ServiceEndPointConfiguration getServiceEndPointConfig();

		TransactionMatchPointConfig getTransactionConfig();
	}
}
