/*
 * Holds the runtime type names of library types the agent refers to by name, as string literals
 * converted to RuntimeTypeName, grouped by library. RuntimeTargets and RuntimeTypes build their
 * entries from these fields, so changing a string here changes what both of them look up.
 */
using AlviRel.Common.Utilities;

namespace AlviRel.Agent
{
    internal static class Libraries
    {
        public static class Collections
        {
            /// <summary>
            /// Names without a comma give only the namespace-qualified type; names with one also
            /// carry the assembly name after the comma, as in .NET assembly-qualified type names.
            /// </summary>
            public static readonly RuntimeTypeName KeyValuePair = "System.Collections.Generic.KeyValuePair";
            public static readonly RuntimeTypeName IDictionary = "System.Collections.Generic.IDictionary";
        }

        public static class Extensions
        {
            public static readonly RuntimeTypeName StringValues = "Microsoft.Extensions.Primitives.StringValues, Microsoft.Extensions.Primitives";
        }

        public static class AspNetCore
        {
            public static readonly RuntimeTypeName HttpContext = "Microsoft.AspNetCore.Http.HttpContext";
            public static readonly RuntimeTypeName IFormCollection = "Microsoft.AspNetCore.Http.IFormCollection";
            public static readonly RuntimeTypeName IQueryCollection = "Microsoft.AspNetCore.Http.IQueryCollection";
            public static readonly RuntimeTypeName IHeaderDictionary = "Microsoft.AspNetCore.Http.IHeaderDictionary";
            public static readonly RuntimeTypeName HeaderDictionaryExtensions = "Microsoft.AspNetCore.Http.HeaderDictionaryExtensions";

            public static readonly RuntimeTypeName IFeatureCollection = "Microsoft.AspNetCore.Http.Features.IFeatureCollection";
            /// <summary>
            /// Here the type name and the assembly name differ, so the text after the comma is not
            /// the namespace.
            /// </summary>
            public static readonly RuntimeTypeName CookieOptions = "Microsoft.AspNetCore.Http.CookieOptions, Microsoft.AspNetCore.Http.Features";
            public static readonly RuntimeTypeName IServiceProvidersFeature = "Microsoft.AspNetCore.Http.Features.IServiceProvidersFeature, Microsoft.AspNetCore.Http.Features";

            public static readonly RuntimeTypeName ISession = "Microsoft.AspNetCore.Http.ISession, Microsoft.AspNetCore.Http.Features";
            public static readonly RuntimeTypeName SessionExtensions = "Microsoft.AspNetCore.Http.SessionExtensions, Microsoft.AspNetCore.Http.Extensions";
        }

        public static class Diagnostics
        {
            /// <summary>
            /// This entry is a const string rather than a RuntimeTypeName, yet
            /// RuntimeTypes.Diagnostics still passes it to the RuntimeType constructor.
            /// </summary>
            public const string Activity = "System.Diagnostics.Activity, System.Diagnostics.DiagnosticSource";
        }
    }
}
