/*
 * Describes a web service invocation by service name, service URL, operation and action name.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	public interface IWebServiceInvokeInfo
	{
		System.String getWebServiceName();

		System.String getServiceURL();

		System.String getOperationName();

		System.String getActionName();
	}
}
