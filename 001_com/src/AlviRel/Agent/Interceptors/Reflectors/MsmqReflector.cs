/*
 * Adapts MSMQ messages to the JMS-style message reflector: it reports the queue as the message
 * destination and exposes a correlation header under the ralbevelheader property. The static
 * settings choose where that header is carried. AddCorrelationHeader writes it into either the
 * message Extension bytes or the Label on send, and GetCorrelationHeader reads it back on receive.
 * IsFilterRequired and AdjustFilter make a property filter retrieve the chosen field. Label access
 * goes through MsmqStringAccessor, which reads and writes the label entry in the message's private
 * property store by reflection. The error flags are static, so each kind of failure is logged at
 * Warn once and at Debug afterwards.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Messaging;
using System.Text;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using MessageType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageType;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    public class MsmqReflector : JMSMessageReflector
    {
        /// <summary>
        /// Selects the field used by AddCorrelationHeader, GetCorrelationHeader and the filter
        /// helpers. Any value other than Extension or Label makes them write nothing, return null
        /// or return false.
        /// </summary>
        public static CorrelationFields MsmqCorrelationField { get; set; }

        /// <summary>
        /// When true, CalculateDestination skips QueueName and derives the name from Path.
        /// </summary>
        public static bool MsmqQueueNameByPath { get; set; }

        public static bool MsmqSingleThreaded { get; set; }

        /// <summary>
        /// Prefix written before the transaction header and separated from it by '*'.
        /// GetCorrelationHeader uses it to tell its own value from an unrelated label or extension.
        /// </summary>
        public const string MsmqHeader = "Sng=Hdr";

        private static bool _isLoggedSetHeaderException;

        private static bool _isLoggedGetHeaderException;

        private static bool _isLoggedQueueName;

        /// <summary>
        /// Set once QueueName has thrown; from then on every queue's name is derived from its Path.
        /// </summary>
        private static bool _usePathAsName;

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.correlation.MsmqReflector");

        private readonly Message _message;

        private readonly MessageQueue _messageQueue;

        private readonly string _correlationHeader;

        public MsmqReflector(MessageQueue messageQueue, object message, object invokedObject, string correlationHeader) : base(invokedObject)
        {
            _messageQueue = messageQueue;
            // A non-Message object leaves _message null, and the correlation property is then
            // reported as absent.
            _message = message as Message;
            _correlationHeader = correlationHeader;
        }

        public override bool propertyExists(string property)
        {
            return property == "ralbevelheader" && _message != null;
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string name)
        {
            if (name == "ralbevelheader" && _message != null)
            {
                // Returns the header passed in at construction; the message itself is not read
                // again.
                return _correlationHeader;
            }

            return null;
        }

        /// <summary>
        /// Prefers QueueName unless that is disabled, then falls back to Path. A null queue gives
        /// MSMQ.UnknownDestination, and a null or unreadable path gives MessageQueue.
        /// </summary>
        public static string CalculateDestination(MessageQueue messageQueue)
        {
            if (messageQueue == null)
            {
                return "MSMQ.UnknownDestination";
            }

            if (!MsmqQueueNameByPath && !_usePathAsName)
            {
                try
                {
                    return messageQueue.QueueName;
                }
                catch (Exception)
                {
                    _usePathAsName = true;
                }
            }

            string destName = null;
            try
            {
                string fullPath = messageQueue.Path;
                if (fullPath != null)
                {
                    // A local path loses everything up to its first backslash, e.g.
                    // '.\private$\orders' becomes 'private$\orders'; any other path is used whole.
                    destName = !fullPath.StartsWith(@".\") ? fullPath : fullPath.Substring(fullPath.IndexOf('\\') + 1);
                }
            }
            catch (Exception ex)
            {
                Log.Log(_isLoggedQueueName ? LogLevel.Debug : LogLevel.Warn, ex, "Getting MSMQ queue name is throwing exception");
                _isLoggedQueueName = true;
            }

            return destName ?? "MessageQueue";
        }

        public override JMSDestination getDestination()
        {
            string destName = CalculateDestination(_messageQueue);
            // The computed name is passed for both name arguments.
            return new JMSDestination(MessageDestinationType.QUEUE, destName, destName);
        }

        public override string getJMSCorrelationID()
        {
            return null;
        }

        public override MessageType getMessageType()
        {
            return MessageType.OBJECT;
        }

        /// <summary>
        /// Builds MsmqHeader + '*' + transactionHeader, e.g. 'Sng=Hdr*abc', and stores it in the
        /// configured field. Failures are caught and logged rather than thrown to the caller.
        /// </summary>
        public static void AddCorrelationHeader(Message message, string transactionHeader)
        {
            string correlation = MsmqHeader + "*" + transactionHeader;

            try
            {
                switch (MsmqCorrelationField)
                {
                    case CorrelationFields.Extension:
                        // GetCorrelationHeader decodes with the same Encoding.Default, so sender
                        // and receiver must share that default encoding.
                        message.Extension = Encoding.Default.GetBytes(correlation);
                        break;
                    case CorrelationFields.Label:
                        // dotnet still has limit of 498 characters for label, not sure for how long
                        // https://github.com/dotnet/corefx/blob/master/src/System.Messaging/src/System/Messaging/Message.cs
                        // https://stackoverflow.com/questions/2441004/maximum-size-of-message-body-for-system-messaging-messagequeue
                        message.Label = "A";
                        // The accessor then overwrites the label entry directly in the message's
                        // property store with the full correlation string, shortened to the length
                        // limit if needed.
                        var msg = new MsmqStringAccessor(message);
                        msg.Label = correlation;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Log(_isLoggedSetHeaderException ? LogLevel.Debug : LogLevel.Warn, ex, "Setting MSMQ correlation header is throwing exception");
                _isLoggedSetHeaderException = true;
            }
        }

        public static string GetCorrelationHeader(Message message)
        {
            string corrHeader = null;
            if (message != null)
            {
                try
                {
                    string correlation = null;
                    switch (MsmqCorrelationField)
                    {
                        case CorrelationFields.Extension:
                            // If Extension is null, GetString throws; the catch logs it and the
                            // result stays null.
                            correlation = Encoding.Default.GetString(message.Extension);
                            break;
                        case CorrelationFields.Label:
                            var msg = new MsmqStringAccessor(message);
                            correlation = msg.Label;
                            break;
                    }

                    if (correlation != null)
                    {
                        // Splitting into at most two parts keeps any further '*' in the header:
                        // 'Sng=Hdr*abc*def' yields 'abc*def', while a value without the Sng=Hdr
                        // prefix yields null.
                        string[] parts = correlation.Split("*".ToCharArray(), 2);
                        if (parts.Length == 2 && parts[0] == MsmqHeader)
                        {
                            corrHeader = parts[1];
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Log(_isLoggedGetHeaderException ? LogLevel.Debug : LogLevel.Warn, ex, "Getting MSMQ correlation header is throwing exception");
                    _isLoggedGetHeaderException = true;
                }
            }

            return corrHeader;
        }

        /// <summary>
        /// True only for Extension or Label, the fields that AdjustFilter turns on.
        /// </summary>
        public static bool IsFilterRequired()
        {
            switch (MsmqCorrelationField)
            {
                case CorrelationFields.Extension:
                case CorrelationFields.Label:
                {
                    return true;
                }

                default:
                {
                    return false;
                }
            }
        }

        public static void AdjustFilter(MessagePropertyFilter filter)
        {
            switch (MsmqCorrelationField)
            {
                case CorrelationFields.Extension:
                {
                    filter.Extension = true;
                    // Requests the extension property and sets its default receive buffer to 1024
                    // bytes.
                    filter.DefaultExtensionSize = 1024;
                    break;
                }

                case CorrelationFields.Label:
                {
                    filter.Label = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Reads and writes the label as ASCII bytes in the message's internal property table. The
        /// table is reached through the private properties field and its GetUI4, GetString, SetUI4
        /// and SetString methods.
        /// </summary>
        public class MsmqStringAccessor
        {
            public const int MESSAGE_PROPID_BASE = 0;
            public const int MESSAGE_PROPID_LABEL = MESSAGE_PROPID_BASE + 11;
            public const int MESSAGE_PROPID_LABEL_LEN = MESSAGE_PROPID_BASE + 12;

            private const int MsmqLabelLengthMax = 498;

            private readonly Message _message;
            /// <summary>
            /// Static, so the getter for the properties field is built once and shared by every
            /// accessor instance.
            /// </summary>
            private static DynamicMethodUtils.SafeGetterDelegate<object, object> _propertyGetterDelegate;

            public MsmqStringAccessor(Message message)
            {
                _message = message;
            }

            private object GetPropertiesField()
            {
                // https://github.com/Microsoft/referencesource/blob/master/System.Messaging/System/Messaging/message.cs
                DynamicMethodUtils.InitOnceGetterDelegate(ref _propertyGetterDelegate, _message, "properties");
                return _propertyGetterDelegate.Call(_message);
            }

            public string Label
            {
                get
                {
                    object properties = GetPropertiesField();
                    object lenObj = ReflectionUtility.invokeMethod(properties, "GetUI4", new[] { typeof(int) }, new object[] { MESSAGE_PROPID_LABEL_LEN });
                    if (lenObj == null)
                    {
                        return null;
                    }

                    // The stored length counts two-byte units, so it is doubled, clamped to the
                    // buffer size and stripped of trailing zero bytes. For 'Sng=Hdr*abc' written
                    // by the setter, the stored length is 6, giving 12 bytes; byte 11 is zero
                    // padding, so 11 bytes decode back to the 11-character string.
                    int len = 2 * (int)lenObj;
                    var bytes = (byte[])ReflectionUtility.invokeMethod(properties, "GetString", new[] { typeof(int) }, new object[] { MESSAGE_PROPID_LABEL });
                    len = bytes.Length < len ? bytes.Length : len;
                    while (len > 0 && bytes[len - 1] == 0)
                    {
                        --len;
                    }

                    // assuming bytes contains ASCII chars only
                    return Encoding.ASCII.GetString(bytes, 0, len);
                }

                set
                {
                    // shorten the value if needed
                    while (value.Length > MsmqLabelLengthMax)
                    {
                        // Values over 498 characters are cut back at their last '*' until they
                        // fit, dropping whole trailing segments. A value with no '*' left is cut
                        // to an empty string.
                        int newLength = Math.Max(value.LastIndexOf("*"), 0);
                        value = value.Substring(0, newLength);
                    }

                    object properties = GetPropertiesField();
                    // The size is the character count rounded up to even, plus one zero byte, so
                    // the buffer length is odd and the buffer ends in zero: 11 characters give 13
                    // bytes and 10 give 11.
                    var bytes = new byte[value.Length + (value.Length & 1) + 1]; // same as in Encoding.GetBytes(value)

                    // assuming bytes contains ASCII chars only
                    Encoding.ASCII.GetBytes(value, 0, value.Length, bytes, bytes.GetLowerBound(0));

                    // Stores half the buffer size, rounded down, which the getter doubles again:
                    // 13 bytes store 6.
                    ReflectionUtility.invokeMethod(properties, "SetUI4", new[] { typeof(int), typeof(int) }, new object[] { MESSAGE_PROPID_LABEL_LEN, bytes.Length / 2 });
                    ReflectionUtility.invokeMethod(properties, "SetString", new[] { typeof(int), typeof(byte[]) }, new object[] { MESSAGE_PROPID_LABEL, bytes });
                }
            }
        }
    }
}
