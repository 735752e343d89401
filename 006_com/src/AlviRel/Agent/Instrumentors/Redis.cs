/*
 * Describes StackExchange.Redis's ConnectionMultiplexer as an interface annotated with its runtime
 * type and NuGet package. Its EndPoints property is tagged with the member path RawConfig, then
 * EndPoints.
 */
using System.Collections.ObjectModel;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Instrumentors
{
    using System.Net;

    internal static class Redis
    {
        [RuntimeTarget("StackExchange.Redis.ConnectionMultiplexer, StackExchange.Redis")]
        [NugetPackage("StackExchange.Redis")]
        public interface IConnectionMultiplexer
        {
            [ReflectionProperty("RawConfig", "EndPoints")]
            Collection<EndPoint> EndPoints { get; }
        }
    }
}
