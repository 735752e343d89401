/*
 * Names a transaction as WSDL port and operation joined by a dot: OrdersPort and Get give
 * OrdersPort.Get. A null part concatenates as empty, so two nulls give a lone dot.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming {
    public class PortAndOperationNameNamingScheme : AWebServiceNamingScheme {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties) {
            SOAPPayload soapRequest = (SOAPPayload) matchPointPayload;
            return soapRequest.getWSDLPort() + "." + soapRequest.getOperationName();
        }
    }
}
