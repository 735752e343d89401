/*
 * Reads a web service endpoint's name, WSDL port, operation name and transport URL.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
	public interface IEndPointReflector
	{
		System.String getWebServiceName();

		System.String getWSDLPort();

		System.String getOperationName();

		System.String getTransportURL();
	}
}
