/*
 * Reads the descriptor of a gRPC method from Grpc.Core.IMethod: its call type, its service name,
 * its short name and its full name.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Grpc;

#nullable enable

namespace AlviRel.Agent.Interceptors.Grpc
{
    [NugetPackage("Grpc.Core.Api", Versions = "[2.30,)")]
    [RuntimeTarget("Grpc.Core.IMethod, Grpc.Core.Api", MinimumSupportedVersion = "1.19")]
    public interface IMethod
    {
        /// <summary>
        /// Typed Object, with its real type coming from the target assembly.
        /// </summary>
        public Object Type { get; }
        public string ServiceName { get; }
        public String Name { get; }
        public string FullName { get; }
    }
}
