/*
 * Writes a named correlation header into the target of an intercepted call.
 */
using AlviRel.Common.Detection;

namespace AlviRel.Common.Detection
{
    internal interface IBackendCorrelationSetter
    {
        void SetCorrelationHeader(IMethodContext methodContext, string headerName, string headerValue);
    }
}
