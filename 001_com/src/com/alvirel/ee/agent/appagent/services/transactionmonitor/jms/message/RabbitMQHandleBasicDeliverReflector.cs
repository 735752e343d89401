/*
 * Builds a RabbitMQ reflector from the basic-properties object and routing values handed to a
 * delivery handler, not from a message object, so the base class receives a null message. The
 * queue name is the exchange, or the routing key when the exchange is exactly "". Headers are read
 * from the stored properties object.
 */
using System.Transactions;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class RabbitMQHandleBasicDeliverReflector : ARabbitMQMessageReflector
    {
        private readonly object _basicProperties;
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.RabbitMQHandleBasicDeliverReflector");

        /// <summary>
        /// Only an exact "" falls back to routingKey. A null exchange passes null through, so
        /// getDestination returns UNKNOWN_DESTINATION.
        /// </summary>
        public RabbitMQHandleBasicDeliverReflector(object basicProperties, string exchange, string routingKey) : base(null, (exchange != "") ? exchange : routingKey)
        {
            _basicProperties = basicProperties;
        }

        /// <summary>
        /// The properties object is passed back unchanged, and the base class caches it on first
        /// use.
        /// </summary>
        protected override object GetBasicProperties()
        {
            if (_basicProperties == null)
            {
                Log.Warn("BasicProperties of the received message is null. Agent will not be able to read any properties of the message.");
                return null;
            }
            return _basicProperties;
        }
    }
}
