/*
 * Views Confluent.Kafka's Headers collection as a plain IEnumerable that also accepts new entries;
 * Add takes the value as raw bytes, so any text must be encoded before the call.
 */
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.Headers, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0-beta,)")]
    public interface IHeaders : IEnumerable
    {
        void Add(string key, byte[] val);
    }
}
