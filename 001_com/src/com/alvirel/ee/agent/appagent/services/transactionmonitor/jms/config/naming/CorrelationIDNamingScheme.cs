/*
 * Names a payload by its JMS correlation ID; the payload must be a JMSMessage or the cast throws
 * InvalidCastException, and the properties map is not used.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming
{
    public class CorrelationIDNamingScheme : AJMSNamingScheme
    {
        public override string getName(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload matchPointPayload, com.alvirel.ee.util.csspecific.collections.ADMap<string, string> properties)
        {
            return ((JMSMessage)matchPointPayload).getJmsCorrelationID();
        }
    }
}
