/*
 * Types the Grpc.Core.ServerCallContext members read here: method name, host and request headers.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    [RuntimeTarget("Grpc.Core.ServerCallContext, Grpc.Core.Api", MinimumSupportedVersion = "2.0.0")]
    [NugetPackage("Grpc.Core.Api", Versions = "[2.30,)")]
    public interface IServerCallContext
    {
        string Method { get; }
        string Host { get; }

        /// <summary>
        /// Headers are a Reflector over object and IMetadata, not a plain type.
        /// </summary>
        Reflector<object, IMetadata> RequestHeaders { get; }
    }
}
