/*
 * Gives a view of System.Net.Http HttpHeaders for adding, removing and checking headers by name.
 * It lists both the Microsoft.NETCore.App framework from 3.1 and the System.Net.Http package from
 * 2.0.
 */
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using AlviRel.Agent.Interceptors.Http;

namespace AlviRel.Agent.Interceptors.Http
{
    [RuntimeTarget("System.Net.Http.Headers.HttpHeaders, System.Net.Http", MinimumSupportedVersion = "2.0.0")]
    [FrameworkReference(
       name: "Microsoft.NETCore.App",
       Versions = "[3.1,)")]
    [NugetPackage(name: "System.Net.Http", Versions = "[2.0,)")]
    public interface IHttpHeaders
    {
        public void Add(String name, String value);
        /// <summary>
        /// Remove and Contains pass back the Boolean result of the target call.
        /// </summary>
        public Boolean Remove(String name);
        public Boolean Contains(String name);
    }
}
