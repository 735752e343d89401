/*
 * Covers naming for ASP.NET Core MVC requests: taking in the router and path-base middleware
 * objects, reporting readiness and whether initialization may be tried, attempting it, and
 * producing a name for a given HTTP context.
 */
using System.Diagnostics.Contracts;
using AlviRel.Common;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal interface IAspDotNetCoreMvcNamingInitializer
    {
        bool Initialized { get; }

        bool CanAttemptInitialization { get; }

        void AttemptInitialization();

        bool InitializationReady { get; set; }

        void SetRouterMiddleware(object routerMiddleware);

        void SetUsePathBaseMiddleware(object usePathBaseMiddleware);

        string GetMvcBtName(object httpContext);
    }
}
