/*
 * Names a transaction from the SOAP payload's transport URL, shaped by
 * UriOperations.applyNamingScheme with the given properties. Unlike the sibling schemes it checks
 * the payload type first, so a non-SOAP payload or a missing URL gives null instead of an
 * exception.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.util;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming
{
    public class ServiceUrlNamingScheme : AWebServiceNamingScheme
    {
        public override string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties)
        {
            if (matchPointPayload is SOAPPayload)
            {
                string transportUrl = ((SOAPPayload)matchPointPayload).getTransportURL();
                if (transportUrl != null) {
                    return UriOperations.applyNamingScheme(transportUrl, properties);
                }
            }
            return null;
        }
    }
}
