/*
 * Adapts an NServiceBus version 6 message context to the JMS message reflector contract, so JMS
 * transaction-monitoring code can read it like a JMS message. Property lookups go to the context's
 * header dictionary. The destination comes from the ReceiveAddress extension, and the message type
 * is always reported as bytes. Text, map values and correlation ID are never supplied, so callers
 * get null or false for them.
 */
using AlviRel.Agent.Interceptors.NServiceBus.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;

namespace AlviRel.Agent.Interceptors.NServiceBus.JmsMessageReflectors
{
    internal sealed class NServiceBusV6MessageContextReflector : JMSMessageReflector
    {
        /// <summary>
        /// The message body goes to the base reflector, and the context is kept so headers and the
        /// address can be read later.
        /// </summary>
        public NServiceBusV6MessageContextReflector(IMessageContext messageContext) : base(messageContext.Body)
        {
            MessageContext = messageContext;
        }

        public IMessageContext MessageContext { get; }

        public override string getTextMessageText()
        {
            return null;
        }

        public override void setProperty(string property, string value)
        {
        }

        public override bool propertyExists(string property)
        {
            return MessageContext.Headers != null && MessageContext.Headers.ContainsKey(property);
        }

        /// <summary>
        /// The property type is ignored and a header value is returned as its string. Null comes
        /// back both when the context has no header dictionary and when the name is absent.
        /// </summary>
        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            if (MessageContext.Headers == null)
            {
                return null;
            }

            if (MessageContext.Headers.TryGetValue(name, out string headerValue))
            {
                return headerValue;
            }

            return null;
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
            string destination = MessageContext.ReceiveAddress();
            // The same address string fills both name arguments, and the destination kind is left
            // UNKNOWN.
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
            // Builds a fresh reflector over the same context rather than handing out this
            // instance.
            return new JMSMessage(new NServiceBusV6MessageContextReflector(MessageContext));
        }
    }
}
