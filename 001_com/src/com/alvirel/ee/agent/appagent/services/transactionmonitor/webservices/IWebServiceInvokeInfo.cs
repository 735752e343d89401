/*
 * Read-only description of a web service invocation as four strings: service name, URL, operation
 * and action.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public interface IWebServiceInvokeInfo
    {
        string getWebServiceName();
        string getServiceURL();
        string getOperationName();
        string getActionName();
    }
}
