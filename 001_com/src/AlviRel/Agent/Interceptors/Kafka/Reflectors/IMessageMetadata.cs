/*
 * Reads and replaces the headers on a Confluent.Kafka MessageMetadata object, for client versions
 * 1.0.0 and later.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System.Collections;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [RuntimeTarget(
        "Confluent.Kafka.MessageMetadata, Confluent.Kafka",
        MinimumSupportedVersion                      = "1.0.0.0")]
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0-beta3,)")]
    public interface IMessageMetadata
    {
        Reflector<IEnumerable, IHeaders> Headers { get; }

        /// <summary>
        /// Bound to the same Headers member as the getter above, this setter takes the raw
        /// collection while the getter returns a wrapped IHeaders view.
        /// </summary>
        [ReflectionProperty(nameof(Headers))]
        IEnumerable HeadersRaw { set; }
    }
}
