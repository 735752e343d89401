/*
 * Reads a Kafka message header's key and its value as raw bytes, from Confluent.Kafka's IHeader in
 * client versions 1.0.0 and later.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.IHeader, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0,)")]
    public interface IHeader
    {
        string Key { get; }
        byte[] GetValueBytes();
    }
}
