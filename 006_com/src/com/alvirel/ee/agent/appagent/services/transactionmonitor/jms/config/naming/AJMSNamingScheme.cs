/*
 * Abstract base for JMS naming schemes; subclasses supply INamingScheme's getName, building a name
 * from a match-point payload and a property map.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming
{
    public abstract class AJMSNamingScheme : INamingScheme
    {
        public abstract string getName(IMatchPointPayload matchPointPayload, HashMap<string, string> properties);
    }
}
