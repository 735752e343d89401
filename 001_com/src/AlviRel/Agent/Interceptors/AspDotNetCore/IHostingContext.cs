/*
 * Typed reflection views over ASP.NET Core hosting and HTTP objects, chained from the hosting
 * context to its HttpContext and then on to the request and response. Each interface is bound to a
 * runtime type by name and version range. Members marked ReflectionProperty follow the listed
 * member names in order, and request members that begin with HttpContext climb back from the
 * request to its connection, user and session.
 */
using System.Security.Principal;
using System.Collections;
using System.Collections.Generic;
using System.Net;

using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.AspDotNetCore
{
    /// <summary>
    /// The type changed namespace at 3.0: this target covers 2.0 up to but not including 3.0, and
    /// the next target covers 3.0 and later.
    /// </summary>
    [RuntimeTarget(
        "Microsoft.AspNetCore.Hosting.Internal.HostingApplication+Context, Microsoft.AspNetCore.Hosting",
        MinimumSupportedVersion = "2.0",
        MaximumNotSupportedVersion = "3.0")]
    [RuntimeTarget(
        "Microsoft.AspNetCore.Hosting.HostingApplication+Context, Microsoft.AspNetCore.Hosting",
        MinimumSupportedVersion = "3.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Hosting", Versions = "2.0")]
    public interface IHostingContext
    {
        /// <summary>
        /// Wrapped in a Reflector so the raw HttpContext object can be read through IHttpContext.
        /// </summary>
        Reflector<object, IHttpContext> HttpContext { get; }
    }

    [RuntimeTarget(
        "Microsoft.AspNetCore.Http.HttpContext, Microsoft.AspNetCore.Http.Abstractions",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Http.Abstractions", Versions = "2.0")]
    public interface IHttpContext
    {
        Reflector<object, IHttpRequest> Request { get; }

        Reflector<object, IHttpResponse> Response { get; }

        [ReflectionProperty("User", "Identity", "Name")]
        string User { get; }
    }

    [RuntimeTarget(
        "Microsoft.AspNetCore.Http.HttpRequest, Microsoft.AspNetCore.Http.Abstractions",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Http.Abstractions", Versions = "2.0")]
    public interface IHttpRequest
    {
        string Method { get; }

        string Scheme { get; }

        bool IsHttps { get; }

        /// <summary>
        /// Host is a HostString: for a Host header of myhost:8080 this gives myhost, HostValue
        /// gives myhost:8080 and Port gives 8080; Port is null when no port is given.
        /// </summary>
        [ReflectionProperty("Host", "Host")]
        string Host { get; }

        [ReflectionProperty("Host", "Value")]
        string HostValue { get; }

        [ReflectionProperty("Host", "Port")]
        int? Port { get; }

        /// <summary>
        /// With the app mounted at /api and a request to /api/users, PathBase is /api and Path is
        /// /users.
        /// </summary>
        [ReflectionProperty("Path", "Value")]
        string Path { get; }

        [ReflectionProperty("PathBase", "Value")]
        string PathBase { get; }

        IEnumerable Headers { get; }

        IEnumerable<KeyValuePair<string, string>> Cookies { get; }

        IEnumerable Query { get; }

        /// <summary>
        /// QueryString.Value keeps the leading question mark, for example ?id=5.
        /// </summary>
        [ReflectionProperty("QueryString", "Value")]
        string QueryString { get; }

        /// <summary>
        /// In ASP.NET Core, reading Form throws when the content type is not a form, so check this
        /// first.
        /// </summary>
        bool HasFormContentType { get; }

        IEnumerable Form { get; }

        /// <summary>
        /// Null when the request has no Content-Length header.
        /// </summary>
        long? ContentLength { get; }

        string ContentType { get; }

        System.Collections.Generic.IDictionary<string, object> RouteValues { get; }

        [ReflectionProperty("HttpContext", "User")]
        IPrincipal User { get; }

        [ReflectionProperty("HttpContext", "User", "Identity", "IsAuthenticated")]
        bool IsAuthenticated { get; }

        [ReflectionProperty("HttpContext", "User", "Identity", "Name")]
        string RemoteUser { get; }

        [ReflectionProperty("HttpContext", "Connection", "RemoteIpAddress")]
        IPAddress RemoteAddress { get; }

        [ReflectionProperty("HttpContext", "Connection", "RemotePort")]
        int RemotePort { get; }

        [ReflectionProperty("HttpContext", "Connection", "LocalIpAddress")]
        IPAddress LocalAddress { get; }

        [ReflectionProperty("HttpContext", "Connection", "LocalPort")]
        int LocalPort { get; }

        [ReflectionProperty("HttpContext", "Session")]
        object Session { get; }

        /// <summary>
        /// In ASP.NET Core, HttpContext.Session throws when session middleware is not configured.
        /// </summary>
        [ReflectionProperty("HttpContext", "Session", "Keys")]
        IEnumerable<string> SessionKeys { get; }

        [ReflectionProperty("HttpContext", "Items")]
        IDictionary<object, object> Items { get; }
    }

    [RuntimeTarget(
        "Microsoft.AspNetCore.Http.HttpResponse, Microsoft.AspNetCore.Http.Abstractions",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage(
        "Microsoft.AspNetCore.Http.Abstractions", Versions = "2.0")]
    public interface IHttpResponse
    {
        IEnumerable Headers { get; }

        /// <summary>
        /// Left as object; in ASP.NET Core, response cookies are write-only, offering Append and
        /// Delete but no reads.
        /// </summary>
        object Cookies { get; }

        System.IO.Stream Body { get; }

        int StatusCode { get; }

        string ContentType { get; }
    }
}
