/*
 * Reads a named correlation header from an intercepted call.
 */
namespace AlviRel.Common.Detection
{
    internal interface ICorrelationGetter
    {
        string GetCorrelationHeader(IMethodContext methodContext, string headerName);
    }
}
