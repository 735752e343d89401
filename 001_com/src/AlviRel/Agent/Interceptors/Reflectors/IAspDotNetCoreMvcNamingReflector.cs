/*
 * Produces a name for an ASP.NET Core request from its untyped HTTP context.
 */
using AlviRel.Common;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    internal interface IAspDotNetCoreMvcNamingReflector
    {
        string GetBtName(object httpContext);
    }
}
