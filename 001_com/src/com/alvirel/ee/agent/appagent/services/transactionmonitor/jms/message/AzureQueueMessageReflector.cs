/*
 * Exposes an Azure queue message, reached by reflection, through the JMS reflector interface and
 * treats it as a text message. The text comes from the message's "AsString" member and the
 * correlation ID from "Id". The destination comes from the queue object passed in at construction,
 * by following Uri and then AbsoluteUri. Property and map-message operations return fixed values
 * that report nothing. getMessage wraps a new reflector around the same message and queue.
 */
using System;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class AzureQueueMessageReflector : JMSMessageReflector
    {
        private const String AzureQueueSetObjectProperty = "SetObjectProperty";
        private const String AzureQueueGetObjectProperty = "GetObjectProperty";
        private const String AzureQueueType = "MsgType";
        private const String AzureQueueCorrelationID = "Id";
        private const String AzureQueueText = "AsString";
        private const String AzureQueueDestination = "Destination";
        private const string AzureURI = "Uri";
        private const string AzureAbsolute = "AbsoluteUri";
        private const String AzureQueueToString = "ToString";
        private const String AzureQueueItemExists = "ItemExists";
        private const String AzureQueueGetObject = "GetObject";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.AzureQueueMessageReflector");
        /// <summary>
        /// getDestination reads the destination URI from this queue object, not from the message.
        /// </summary>
        public object _Queue;


        /// <summary>
        /// This is a getter chain: Uri is read from the queue, then AbsoluteUri from that result.
        /// </summary>
        private static string[] getter_Session = new String[] { AzureURI, AzureAbsolute };


        public AzureQueueMessageReflector(Object message, Object queue)
            : base(message)
        {
            _Queue = queue;
        }

        public override string getTextMessageText()
        {
            try
            {
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, AzureQueueText) as String;
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting message text:" + exception);
            }
            return null;
        }


        /// <summary>
        /// Properties are never written on Azure queue messages. This override and the ones below
        /// return fixed values, so every property and map item looks absent.
        /// </summary>
        public override void setProperty(string property, string value)
        {
            return;
           
        }

        public override Boolean propertyExists(String property)
        {
            
           return false;
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
           

            return null;
        }

        public override Boolean itemExistsInMapMessage(String name)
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
                // The guard tests message, but the URI is read from _Queue. A null message
                // therefore returns null without touching the queue.
                if ((message != null))
                {
                    // The getter walks the chain with a null string parameter. A result that is
                    // not a string gives a null name inside a QUEUE destination.
                    String result = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(this._Queue, getter_Session, null) as String;
                    return new JMSDestination(MessageDestinationType.QUEUE, result, result);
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
                if ((message != null))
                {
                    // The correlation ID is the message's Id member, cast to string.
                    return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, AzureQueueCorrelationID) as String;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting AzureQueueCorrelationID:" + exception);
            }
            return null;
        }

        public override MessageType getMessageType()
        {
            // The type is always TEXT, which matches getTextMessageText reading AsString.
            return MessageType.TEXT;
        }

        public override JMSMessage getMessage()
        {
            // This returns a separate reflector instance that shares this one's message and queue.
            return new JMSMessage(new AzureQueueMessageReflector(message, _Queue));
        }
    }
}
