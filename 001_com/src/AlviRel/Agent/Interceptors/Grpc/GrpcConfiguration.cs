/*
 * Decides whether ASP.NET Core instrumentation should skip a request because it is gRPC traffic,
 * recognized by the content type application/grpc. The getter reads Request.ContentType from the
 * HttpContext through reflection. The comparison ignores case, so APPLICATION/GRPC also matches.
 */
using System;
using System.Reflection;
using static AlviRel.Agent.Configuration;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Grpc
{
    internal static class GrpcConfiguration
    {
        public const string GrpcEnabled = "grpc-enabled";
        private const string GrpcContentType = "application/grpc";
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.GrpcConfiguration");

        private static readonly SafeGetter<string> _contentTypeGetter = new SafeGetter<string>(
            RuntimeTargets.AspNetCore.HttpContext,
            new[] { "Request", "ContentType" },
            false,
            BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// When false, SkipAspNetCoreInstrumentation returns false without reading the content
        /// type.
        /// </summary>
        public static bool Enabled { get; set; } = true;

        public static bool SkipAspNetCoreInstrumentation(Marker<AspDotNetCore.IHttpContext> httpContext)
        {
            if (!Enabled)
                return false;

            var httpContextContentType = _contentTypeGetter.Invoke(httpContext.Value);
            Log.Trace($"Incoming ASP.Net Core Endpoint middleware call with content type {httpContextContentType}");
            // Only an exact match counts: application/grpc+proto does not match, and a null
            // content type gives false.
            return GrpcContentType.Equals(httpContextContentType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
