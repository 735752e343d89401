/*
 * Adapts an IBM MQ message to the JMS reflector interface, using the queue name given at
 * construction as the destination. propertyExists checks the message's "properties" member through
 * a static cached delegate. getMessageProperty only answers with the base class's lookup of
 * JMSCorrelationID, and only when "jms.Cid" is present.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;
using System.Collections;
using com.alvirel.ee.agent.util.reflect;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class IBMWMQMessageReflector : JMSMessageReflector
    {

        private readonly string _queueName;

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.IBMWMQMessageReflector");

        public IBMWMQMessageReflector(object message, string queueName) : base(message)
        {
            _queueName = queueName;
        }

        /// <summary>
        /// The field is static, so whatever InitOnceGetterDelegate stores here is shared by every
        /// instance.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary, object> _getProperties;

        public override bool propertyExists(string property)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getProperties, message, "properties", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            // There is no try here, so exceptions from the delegate reach the caller of
            // propertyExists.
            var properties = _getProperties.Call(message);
            if (properties == null)
            {
                Log.Debug("Failed to obtain message properties through delegate.");
                return false;
            }

            return properties.Contains(property);
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            // The name argument is not used. When "jms.Cid" exists, every call returns the base
            // lookup of JMSCorrelationID; otherwise it returns null.
            if (!propertyExists("jms.Cid"))
            {
                return null;
            }
            return base.getMessageProperty(propertyType, JMSCorrelationID);
        }

        public override JMSDestination getDestination()
        {
            try
            {
                // A null or empty queue name gives UNKNOWN_DESTINATION rather than a queue with an
                // empty name.
                if (string.IsNullOrEmpty(_queueName))
                {
                    return JMSDestination.UNKNOWN_DESTINATION;
                }
                return new JMSDestination(MessageDestinationType.QUEUE, _queueName, _queueName);
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting message Destination:" + exception);
            }
            return null;
        }

        public override string getJMSCorrelationID()
        {
            return null;
        }

        public override MessageType getMessageType() {
            return MessageType.OBJECT;
        }
    }
}
