/*
 * Shared Kafka constants: the topic placeholder used when a partition has no topic, and UTF-8 for
 * correlation header bytes.
 */
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Kafka
{
    internal static class KafkaSettings
    {
        public const string UnknownTopic = "unknown-topic";
        public static readonly Encoding CorrelationHeaderEncoding = Encoding.UTF8;
    }
}
