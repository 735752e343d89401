/*
 * Wraps a RabbitMQ basic-get result whose queue name is supplied by the caller. It gives the base
 * class the result's "BasicProperties" member, read by reflection. A null value logs a warning,
 * and the message then has no readable headers.
 */
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class RabbitMQBasicGetResultReflector : ARabbitMQMessageReflector
    {

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.RabbitMQBasicGetResultReflector");

        public RabbitMQBasicGetResultReflector(object message, string queueName) : base(message, queueName)
        {
        }
        protected override object GetBasicProperties()
        {
            var basicProperties = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, "BasicProperties");
            if (basicProperties == null)
            {
                Log.Warn("BasicProperties of the received message is null. Agent will not be able to read any properties of the message.");
                return null;
            }
            return basicProperties;
        }
    }
}
