/*
 * Base type for the web-service naming schemes: a subclass turns a match-point payload, together
 * with a property map, into a transaction name.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.config.naming {
    public abstract class AWebServiceNamingScheme : com.alvirel.ee.agent.appagent.services.transactionmonitor.config.INamingScheme {
        public abstract string getName(IMatchPointPayload matchPointPayload, ADMap<string, string> properties);
    }
}
