using AlviRel.Log;

namespace AlviRel.Common.Utilities
{
    internal static class HttpHeaderSanitizer
    {
        private static readonly LazyLogger Log = new("AlviRel.Utils.HttpHeaderSanitizer");

        /// <summary>
        /// After the first rejection, later ones log at Trace to avoid flooding the log; it is
        /// not synchronised across threads.
        /// </summary>
        private static bool _unsafeHeaderLogMessageWritten = false;

        public static bool IsHeaderValueSafeToAdd(string headerName, string headerValue)
        {
            foreach (var c in headerValue)
            {
                // Check for ASCII printable characters (excluding control characters)
                if (c < ' ' || c > 0x7e)
                {
                    // The raw value is written only when Info is enabled.
                    if (Log.IsInfoEnabled)
                    {
                        Log.Log(_unsafeHeaderLogMessageWritten ? LogLevel.Trace : LogLevel.Info,
                            $"HTTP header {headerName} value contain non-ASCII symbols and will not be written: {headerValue}");
                    }
                    else
                    {
                        Log.Log(_unsafeHeaderLogMessageWritten ? LogLevel.Trace : LogLevel.Info,
                            $"HTTP header {headerName} value contain non-ASCII symbols and will not be written. Use Info logging level for header value.");
                    }
                    _unsafeHeaderLogMessageWritten = true;
                    return false;
                }
            }

            return true;
        }
    }
}
