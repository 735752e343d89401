/*
 * Reads and writes a message object through reflection, finding its members by the string names
 * held in the constants rather than through its type. The message reference itself is held by the
 * JMSMessageReflector base. Every accessor except getMessage catches any exception, logs it and
 * returns null, false or MessageType.OBJECT, so a missing member or a failed call does not reach
 * the caller. getTextMessageText, itemExistsInMapMessage and getMessageType do not test message
 * for null and depend on that catch.
 */
using com.alvirel.ee.agent.util.reflect;
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class TibcoEMSMessageReflector : JMSMessageReflector
    {
        /// <summary>
        /// Member names looked up on the message object. TibcoEMSText also doubles as the "Text"
        /// type value that getMessageType compares against.
        /// </summary>
        private const string TibcoEMSSetObjectProperty = "SetObjectProperty";
        private const string TibcoEMSGetObjectProperty = "GetObjectProperty";
        private const string TibcoEMSType = "MsgType";
        private const string TibcoEMSCorrelationID = "CorrelationID";
        private const string TibcoEMSText = "Text";
        private const string TibcoEMSDestination = "Destination";
        private const string TibcoEMSToString = "ToString";
        private const string TibcoEMSItemExists = "ItemExists";
        private const string TibcoEMSGetObject = "GetObject";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.TibcoEMSMessageReflector");

        public TibcoEMSMessageReflector(Object message)
            : base(message)
        {
        }

        /// <summary>
        /// The as-cast turns a non-string value into null rather than an exception.
        /// </summary>
        public override string getTextMessageText()
        {
            try
            {
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, TibcoEMSText) as String;
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message text:" + e);
            }
            return null;
        }

        /// <summary>
        /// Calls SetObjectProperty with two string arguments and ignores its return value. With a
        /// null message nothing happens and nothing is logged.
        /// </summary>
        public override void setProperty(String property, String value)
        {
            try
            {
                if (message != null)
                {
                    Type[] argTypes = { typeof(String), typeof(String) };
                    Object[] args = { property, value };
                    ReflectionUtility.invokeSimpleMethodGetter(message, TibcoEMSSetObjectProperty, argTypes, args);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem setting property: " + property + ". Value:" + value + ", Exception: " + e);
            }
        }

        /// <summary>
        /// A property counts as present only when GetObjectProperty returns non-null, so a property
        /// that exists with a null value reads as absent.
        /// </summary>
        public override bool propertyExists(String property)
        {
            try
            {
                if (message != null)
                {
                    Type[] argTypes = { typeof(String) };
                    Object[] args = { property };
                    Object mr = ReflectionUtility.invokeSimpleMethodGetter(message, TibcoEMSGetObjectProperty, argTypes, args);
                    if (mr != null)
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem with property:" + property + ", Exception: " + e);
            }
            return false;
        }

        /// <summary>
        /// propertyType appears only in the log text; the lookup uses the name alone.
        /// </summary>
        public override Object getMessageProperty(JMSPropertyType propertyType, String name)
        {
            try
            {
                if (message != null)
                {
                    Type[] argTypes = { typeof(String) };
                    Object[] args = { name };
                    return ReflectionUtility.invokeSimpleMethodGetter(message, TibcoEMSGetObjectProperty, argTypes, args);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting Message Property:" + name + "of type: " + propertyType.ToString() + ", Exception" + e);
            }
            return null;
        }

        /// <summary>
        /// The result is unboxed to bool, so a null or non-bool result throws, and the catch turns
        /// that into false.
        /// </summary>
        public override bool itemExistsInMapMessage(String name)
        {
            try
            {
                Type[] argTypes = { typeof(String) };
                Object[] args = { name };
                return (bool)ReflectionUtility.invokeSimpleMethodGetter(message, TibcoEMSItemExists, argTypes, args);
            }
            catch (Exception e)
            {
                Log.Error("Problem with item:" + name + ", Exception" + e);
            }
            return false;
        }

        /// <summary>
        /// Reads the named map entry through GetObject; jMSPropertyType serves only the log text.
        /// </summary>
        public override Object getMapMessageValue(JMSPropertyType jMSPropertyType, String name)
        {
            try
            {
                if (message != null)
                {
                    Type[] argTypes = { typeof(String) };
                    Object[] args = { name };
                    return ReflectionUtility.invokeSimpleMethodGetter(message, TibcoEMSGetObject, argTypes, args);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting value:" + name + " of type: " + jMSPropertyType.ToString() + ", Exception: " + e);
            }
            return null;
        }


        /// <summary>
        /// Reads the Destination member and calls ToString on it. That text is passed as both name
        /// arguments, and the destination type here is always QUEUE.
        /// </summary>
        public override JMSDestination getDestination()
        {
            try
            {
                if (message != null)
                {
                    String destn = ReflectionUtility.invokeSimpleMethodGetter(ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, TibcoEMSDestination),
                        TibcoEMSToString) as String;
                    return new JMSDestination(MessageDestinationType.QUEUE, destn, destn);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message Destination:" + e);
            }
            return null;
        }

        public override String getJMSCorrelationID()
        {
            try
            {
                if (message != null)
                {
                    return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, TibcoEMSCorrelationID) as String;
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting TibcoEMSCorrelationID:" + e);
            }
            return null;
        }

        /// <summary>
        /// Maps MsgType "Text", "Bytes", "Object" and "Map" to the matching MessageType by
        /// case-sensitive string equality. Any other value, null or a failure falls through to
        /// OBJECT.
        /// </summary>
        public override com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageType getMessageType()
        {
            try
            {
                String type = ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, TibcoEMSType) as String;
                if (type == TibcoEMSText)
                {
                    return MessageType.TEXT;
                }
                else if (type == "Bytes")
                {
                    return MessageType.BYTES;
                }
                else if (type == "Object")
                {
                    return MessageType.OBJECT;
                }
                else if (type == "Map")
                {
                    return MessageType.MAP;
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message type:" + e);
            }
            return MessageType.OBJECT;
        }

        /// <summary>
        /// Wraps the same message reference in a new reflector inside a JMSMessage.
        /// </summary>
        public override JMSMessage getMessage()
        {
            return new JMSMessage(new TibcoEMSMessageReflector(message));
        }
    }
}
