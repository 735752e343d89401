/*
 * Gives a view of HttpRequestMessage with the request URI and its headers, using the same
 * framework and package listings as IHttpHeaders.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Http;

namespace AlviRel.Agent.Interceptors.Http
{
    [RuntimeTarget("System.Net.Http.HttpRequestMessage, System.Net.Http", MinimumSupportedVersion = "2.0.0")]
    [FrameworkReference(
       name: "Microsoft.NETCore.App",
       Versions = "[3.1,)")]
    [NugetPackage(name: "System.Net.Http", Versions = "[2.0,)")]
    public interface IHttpRequestMessage
    {
        public Uri RequestUri { get; }
        /// <summary>
        /// The raw side is typed as a sequence of header names paired with their values, and the
        /// typed side is IHttpHeaders, so headers can be added, removed or checked.
        /// </summary>
        public Reflector<IEnumerable<KeyValuePair<string, IEnumerable<string>>>, IHttpHeaders> Headers { get; }
    }
}
