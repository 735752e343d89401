/*
 * Names a payload by its destination's getBTName() value, logging that value when debug is on.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.config.naming
{
    public class DestinationNamingScheme : AJMSNamingScheme
    {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.DestinationNamingScheme");

        /// <summary>
        /// The payload must be a JMSMessage or the cast throws; the properties map is ignored, and
        /// getBTName is called once for the log and again for the result.
        /// </summary>
        public override string getName(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IMatchPointPayload matchPointPayload, com.alvirel.ee.util.csspecific.collections.ADMap<string, string> properties)
        {
            JMSMessage jmsMessage = (JMSMessage) matchPointPayload;
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"returning jms destination name [{jmsMessage.getDestination().getBTName()}]");
            }
            return jmsMessage.getDestination().getBTName();
        }
    }
}
