// Stand-in for the logger that OpenTelemetry .NET Automatic Instrumentation hands to its plug-ins: writes
// "[suffix] Level: message" lines to the console instead of the host's log files.
using System;

namespace OpenTelemetry.AutoInstrumentation.Logging;

public sealed class OtelLogger
{
    private readonly string _suffix;
    private readonly LogLevel _level;
    private volatile bool _closed;

    internal OtelLogger(string suffix, LogLevel level)
    {
        _suffix = suffix;
        _level = level;
    }

    public bool IsEnabled(LogLevel level)
    {
        return !_closed && level <= _level;
    }

    public void Debug(string message, bool flush) => Write(LogLevel.Debug, message, flush);

    public void Information(string message, bool flush) => Write(LogLevel.Information, message, flush);

    public void Warning(string message, bool flush) => Write(LogLevel.Warning, message, flush);

    public void Error(string message, bool flush) => Write(LogLevel.Error, message, flush);

    public void Error(Exception ex, string message, bool flush) => Write(LogLevel.Error, message + " " + ex, flush);

    internal void Close()
    {
        _closed = true;
        Console.Out.Flush();
    }

    private void Write(LogLevel level, string message, bool flush)
    {
        if (!IsEnabled(level))
            return;
        Console.Out.WriteLine("[" + _suffix + "] " + level + ": " + message);
        if (flush)
            Console.Out.Flush();
    }
}
