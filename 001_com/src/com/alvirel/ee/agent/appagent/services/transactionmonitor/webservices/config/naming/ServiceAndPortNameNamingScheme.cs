/*
 * Names a transaction as service name and WSDL port joined by a dot: Orders and OrdersPort give
 * Orders.OrdersPort. A null part concatenates as empty.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    public class ServiceAndPortNameNamingScheme : AWebServiceNamingScheme
    {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            SOAPPayload soapRequest = (SOAPPayload)matchPointPayload;
            return soapRequest.getWebServiceName() + "." + soapRequest.getWSDLPort();
        }
    }
}
