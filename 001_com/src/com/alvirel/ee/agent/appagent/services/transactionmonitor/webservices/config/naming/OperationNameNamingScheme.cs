/*
 * Names a transaction by the SOAP payload's operation name alone. A payload of another type makes
 * the cast throw InvalidCastException.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming {
    public class OperationNameNamingScheme : AWebServiceNamingScheme {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties) {
            return ((SOAPPayload) matchPointPayload).getOperationName();
        }
    }
}
