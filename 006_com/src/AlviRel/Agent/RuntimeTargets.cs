/*
 * Wraps selected ASP.NET Core names from Libraries in RuntimeTarget objects, each created once in
 * a static readonly field and shared by every user. Only HttpContext, the header, form, query and
 * feature collections, and the session interface get targets here.
 */
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent
{
    internal static class RuntimeTargets
    {
        public static class AspNetCore
        {
            public static readonly RuntimeTarget HttpContext = new RuntimeTarget(Libraries.AspNetCore.HttpContext);
            public static readonly RuntimeTarget IHeaderDictionary = new RuntimeTarget(Libraries.AspNetCore.IHeaderDictionary);

            public static readonly RuntimeTarget IFormCollection = new RuntimeTarget(Libraries.AspNetCore.IFormCollection);
            public static readonly RuntimeTarget IQueryCollection = new RuntimeTarget(Libraries.AspNetCore.IQueryCollection);

            public static readonly RuntimeTarget IFeatureCollection = new RuntimeTarget(Libraries.AspNetCore.IFeatureCollection);

            public static readonly RuntimeTarget ISession = new RuntimeTarget(Libraries.AspNetCore.ISession);
        }
    }
}
