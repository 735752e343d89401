/*
 * Adapts a Kafka consume result to the JMS message reflector interface so transaction monitoring
 * can read a topic destination and a correlation header. Header reads go through the message
 * metadata: byte-typed lookups return raw header bytes, and only the one string header named
 * "ralbevelheader" is decoded. Every other lookup returns null or false, and property writes are
 * ignored. Unknown is a shared placeholder with no message, metadata or topic.
 */
#nullable enable
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;
using AlviRel.Agent.Interceptors.Kafka.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.Kafka.JmsMessageReflectors
{
    /// <summary>
    /// Implementation of JMSMessageReflector that can read Kafka messages.
    /// </summary>
    internal sealed class KafkaConsumerMessageReflector : JMSMessageReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.KafkaConsumerMessageReflector");

        /// <summary>
        /// Placeholder with null metadata, so every property lookup returns null and the
        /// destination topic becomes "unknown-topic".
        /// </summary>
        public static readonly KafkaConsumerMessageReflector Unknown = new KafkaConsumerMessageReflector(null!, null, null);

        private readonly string _topic;

        /// <summary>
        /// Reads the message object, its wrapper and the topic from the consume result, so
        /// consumeResult and its Message must be non-null.
        /// </summary>
        public KafkaConsumerMessageReflector(IConsumeResult consumeResult) : this(consumeResult.Message.Object, consumeResult.Message.Wrapper, consumeResult.Topic)
        {
        }

        private KafkaConsumerMessageReflector(object messageObject, IMessageMetadata? messageMetadata, string? topic) : base(messageObject)
        {
            MessageMetadata = messageMetadata;
            // Falls back to "unknown-topic" when there is no topic, so getDestination always has a
            // name.
            _topic = topic ?? "unknown-topic";
        }

        /// <summary>
        /// Kafka message metadata (Headers, etc.)
        /// </summary>
        public IMessageMetadata? MessageMetadata { get; }

        public override string? getTextMessageText() => null;

        public override void setProperty(string property, string value)
        {
        }

        /// <summary>
        /// Reports false when there is no metadata instead of throwing.
        /// </summary>
        public override bool propertyExists(string property) => MessageMetadata?.Headers.Wrapper.HeaderExists(property) ?? false;

        public override object? getMessageProperty(JMSPropertyType propertyType, string name)
        {
            if (MessageMetadata == null)
            {
                return null;
            }

            switch (propertyType)
            {
                case JMSPropertyType.BYTE:
                {
                    // Returns the header bytes, or null when the header lookup finds nothing.
                    return MessageMetadata.Headers.Wrapper.TryGetLastBytes(name, out byte[]? headerValue) ? headerValue : null;
                }
                case JMSPropertyType.STRING:
                {
                    // Only this header name is decoded for STRING lookups; other names reach the
                    // break and return null.
                    if (name == "ralbevelheader")
                    {
                        if (!MessageMetadata.Headers.Wrapper.TryGetLastBytes(name, out byte[]? headerValue))
                        {
                            Log.Debug("No Correlation Header in Kafka Message");
                            return null;
                        }

                        try
                        {
                            // Decodes the bytes with the configured correlation encoding; on
                            // failure the bytes are logged as hex and null is returned.
                            return KafkaSettings.CorrelationHeaderEncoding.GetString(headerValue);
                        }
                        catch (Exception e)
                        {
                            Log.Warn($"Failed to Get Correlation Header from Kafka Message bytes[] \"{BitConverter.ToString(headerValue)}\" using Encoding \"{KafkaSettings.CorrelationHeaderEncoding}\": {e}");
                            return null;
                        }
                    }

                    // Property types other than BYTE and STRING also end up at the final null.
                    break;
                }
            }

            return null;
        }

        public override bool itemExistsInMapMessage(string name) => false;

        public override object? getMapMessageValue(JMSPropertyType jMSPropertyType, string name) => null;

        /// <summary>
        /// The topic is used for both name arguments of the destination.
        /// </summary>
        public override JMSDestination getDestination() => new JMSDestination(MessageDestinationType.TOPIC, _topic, _topic);

        public override string? getJMSCorrelationID() => null;

        public override MessageType getMessageType() => MessageType.OBJECT;

        /// <summary>
        /// Wraps a new reflector with the same message, metadata and topic, except for Unknown,
        /// which is wrapped as itself.
        /// </summary>
        public override JMSMessage getMessage() => new JMSMessage(this == Unknown ? this : new KafkaConsumerMessageReflector(message, MessageMetadata, _topic));
    }
}
