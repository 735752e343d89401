/*
 * Wraps names from Libraries in RuntimeType objects, each held in a static readonly field, so it
 * is built once and then shared. The groups mirror Libraries: extension primitives, ASP.NET Core
 * and diagnostics. ISession and IHeaderDictionary appear here as RuntimeType and also in
 * RuntimeTargets as RuntimeTarget, both built from the same Libraries strings.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent
{
    internal static class RuntimeTypes
    {
        public static class Extensions
        {
            public static readonly RuntimeType StringValues = new RuntimeType(Libraries.Extensions.StringValues);
        }

        public static class AspNetCore
        {
            public static readonly RuntimeType CookieOptions = new RuntimeType(Libraries.AspNetCore.CookieOptions);
            public static readonly RuntimeType IServiceProvidersFeature = new RuntimeType(Libraries.AspNetCore.IServiceProvidersFeature);
            public static readonly RuntimeType SessionExtensions = new RuntimeType(Libraries.AspNetCore.SessionExtensions);
            public static readonly RuntimeType ISession = new RuntimeType(Libraries.AspNetCore.ISession);
            public static readonly RuntimeType IHeaderDictionary = new RuntimeType(Libraries.AspNetCore.IHeaderDictionary);
            public static readonly RuntimeType HeaderDictionaryExtensions = new RuntimeType(Libraries.AspNetCore.HeaderDictionaryExtensions);
        }

        public static class Diagnostics
        {
            public static readonly RuntimeType Activity = new RuntimeType(Libraries.Diagnostics.Activity);
        }
    }
}
