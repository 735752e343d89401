// Stand-in for OpenTelemetry .NET Automatic Instrumentation's OtelLogging, which its plug-ins bind to by
// reflection: hands out one logger per suffix; the level comes from OTEL_LOG_LEVEL (error, warning,
// information or debug; information when unset).
using System;
using System.Collections.Generic;

namespace OpenTelemetry.AutoInstrumentation.Logging;

public static class OtelLogging
{
    private static readonly Dictionary<string, OtelLogger> Loggers = new();

    public static OtelLogger GetLogger(string suffix)
    {
        lock (Loggers)
        {
            if (!Loggers.TryGetValue(suffix, out var logger))
            {
                Loggers[suffix] = logger = new OtelLogger(suffix, ReadLevel());
            }
            return logger;
        }
    }

    public static void CloseLogger(string suffix, OtelLogger logger)
    {
        lock (Loggers)
        {
            Loggers.Remove(suffix);
        }
        logger.Close();
    }

    private static LogLevel ReadLevel()
    {
        return Enum.TryParse(Environment.GetEnvironmentVariable("OTEL_LOG_LEVEL"), true, out LogLevel level)
            ? level
            : LogLevel.Information;
    }
}
