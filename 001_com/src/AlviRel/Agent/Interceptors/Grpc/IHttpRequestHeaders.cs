/*
 * Describes the Add(name, value) member of System.Net.Http.Headers.HttpRequestHeaders, which the
 * RuntimeTarget attribute names with a minimum version of 2.0.0.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    [RuntimeTarget("System.Net.Http.Headers.HttpRequestHeaders, System.Net.Http", MinimumSupportedVersion = "2.0.0")]
    [NugetPackage("System.Net.Http")]
    public interface IHttpRequestHeaders
    {
        void Add(string name, string value);
    }
}
