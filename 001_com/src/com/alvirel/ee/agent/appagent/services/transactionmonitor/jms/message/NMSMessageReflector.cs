/*
 * Adapts an NMS message to the JMS reflector interface by calling its members through reflection.
 * Properties are read with GetObjectProperty(string) and written with SetObjectProperty(string,
 * string). The text comes from "Text", the correlation ID from "NMSCorrelationID" and the
 * destination from "NMSDestination". The message type is mapped from the "NMSType" string.
 * Map-message access returns fixed values, and failures are logged and answered with null or
 * false, while getMessageType falls back to OBJECT.
 */
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class NMSMessageReflector : JMSMessageReflector
    {
        private const String NMSSetObjectProperty = "SetObjectProperty";
        private const String NMSGetObjectProperty = "GetObjectProperty";
        private const String NMSType = "NMSType";
        private const String NMSCorrelationID = "NMSCorrelationID";
        /// <summary>
        /// "Text" is used both as the name of the text member and as the NMSType value that
        /// getMessageType maps to TEXT.
        /// </summary>
        private const String NMSText = "Text";
        private const String NMSDestination = "NMSDestination";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.NMSMessageReflector");

        public NMSMessageReflector(object message) : base(message)
        {
        }

        public override string getTextMessageText()
        {
            try
            {
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, NMSText) as String;
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting message text:" + exception);
            }
            return null;
        }

        public override void setProperty(string property, string value)
        {
            try
            {
                if (message != null)
                {
                    // These parameter types select the SetObjectProperty overload that takes two
                    // strings, so the value is always passed as a string.
                    var types = new[]{typeof(string), typeof(string)};
                    var param = new object[]{property,value};
                    // The return value is ignored, because the call matters only for its effect on
                    // the message.
                    ReflectionUtility.invokeSimpleMethodGetter(message, NMSSetObjectProperty, types, param);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem setting property: " + property +". Value:" + value + ", Exception: " + exception);
            }
        }

        public override bool propertyExists(String property)
        {
            try
            {
                if (message != null)
                {
                    var types = new[] { typeof(string)};
                    var param = new object[] { property};
                    // A property that exists but holds null counts as missing, because existence
                    // is judged by a non-null value.
                    if (ReflectionUtility.invokeSimpleMethodGetter(message, NMSGetObjectProperty, types, param) != null)
                    {
                        return true;
                    }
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
                    var types = new[] { typeof(string) };
                    var param = new object[] { name };
                    // The value is returned as-is and is not converted to propertyType.
                    // propertyType appears only in the log message.
                    return ReflectionUtility.invokeSimpleMethodGetter(message, NMSGetObjectProperty, types, param);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting Message Property:" + name + "of type: " + propertyType + ", Exception" + exception);
            }
            return null;
        }

        /// <summary>
        /// Map items are always reported absent for NMS messages.
        /// </summary>
        public override bool itemExistsInMapMessage(string name)
        {
            try
            {
                return false;
            }
            catch (Exception exception)
            {
                Log.Error("Problem with item:" + name + ", Exception" + exception);
            }
            return false;
        }

        public override object getMapMessageValue(JMSPropertyType jMSPropertyType, string name)
        {
            try
            {
                // Map values are never read, so this is always null.
                return null; 
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting value:" + name + " of type: " + jMSPropertyType + ", Exception: " + exception);
            }
            return false;
        }

        public override JMSDestination getDestination()
        {
            try
            {
                if (message != null)
                {
                    // A destination that is not a string yields a null name, but the method still
                    // returns a QUEUE destination.
                    String result = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, NMSDestination) as String;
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
                if (message != null)
                {
                    return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, NMSCorrelationID) as String;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting NMSCorrelationID:" + exception);
            }
            return null;
        }

        public override MessageType getMessageType()
        {
            try
            {
                // The type string is compared exactly and case-sensitively.
                String type = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, NMSType) as String;
                // Example mapping: "Text" gives TEXT, "Bytes" gives BYTES, "Object" gives OBJECT
                // and "Map" gives MAP. Values such as "text", "Stream" or null fall through to
                // OBJECT.
                if (type == NMSText)
                {
                    return MessageType.TEXT;
                }
                if (type == "Bytes")
                {
                    return MessageType.BYTES;
                }
                if (type == "Object")
                {
                    return MessageType.OBJECT;
                }
                if (type == "Map")
                {
                    return MessageType.MAP;
                }
            }
            catch (Exception exception)
            {
                Log.Error("Problem getting message type:" + exception);
            }
            return MessageType.OBJECT;
        }

        public override JMSMessage getMessage()
        {
            // This returns a separate reflector instance over the same message.
            return new JMSMessage(new NMSMessageReflector(message));
        }
    }
}
