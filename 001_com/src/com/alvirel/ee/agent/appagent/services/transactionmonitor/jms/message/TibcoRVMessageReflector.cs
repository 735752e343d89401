/*
 * Gives a message object the same reflector interface as other message kinds, reading its members
 * through reflection by the names in the constants. Properties map onto message fields:
 * setProperty adds one through AddField, and reads go through GetField, whose Value is returned.
 * Map-message lookups and the correlation ID have fixed answers, and getMessageType always reports
 * TEXT. The destination name is assembled from the transport reached through the message's source.
 * Most accessors log and return a default on any exception.
 */
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;
using AlviRel.Log;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public class TibcoRVMessageReflector : JMSMessageReflector
    {
        /// <summary>
        /// Member names looked up by reflection on the message and on the objects reached from it.
        /// </summary>
        private const string TibcoRVSetObjectProperty = "AddField";
        private const string TibcoRVGetObjectProperty = "GetField";
        private const string TibcoRVText = "GetSendSubject";
        private const string TibcoRVMessageFieldValue = "Value";
        private const string TibcoRVSource = "source";
        private const string TibcoRVGetObject = "GetObject";
        private const string RVNetTransport = "NetTransport";
        private const string RVTransport = "Transport";
        private const string RVListener = "Listener";
        private const string RVNetwork = "Network";
        private const string RVService = "Service";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.TibcoRVMessageReflector");

        public TibcoRVMessageReflector(Object message)
            : base(message)
        {
        }

        /// <summary>
        /// Reads the member named by TibcoRVText through the property-or-field getter; a result
        /// that is not a string comes back as null.
        /// </summary>
        public override String getTextMessageText()
        {
            try
            {
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, TibcoRVText) as String;
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message text:" + e);
            }
            return null;
        }

        /// <summary>
        /// Adds a field through AddField with two string arguments and ignores the return value.
        /// With a null message nothing happens.
        /// </summary>
        public override void setProperty(String property, String value)
        {
            try
            {
                if (message != null)
                {
                    Type[] argTypes = { typeof(String), typeof(String) };
                    Object[] args = { property, value };
                    ReflectionUtility.invokeSimpleMethodGetter(message, TibcoRVSetObjectProperty, argTypes, args);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem setting property: " + property + ". Value:" + value + ", Exception: " + e);
            }
        }

        /// <summary>
        /// A property counts as present when GetField returns a non-null field object.
        /// </summary>
        public override bool propertyExists(String property)
        {
            try
            {
                if (message != null)
                {
                    Object[] args = { property };
                    Type[] argTypes = { typeof(String) };
                    Object mr = ReflectionUtility.invokeSimpleMethodGetter(message, TibcoRVGetObjectProperty, argTypes, args);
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
        /// Works in two steps: GetField returns a field object, and that object's Value member is
        /// the result. A missing field gives null without logging.
        /// </summary>
        public override Object getMessageProperty(JMSPropertyType propertyType, String name)
        {
            try
            {
                if (message != null)
                {
                    var args = new object[] { name };
                    Type[] argTypes = { typeof(String) };
                    Object mr = ReflectionUtility.invokeSimpleMethodGetter(message, TibcoRVGetObjectProperty, argTypes, args);
                    if (mr != null)
                    {
                        return ReflectionUtility.invokeSimplePropertyOrFieldGetter(mr, TibcoRVMessageFieldValue);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting Message Property:" + name + "of type: " + propertyType.ToString() + ", Exception" + e);
            }
            return null;
        }

        /// <summary>
        /// Map-message items are not looked up for this message kind, so the answer is always
        /// false; getMapMessageValue likewise always returns null.
        /// </summary>
        public override bool itemExistsInMapMessage(String name)
        {
            return false;
        }

        public override object getMapMessageValue(JMSPropertyType jMSPropertyType, String name)
        {
            return null;
        }

        /// <summary>
        /// Walks message, then source, then Transport, and names the destination host, underscore,
        /// service. For example, a null Network and a Service of "svc" give "localhost_svc". If
        /// source or Transport is null, the name stays empty, and any exception during the walk
        /// gives "TibcoRV" without logging.
        /// </summary>
        public override JMSDestination getDestination()
        {
            try
            {
                if (message != null)
                {
                    String destn = "";

                    Object rvSource = message;

                    try
                    {
                        rvSource = ReflectionUtility.invokeSimplePropertyOrFieldGetter(rvSource, TibcoRVSource);
                        if (rvSource != null)
                        {
                            rvSource = ReflectionUtility.invokeSimplePropertyOrFieldGetter(rvSource, RVTransport);
                        }
                        if (rvSource != null)
                        {
                            Object rvHost = ReflectionUtility.invokeSimplePropertyOrFieldGetter(rvSource, RVNetwork);
                            // "localhost" is used when Network is null; a non-string Network
                            // becomes null through the as-cast.
                            String rvHostStr = "localhost";
                            if (rvHost != null)
                            {
                                rvHostStr = rvHost as String;
                            }

                            Object rvDaemon = ReflectionUtility.invokeSimplePropertyOrFieldGetter(rvSource, RVService);
                            destn = rvHostStr;
                            // A null Service leaves the name as the host alone, with no
                            // underscore.
                            if (rvDaemon != null)
                            {
                                destn += "_";
                                destn += rvDaemon as String;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        destn = "TibcoRV";
                    }

                    return new JMSDestination(MessageDestinationType.QUEUE, destn, destn);
                }
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message Destination:" + e);
            }
            return null;
        }

        /// <summary>
        /// Always null for this message kind.
        /// </summary>
        public override String getJMSCorrelationID()
        {
            return null;
        }

        public override JMSMessage getMessage()
        {
            return new JMSMessage(new TibcoRVMessageReflector(message));
        }

        /// <summary>
        /// Reports TEXT for every message.
        /// </summary>
        public override MessageType getMessageType()
        {
            try
            {
                return MessageType.TEXT;
            }
            catch (Exception e)
            {
                Log.Error("Problem getting message type:" + e);
            }
            return MessageType.OBJECT;
        }
    }
}
