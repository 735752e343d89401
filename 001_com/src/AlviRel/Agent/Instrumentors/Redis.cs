/*
 * Declares a reflection-backed view of a StackExchange.Redis connection multiplexer that exposes
 * its configured endpoints.
 */
using System.Collections.ObjectModel;
using System.Net;


using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Agent.Interceptors;

namespace AlviRel.Agent.Instrumentors
{
    internal static class Redis
    {
        /// <summary>
        /// A interface wrapping for the Redis.ConnectionMultiplexer object
        /// </summary>
        [RuntimeTarget("StackExchange.Redis.ConnectionMultiplexer, StackExchange.Redis")]
        [NugetPackage("StackExchange.Redis")]
        public interface IConnectionMultiplexer
        {
            /// <summary>
            /// The attribute names the member path RawConfig then EndPoints, so the endpoints come
            /// from the configuration object rather than from the multiplexer itself.
            /// </summary>
            [ReflectionProperty("RawConfig", "EndPoints")]
            Collection<EndPoint> EndPoints { get; }
        }
    }
}
