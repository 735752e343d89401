/*
 * Adapts a RabbitMQ message, reached only through reflection, to the JMS-style reflector interface
 * used for transaction monitoring. Each subclass supplies the basic-properties object through
 * GetBasicProperties. BasicProperties calls it once per instance and caches the result, including
 * null. Headers then reads the "Headers" member of that object through a cached getter delegate.
 * Header lookups, the body bytes and the queue-based destination all go through this base, and the
 * lookups log exceptions and return a fallback value instead of throwing.
 */
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Transactions;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message
{
    public abstract class ARabbitMQMessageReflector : JMSMessageReflector
    {
        private const string Body = "Body";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.jms.ARabbitMQMessageReflector");
        /// <summary>
        /// A separate flag lets a null result from GetBasicProperties be cached too. Testing
        /// _basicProperties for null alone would call the subclass again, and repeat its warning,
        /// on every access.
        /// </summary>
        private bool _basicPropertiesInitialized;
        private object _basicProperties;
        /// <summary>
        /// This is a per-instance slot that the first Headers access fills and later accesses
        /// reuse.
        /// </summary>
        private DynamicMethodUtils.SafeGetterDelegate<object, object> _getHeaders;
        /// <summary>
        /// A null or empty name makes getDestination report UNKNOWN_DESTINATION.
        /// </summary>
        protected readonly string QueueName;

        private object BasicProperties
        {
            get
            {
                if (!_basicPropertiesInitialized)
                {
                    _basicProperties = GetBasicProperties();
                    _basicPropertiesInitialized = true;
                }
                return _basicProperties;
            }
        }

        private IDictionary Headers
        {
            get
            {
                // With no properties object there are no headers, and callers treat null as
                // "property absent".
                if (BasicProperties == null)
                {
                    return null;
                }
                // The binding flags include non-public and static members, so the Headers member
                // is found whatever its visibility.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getHeaders, BasicProperties, "Headers", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                // A Headers value that is not an IDictionary yields null, which is the same as
                // having no headers.
                return _getHeaders.Call(BasicProperties) as IDictionary;
            }
        }

        protected abstract object GetBasicProperties();

        public override bool holdsUntypedMessage()
        {
            return true;
        }

        public override byte[] getMessageBytes()
        {
            try
            {
                // A Body value that is not a byte array gives null. An exception falls through to
                // NullContentArray instead.
                return ReflectionUtility.invokeSimplePropertyOrFieldGetter(message, Body) as byte[];
            }
            catch(Exception exception)
            {
                Log.Error("Problem getting message body:" + exception);
            }
            return NullContentArray;
        }

        protected ARabbitMQMessageReflector(object message, string queueName) : base(message)
        {
            QueueName = queueName;
        }

        public override bool propertyExists(string property)
        {
            try
            {
                if (Headers == null)
                {
                    return false;
                }
                // Keys are matched by the header dictionary's own comparison.
                return Headers.Contains(property);
            }
            catch(Exception exception)
            {
                Log.Error("Problem with property:" + property + ", Exception: " + exception);
            }
            return false;
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            try
            {
                if (Headers != null && Headers.Contains(name))
                {
                    // A value that is not a byte array leaves bytes null. The exception this
                    // causes is caught below, and the method then returns null.
                    var bytes = Headers[name] as byte[];
                    // Encoding.Default depends on the runtime, so non-ASCII header bytes may
                    // decode differently on different hosts.
                    var value = Encoding.Default.GetString(bytes, 0, bytes.Length);
                    // This one header is removed from the live header dictionary once it is read.
                    // After that, propertyExists returns false for it and getMessageProperty
                    // returns null.
                    if (name == "ralbevelheader")
                    {
                        Headers.Remove(name);
                    }
                    return value;
                }
            }
            catch(Exception exception)
            {
                Log.Error("Problem getting Message Property:" + name + "of type: " + propertyType + ", Exception" + exception);
            }
            return null;
        }

        public override JMSDestination getDestination()
        {
            try
            {
                if (!String.IsNullOrEmpty(QueueName))
                {
                    // The queue name serves as both the destination name and its display name.
                    return new JMSDestination(MessageDestinationType.QUEUE, QueueName, QueueName);
                }
                return JMSDestination.UNKNOWN_DESTINATION;
            }
            catch(Exception exception)
            {
                Log.Error("Problem getting message Destination:" + exception);
            }
            return null;
        }

        /// <summary>
        /// RabbitMQ messages report no correlation ID through this interface.
        /// </summary>
        public override string getJMSCorrelationID()
        {
            return null;
        }

        /// <summary>
        /// Every RabbitMQ message is reported as OBJECT, whatever its body holds.
        /// </summary>
        public override MessageType getMessageType()
        {
            return MessageType.OBJECT;
        }
    }
}
