/*
 * Read-only view of a web service endpoint as four strings: service name, WSDL port, operation
 * name and transport URL.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public interface IEndPointReflector
    {
        string getWebServiceName();
        string getWSDLPort();
        string getOperationName();
        string getTransportURL();
    }
}
