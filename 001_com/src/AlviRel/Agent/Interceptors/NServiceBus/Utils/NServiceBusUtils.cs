/*
 * Writes every header of a message as its own trace line, used when an expected NServiceBus header
 * is missing.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.NServiceBus.Utils
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
    [SuppressMessage("ReSharper", "RedundantChecks")]
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static class NServiceBusUtils
    {
        public static void TraceHeaders(Dictionary<string, string> headers, LazyLogger log)
        {
            // Returning before the loop skips enumerating and formatting the headers when trace
            // output is off. Headers must be non-null only when tracing is on, since foreach over
            // null throws.
            if (!log.IsTraceEnabled)
            {
                return;
            }

            log.Trace("Found Headers:");
            foreach (var header in headers)
            {
                log.Trace($"  header: {header.Key} = {header.Value}");
            }
        }
    }
}
