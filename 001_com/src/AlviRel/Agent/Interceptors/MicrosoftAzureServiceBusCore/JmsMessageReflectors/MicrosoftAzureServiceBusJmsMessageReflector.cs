/*
 * Adapts an Azure Service Bus message to the agent's JMS message reflector. Only user properties
 * and the destination are backed by data: properties come from MessageReflector, and the
 * destination path comes from MessageReceivePumpReflector using the invoked object. Text, map
 * values, correlation id and property writes are stubs, and the message type is always BYTES.
 */
using AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.JmsMessageReflectors
{
    public class MicrosoftAzureServiceBusJmsMessageReflector : JMSMessageReflector
    {
        private readonly object _invokedObject;

        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.jms.MicrosoftAzureServiceBusJmsMessageReflector");

        public MicrosoftAzureServiceBusJmsMessageReflector(object message, object invokedObject) : base(message)
        {
            _invokedObject = invokedObject;
        }

        public override string getTextMessageText()
        {
            return null;
        }

        public override void setProperty(string property, string value)
        {
        }

        public override bool propertyExists(string property)
        {
            // True only if the UserProperties dictionary can be read and contains the key.
            return MessageReflector.TryGetProperties(message, out var properties) && properties.ContainsKey(property);
        }

        /// <summary>
        /// The property type is ignored; the raw stored value is returned as is. A missing key or
        /// unreadable dictionary gives null after a debug log.
        /// </summary>
        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            if (MessageReflector.TryGetProperties(message, out var properties) && properties.ContainsKey(name))
            {
                return properties[name];
            }

            Log.Debug($"Key [{name}] is missing in Azure Service Bus Message Properties");
            return null;
        }

        public override bool itemExistsInMapMessage(string name)
        {
            return false;
        }

        public override object getMapMessageValue(JMSPropertyType jmsPropertyType, string name)
        {
            return null;
        }

        public override JMSDestination getDestination()
        {
            // With no invoked object there is nothing to read the path from, so null is returned;
            // a null path instead gives UNKNOWN_DESTINATION.
            if (_invokedObject == null)
            {
                Log.Debug("Cannot get destination if invoked object is null");
                return null;
            }

            var path = MessageReceivePumpReflector.GetPath(_invokedObject);
            if (path != null)
            {
                // The receiver path is used as both the name and the display value of an
                // UNKNOWN-type destination.
                return new JMSDestination(MessageDestinationType.UNKNOWN, path, path);
            }

            Log.Debug("Cannot generate JMS Destination if path is null");
            return JMSDestination.UNKNOWN_DESTINATION;
        }

        public override string getJMSCorrelationID()
        {
            return null;
        }

        public override MessageType getMessageType()
        {
            return MessageType.BYTES;
        }

        public override JMSMessage getMessage()
        {
            // Wraps a new reflector over the same message and invoked object instead of this
            // instance.
            return new JMSMessage(new MicrosoftAzureServiceBusJmsMessageReflector(message, _invokedObject));
        }
    }
}
