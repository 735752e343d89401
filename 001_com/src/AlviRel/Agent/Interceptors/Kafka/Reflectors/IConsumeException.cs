/*
 * Reads the consumer record from a Confluent.Kafka ConsumeException as a plain Object.
 */
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Kafka;

#nullable enable

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    [NugetPackage("Confluent.Kafka", Versions = "[1.0.0-beta3,)")]
    [RuntimeTarget("Confluent.Kafka.ConsumeException, Confluent.Kafka", MinimumSupportedVersion = "1.0.0.0")]
    public interface IConsumeException
    {
        /// <summary>
        /// Left as Object, so its runtime type is not fixed by this view.
        /// </summary>
        public Object ConsumerRecord { get; }
    }
}
