/*
 * Describes System.Net.Http's HttpRequestMessage from version 2.0.0, exposing only its Headers
 * property as a Reflector whose second type argument is IHttpRequestHeaders.
 */
using System.Net.Http;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    [RuntimeTarget("System.Net.Http.HttpRequestMessage, System.Net.Http", MinimumSupportedVersion = "2.0.0")]
    [NugetPackage("System.Net.Http")]
    public interface IHttpRequestMessage
    {
        Reflector<object, IHttpRequestHeaders> Headers { get; }
    }
}
