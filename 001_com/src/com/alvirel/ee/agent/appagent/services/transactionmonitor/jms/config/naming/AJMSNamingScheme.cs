/*
 * Base type for naming schemes that derive a name from a JMS payload; getName takes the payload
 * and a string property map, and each subclass decides how the name is built.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming
{
    public abstract class AJMSNamingScheme : com.alvirel.ee.agent.appagent.services.transactionmonitor.config.INamingScheme
    {

        public abstract string getName(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload matchPointPayload, com.alvirel.ee.util.csspecific.collections.ADMap<string, string> properties);
    }



}
