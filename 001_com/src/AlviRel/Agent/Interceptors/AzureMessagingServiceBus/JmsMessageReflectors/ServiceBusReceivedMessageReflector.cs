/*
 * Adapts a Service Bus received message to the JMS-style reflector interface so it can be wrapped
 * as a JMSMessage. Properties are read from the message's application properties, and the
 * destination is built from the endpoint with its path set to the entity path. Text, map,
 * correlation and property-writing operations do nothing or return null or false.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Agent.Interceptors.AzureMessagingServiceBus.Reflectors;
using AlviRel.Common.Utilities.Reflectors;

namespace AlviRel.Agent.Interceptors.AzureMessagingServiceBus.JmsMessageReflectors
{
    internal sealed class ServiceBusReceivedMessageReflector : JMSMessageReflector
    {
        private readonly IServiceBusReceivedMessage _message;
        private readonly Uri _endpoint;
        private readonly string _path;

        /// <summary>
        /// The message goes to the base and is also kept locally for property lookups.
        /// </summary>
        public ServiceBusReceivedMessageReflector(Uri endpoint, string path, IServiceBusReceivedMessage message) : base(message)
        {
            _endpoint = endpoint;
            _path = path;
            _message = message;
        }

        public override string getTextMessageText()
        {
            return null;
        }

        /// <summary>
        /// No-op: property writes are discarded.
        /// </summary>
        public override void setProperty(string property, string value)
        {
        }

        public override bool propertyExists(string property)
        {
            var appProp = _message.ApplicationProperties.Wrapper;
            // A missing properties wrapper counts as the property being absent.
            return appProp != null && appProp.ContainsKey(property);
        }

        /// <summary>
        /// propertyType is ignored; a null property wrapper or a missing name both give null.
        /// </summary>
        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            var appProp = _message.ApplicationProperties.Wrapper;
            if (appProp == null || !appProp.TryGetValue(name, out object val))
            {
                return null;
            }

            return val;
        }

        public override bool itemExistsInMapMessage(string name)
        {
            return false;
        }

        public override object getMapMessageValue(JMSPropertyType jMSPropertyType, string name)
        {
            return null;
        }

        public override JMSDestination getDestination()
        {
            // UriBuilder keeps the endpoint's scheme, host and port and replaces only its path
            // with the entity path.
            var uriBuilder = new UriBuilder(_endpoint) { Path = _path };
            string destination = uriBuilder.ToString();
            // The same string serves as both names, with type UNKNOWN.
            return new JMSDestination(MessageDestinationType.UNKNOWN, destination, destination);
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
            // Creates a new JMSMessage around this reflector on each call.
            return new JMSMessage(this);
        }
    }
}
