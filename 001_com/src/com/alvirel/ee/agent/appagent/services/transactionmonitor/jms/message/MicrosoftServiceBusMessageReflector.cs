/*
 * Adapts a Microsoft Service Bus message, read through reflection, to the JMS reflector interface.
 * Application properties come from the message's "Properties" member as an IDictionary<string,
 * object>. The correlation ID comes from "CorrelationId". The destination is the receiver path
 * reached through ReceiveContext, then MessageReceiver, then Path. Text, property writes and
 * map-message access return fixed values, and errors are logged and answered with false or null.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System.Transactions;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class MicrosoftServiceBusMessageReflector : JMSMessageReflector
    {

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.MicrosoftServiceBusMessageReflector");

        public MicrosoftServiceBusMessageReflector(object message) : base(message)
        {

        }

        /// <summary>
        /// The text is always null, and getMessageType reports OBJECT.
        /// </summary>
        public override string getTextMessageText()
        {
            return null;
        }

        /// <summary>
        /// Setting a property has no effect on the message.
        /// </summary>
        public override void setProperty(string property, string value)
        {
        }

        public override bool propertyExists(String property)
        {
            try
            {
                if (message != null)
                {
                    // If Properties is missing or has another type, dic is null. ContainsKey then
                    // throws, and the catch turns that into false.
                    var dic = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, "Properties") as IDictionary<string, object>;
                    return dic.ContainsKey(property);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem with property:" + property + ", Exception: " + exception);
            }
            return false;
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            try
            {
                if (message != null)
                {
                    var dic = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, "Properties") as IDictionary<string, object>;
                    // The key is checked before indexing because the IDictionary indexer throws
                    // KeyNotFoundException for a missing key. A null result means the key is
                    // absent or its value is null.
                    if(dic.ContainsKey(name))
                    {
                        return dic[name];
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting Message Property:" + name + "of type: " + propertyType + ", Exception" + exception);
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
            try
            {
                if (message != null)
                {
                    // The chain is read from the inside out: ReceiveContext from the message,
                    // MessageReceiver from that, then Path.
                    String result = ReflectionUtility.invokeSimplePropertyOrFieldGetter(
                                        ReflectionUtility.invokeSimplePropertyOrFieldGetter(
                                            ReflectionUtility.invokeSimplePropertyOrFieldGetter(
                                                message, "ReceiveContext"), "MessageReceiver"), "Path") as string;
                    // The destination type is UNKNOWN rather than QUEUE, and the path serves as
                    // both name and display name.
                    return new JMSDestination(MessageDestinationType.UNKNOWN, result, result);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting message Destination:" + exception);
            }
            return null;
        }

        public override string getJMSCorrelationID()
        {
            try
            {
                if (message != null)
                {
                    // A CorrelationId that is not a string yields null.
                    return ReflectionUtility.invokeSimplePropertyOrFieldGetter(this.message, "CorrelationId") as string;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting CorrelationId:" + exception);
            }
            return null;
        }

        public override MessageType getMessageType()
        {
            return MessageType.OBJECT;
        }

        public override JMSMessage getMessage()
        {
            // This returns a separate reflector instance over the same message.
            return new JMSMessage(new MicrosoftServiceBusMessageReflector(message));
        }

        
    }
}
