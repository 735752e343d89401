/*
 * Builds async exit information from an intercepted call's context.
 */
using AlviRel.Common.Utilities;

namespace AlviRel.Common.Detection
{
    internal interface IAsyncExitCollector
    {
        IAsyncExitInfo Collect(IMethodContext methodContext);
    }
}
