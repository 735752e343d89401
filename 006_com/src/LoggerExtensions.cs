/*
 * Extension that reduces a logger's per-level checks to a single LogLevel value.
 */
using AlviRel.Log;

internal static class LoggerExtensions
{
    /// <summary>
    /// Tests levels from most to least verbose and returns the first enabled one. For example,
    /// Trace and Debug off but Info on gives Info. If no level is enabled it returns Off.
    /// </summary>
    public static LogLevel GetLevel(this ILogger logger) {
        if (logger.IsEnabled(LogLevel.Trace)) {
            return LogLevel.Trace;
        }

        if (logger.IsEnabled(LogLevel.Debug)) {
            return LogLevel.Debug;
        }

        if (logger.IsEnabled(LogLevel.Info)) {
            return LogLevel.Info;
        }

        if (logger.IsEnabled(LogLevel.Warn)) {
            return LogLevel.Warn;
        }

        if (logger.IsEnabled(LogLevel.Error)) {
            return LogLevel.Error;
        }

        if (logger.IsEnabled(LogLevel.Fatal)) {
            return LogLevel.Fatal;
        }

        return LogLevel.Off;
    }
}
