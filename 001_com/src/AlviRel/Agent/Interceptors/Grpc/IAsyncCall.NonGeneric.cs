/*
 * Gives a non-generic view of the Grpc.Core AsyncCall`2 client call. It reads the method, host,
 * target and headers through the call's Details and writes raw headers through a lowercase member
 * path.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    /// <summary>
    /// Targets the open generic AsyncCall`2 without naming type arguments, so one view serves every
    /// request and response type.
    /// </summary>
    [NugetPackage("Grpc.Core", Versions = "[2.23.0,)")]
    [RuntimeTarget("Grpc.Core.Internal.AsyncCall`2, Grpc.Core", MinimumSupportedVersion = "2.0.0.0")]
    public interface IAsyncCall
    {
        [ReflectionProperty("Details", "Method")]
        public string Method { get; }

        [ReflectionProperty("Details", "Host")]
        public string Host { get; }

        [ReflectionProperty("Details", "Channel", "Target")]
        public string Target { get; }

        /// <summary>
        /// Headers are wrapped as IMetadata, so values can be read by key and entries added.
        /// </summary>
        [ReflectionProperty("Details", "Options", "Headers")]
        public Reflector<Object, IMetadata> Headers { get; }

        /// <summary>
        /// Write-only, and its path uses lowercase names (details, options, headers), unlike the
        /// capitalized paths the getters follow.
        /// </summary>
        [ReflectionProperty("details", "options", "headers")]
        public Object RawHeaders { set; }
    }
}
