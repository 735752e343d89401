/*
 * Names a transaction as service, WSDL port and operation joined by dots: Orders, OrdersPort and
 * Get give Orders.OrdersPort.Get. Null parts concatenate as empty.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    public class ServicePortAndOperationNameNamingScheme : AWebServiceNamingScheme
    {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            SOAPPayload soapRequest = (SOAPPayload)matchPointPayload;
            return soapRequest.getWebServiceName() + "." + soapRequest.getWSDLPort() + "." + soapRequest.getOperationName();
        }
    }
}
