/*
 * Reflection view of ASP.NET Core's response cookie collection, exposing its Delete and Append
 * calls.
 */
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    [RuntimeTarget(
        "Microsoft.AspNetCore.Http.IResponseCookies, Microsoft.AspNetCore.Http.Features",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Http.Features", Versions = "2.0")]
    public interface IResponseCookies
    {
        /// <summary>
        /// RuntimeType names the real parameter type, so the object passed here must be a
        /// CookieOptions instance from Http.Features.
        /// </summary>
        void Delete(string name, [RuntimeType("Microsoft.AspNetCore.Http.CookieOptions, Microsoft.AspNetCore.Http.Features")] object cookieOptions);
        void Append(string name, string value, [RuntimeType("Microsoft.AspNetCore.Http.CookieOptions, Microsoft.AspNetCore.Http.Features")] object cookieOptions);
    }
}
