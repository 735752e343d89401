/*
 * Exposes a fixed list of the six transaction entry point types that service endpoints support:
 * ASP.NET, ASP.NET web service, .NET remoting, WCF, POCO and JMS. The list is built once, when the
 * class is first used.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{

	using TransactionEntryPointTypeString = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeString;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	public class ServiceEndpointTypeHelper
	{

	  private static IList<string> supportedServiceEndpointTransactionEntryPointTypes = CollectionHelper.asList(TransactionEntryPointTypeString.ASP_DOTNET, TransactionEntryPointTypeString.ASP_DOTNET_WEB_SERVICE, TransactionEntryPointTypeString.DOTNET_REMOTING, TransactionEntryPointTypeString.WCF, TransactionEntryPointTypeString.POCO, TransactionEntryPointTypeString.DOTNET_JMS);

	  public static IList<string> getSupportedServiceEndpointTransactionEntryPointTypes()
	  {
		// Every call returns the same static list instance.
		return supportedServiceEndpointTransactionEntryPointTypes;
	  }
	}

}
