// Stand-in for the log levels of OpenTelemetry .NET Automatic Instrumentation's logging (the plug-in's
// Logger takes the fourth-lowest value as the debug level).
namespace OpenTelemetry.AutoInstrumentation.Logging;

public enum LogLevel
{
    Error,
    Warning,
    Information,
    Debug
}
