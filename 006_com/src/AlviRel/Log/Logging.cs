/*
 * Provides a leveled logging layer with a per-level method set, interpolated-string handlers that
 * check the level before formatting, a lazy forwarding logger, a static entry point that resolves
 * one pluggable ILogManager, and do-nothing fallbacks. A call such as logger.Debug($"...") first
 * builds a handler against the same logger. The handler asks whether the level is enabled, and the
 * compiler runs the append calls only when it is. LogManager settles its manager on first use, so
 * SetLogManagerResolver has to run before any GetLogger, CreateNullLogger or GetLogFiles call.
 * Otherwise a NullLogManager is fixed for the life of the process. One SyncRoot lock guards the
 * resolver, the resolved manager and the capture serializer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using AlviRel.Annotations;

namespace AlviRel.Log
{
    /// <summary>
    /// Each level has four overloads: a plain string, an interpolated handler, and both again with
    /// an exception. The handler overloads let an implementation receive text that was only
    /// formatted when that level was enabled.
    /// </summary>
    public interface ILogger
    {
        public string Name { get; }
        public void Trace([SimpleOperation] string message);
        /// <summary>
        /// The empty-string argument tells the compiler to pass the receiver, the logger being
        /// called, into the handler constructor, so the enabled check runs on that same logger.
        /// </summary>
        public void Trace([InterpolatedStringHandlerArgument("")] TraceLogInterpolatedStringHandler message);
        public void Trace(Exception ex, [SimpleOperation] string message);
        public void Trace(Exception ex, [InterpolatedStringHandlerArgument("")] TraceLogInterpolatedStringHandler message);

        public void Debug([SimpleOperation] string message);
        public void Debug([InterpolatedStringHandlerArgument("")] DebugLogInterpolatedStringHandler message);
        public void Debug(Exception ex, [SimpleOperation] string message);
        public void Debug(Exception ex, [InterpolatedStringHandlerArgument("")] DebugLogInterpolatedStringHandler message);

        public void Info([SimpleOperation] string message);
        public void Info([InterpolatedStringHandlerArgument("")] InfoLogInterpolatedStringHandler message);
        public void Info(Exception ex, [SimpleOperation] string message);
        public void Info(Exception ex, [InterpolatedStringHandlerArgument("")] InfoLogInterpolatedStringHandler message);

        public void Warn(string message);
        public void Warn([InterpolatedStringHandlerArgument("")] WarnLogInterpolatedStringHandler message);
        public void Warn(Exception ex, string message);
        public void Warn(Exception ex, [InterpolatedStringHandlerArgument("")] WarnLogInterpolatedStringHandler message);

        public void Error(string message);
        public void Error([InterpolatedStringHandlerArgument("")] ErrorLogInterpolatedStringHandler message);
        public void Error(Exception ex, string message);
        public void Error(Exception ex, [InterpolatedStringHandlerArgument("")] ErrorLogInterpolatedStringHandler message);

        public void Fatal(string message);
        public void Fatal([InterpolatedStringHandlerArgument("")] FatalLogInterpolatedStringHandler message);
        public void Fatal(Exception ex, string message);
        public void Fatal(Exception ex, [InterpolatedStringHandlerArgument("")] FatalLogInterpolatedStringHandler message);

        public void Log(LogLevel level, [SimpleOperation] string message);
        /// <summary>
        /// Both the receiver ("") and the level argument are passed to the handler constructor, so
        /// the check uses IsEnabled(level) rather than a fixed per-level property.
        /// </summary>
        public void Log(LogLevel level, [InterpolatedStringHandlerArgument("", nameof(level))] LogInterpolatedStringHandler message);
        public void Log(LogLevel level, Exception ex, [SimpleOperation] string message);
        public void Log(LogLevel level, Exception ex, [InterpolatedStringHandlerArgument("", nameof(level))] LogInterpolatedStringHandler message);

        public void Flush();

        /// <summary>
        /// The handler constructors read these properties, so any implementation makes them decide
        /// whether interpolated messages are formatted at all.
        /// </summary>
        public bool IsEnabled(LogLevel level);
        public bool IsTraceEnabled { get; }
        public bool IsDebugEnabled { get; }
        public bool IsInfoEnabled { get; }
        public bool IsWarnEnabled { get; }
        public bool IsErrorEnabled { get; }
        public bool IsFatalEnabled { get; }
        
        /// <summary>
        /// Shared setup for all seven handler types, so they size and pick their builders the same
        /// way.
        /// </summary>
        private static class InterpolatedStringHandlerUtils
        {
            /// <summary>
            /// Assumed average length of one formatted hole. It only affects the initial capacity,
            /// and a longer value makes the builder grow.
            /// </summary>
            private const int ExpectedSizeOfFormattedInclude = 20;
            /// <summary>
            /// Shared placeholder for disabled handlers, with capacity 0 and maximum capacity 1.
            /// When the compiler skips the appends it stays empty, and ToString returns an empty
            /// string without any allocation per call.
            /// </summary>
            private static readonly System.Text.StringBuilder Empty = new System.Text.StringBuilder(0, 1);

            /// <summary>
            /// Capacity is the literal text plus 20 per hole. For $"User {id} at {time}" the
            /// literals "User " and " at " give 9, plus 2 × 20 = 49.
            /// </summary>
            public static void Init(bool enabled, int literalLength, int formattedCount, out System.Text.StringBuilder builder)
            {
                builder = enabled
                    ? new System.Text.StringBuilder(literalLength + formattedCount * ExpectedSizeOfFormattedInclude)
                    : Empty;
            }
        }

        /// <summary>
        /// The compiler calls the appends on this handler only if the constructor's out enabled
        /// came back true. A disabled Trace call therefore costs one property read and no string
        /// work.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct TraceLogInterpolatedStringHandler
        {
            /// <summary>
            /// The field is readonly, but it holds a StringBuilder reference, so the appends still
            /// change the builder it points to.
            /// </summary>
            private readonly System.Text.StringBuilder _builder;

            public TraceLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool enabled)
            {
                // enabled is assigned inside the argument list, so the same value goes both to the
                // compiler's out parameter and to Init's choice of builder.
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsTraceEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            /// <summary>
            /// A null value appends nothing, because Append receives a null string.
            /// </summary>
            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            /// <summary>
            /// Only types that implement IFormattable take this overload. A null provider is
            /// passed, so the value's own default culture handling applies.
            /// </summary>
            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            /// <summary>
            /// Builds a composite format string from the hole's alignment and format. {x,8:F2}
            /// becomes "{0,8:F2}", so the value is right-aligned in 8 characters. A negative
            /// alignment such as -8 left-aligns it.
            /// </summary>
            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            /// <summary>
            /// The logging implementation reads the finished message through this. A disabled
            /// handler yields the empty shared builder's text.
            /// </summary>
            public override string ToString() 
                => _builder.ToString();
        }

        /// <summary>
        /// Same as the Trace handler except that the gate is IsDebugEnabled.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct DebugLogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public DebugLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger,
                out bool enabled)
            {
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsDebugEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }

        /// <summary>
        /// Same as the Trace handler except that the gate is IsInfoEnabled.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct InfoLogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public InfoLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool enabled)
            {
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsInfoEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }

        /// <summary>
        /// Same as the Trace handler except that the gate is IsWarnEnabled.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct WarnLogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public WarnLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool enabled)
            {
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsWarnEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }

        /// <summary>
        /// Same as the Trace handler except that the gate is IsErrorEnabled.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct ErrorLogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public ErrorLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool enabled)
            {
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsErrorEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }

        /// <summary>
        /// Same as the Trace handler except that the gate is IsFatalEnabled.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct FatalLogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public FatalLogInterpolatedStringHandler(int literalLength, int formattedCount, ILogger logger, out bool enabled)
            {
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsFatalEnabled, literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }

        /// <summary>
        /// Handler for Log(level, ...). The level arrives as an extra constructor argument because
        /// ILogger.Log names it in InterpolatedStringHandlerArgument.
        /// </summary>
        [InterpolatedStringHandler]
        public readonly ref struct LogInterpolatedStringHandler
        {
            private readonly System.Text.StringBuilder _builder;

            public LogInterpolatedStringHandler(int literalLength, int formattedCount,
                ILogger logger, LogLevel level, out bool enabled)
            {
                // The check goes through IsEnabled(level), so the result depends on the logger's
                // own mapping of that level.
                InterpolatedStringHandlerUtils.Init(
                    enabled = logger.IsEnabled(level), literalLength, formattedCount, out _builder);
            }

            public void AppendFormatted(string value)
                => _builder.Append(value);

            public void AppendFormatted<T>(T value)
                => _builder.Append(value?.ToString());

            public void AppendFormatted<T>(T value, string format) where T : IFormattable
                => _builder.Append(value?.ToString(format, null));

            public void AppendFormatted<T>(T value, int alignment, string format = null)
                => _builder.AppendFormat($"{{0,{alignment}:{format}}}", value);

            public void AppendLiteral(string value)
                => _builder.Append(value);

            public override string ToString()
                => _builder.ToString();
        }
    }

    /// <summary>
    /// Forwards every member to a logger obtained from LogManager on first use. Creating one, for
    /// example in a static field initializer, does not settle the global manager, which leaves time
    /// for SetLogManagerResolver to be called.
    /// </summary>
    public class LazyLogger : ILogger
    {
        public LazyLogger(string name)
        {
            // With PublicationOnly, several threads racing on first access may each call
            // GetLogger, but only the first result to finish is kept and shared. A factory
            // exception is not cached, so the next access tries again.
            _logger = new Lazy<ILogger>(() => LogManager.GetLogger(name), LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Uses the type's full name as the logger name. When FullName is null the name is
        /// "[Unknown]".
        /// </summary>
        public LazyLogger(Type type) : this(type.FullName ?? "[Unknown]")
        {
        }

        /// <summary>
        /// Any member access, including the IsXxxEnabled properties, reads Value and so may trigger
        /// manager resolution.
        /// </summary>
        public readonly Lazy<ILogger> _logger;

        public string Name => _logger.Value.Name;

        public void Trace([SimpleOperation] string message)
            => _logger.Value.Trace(message);

        /// <summary>
        /// The handler was already built against this LazyLogger, whose IsTraceEnabled forced the
        /// inner logger. The inner logger receives the finished handler, not a new one.
        /// </summary>
        public void Trace([InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
            => _logger.Value.Trace(message);

        public void Trace(Exception ex, [SimpleOperation] string message)
            => _logger.Value.Trace(ex, message);

        public void Trace(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.TraceLogInterpolatedStringHandler message)
            => _logger.Value.Trace(ex, message);

        public void Debug([SimpleOperation] string message)
            => _logger.Value.Debug(message);

        public void Debug([InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
            => _logger.Value.Debug(message);

        public void Debug(Exception ex, [SimpleOperation] string message)
            => _logger.Value.Debug(ex, message);

        public void Debug(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.DebugLogInterpolatedStringHandler message)
            => _logger.Value.Debug(ex, message);

        public void Info([SimpleOperation] string message)
            => _logger.Value.Info(message);

        public void Info([InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
            => _logger.Value.Info(message);

        public void Info(Exception ex, [SimpleOperation] string message)
            => _logger.Value.Info(ex, message);

        public void Info(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.InfoLogInterpolatedStringHandler message)
            => _logger.Value.Info(ex, message);

        public void Warn(string message)
            => _logger.Value.Warn(message);

        public void Warn([InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
            => _logger.Value.Warn(message);

        public void Warn(Exception ex, string message)
            => _logger.Value.Warn(ex, message);

        public void Warn(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.WarnLogInterpolatedStringHandler message)
            => _logger.Value.Warn(ex, message);

        public void Error(string message)
            => _logger.Value.Error(message);

        public void Error([InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
            => _logger.Value.Error(message);

        public void Error(Exception ex, string message)
            => _logger.Value.Error(ex, message);

        public void Error(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.ErrorLogInterpolatedStringHandler message)
            => _logger.Value.Error(ex, message);

        public void Fatal(string message)
            => _logger.Value.Fatal(message);

        public void Fatal([InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
            => _logger.Value.Fatal(message);

        public void Fatal(Exception ex, string message)
            => _logger.Value.Fatal(ex, message);

        public void Fatal(Exception ex, [InterpolatedStringHandlerArgument("")] ILogger.FatalLogInterpolatedStringHandler message)
            => _logger.Value.Fatal(ex, message);

        public void Log(LogLevel level, [SimpleOperation] string message)
            => _logger.Value.Log(level, message);

        public void Log(LogLevel level, [InterpolatedStringHandlerArgument("", nameof(level))] ILogger.LogInterpolatedStringHandler message)
            => _logger.Value.Log(level, message);

        public void Log(LogLevel level, Exception ex, [SimpleOperation] string message)
            => _logger.Value.Log(level, ex, message);

        public void Log(LogLevel level, Exception ex, [InterpolatedStringHandlerArgument("", nameof(level))] ILogger.LogInterpolatedStringHandler message)
            => _logger.Value.Log(level, ex, message);

        public void Flush()
            => _logger.Value.Flush();

        public bool IsEnabled(LogLevel level)
            => _logger.Value.IsEnabled(level);

        public bool IsTraceEnabled => _logger.Value.IsTraceEnabled;
        public bool IsDebugEnabled => _logger.Value.IsDebugEnabled;
        public bool IsInfoEnabled => _logger.Value.IsInfoEnabled;
        public bool IsWarnEnabled => _logger.Value.IsWarnEnabled;
        public bool IsErrorEnabled => _logger.Value.IsErrorEnabled;
        public bool IsFatalEnabled => _logger.Value.IsFatalEnabled;
    }

    /// <summary>
    /// Static gateway: it resolves one ILogManager, hands out loggers from it, and holds the
    /// log-capture settings type.
    /// </summary>
    internal class LogManager
    {
        /// <summary>
        /// Request for collecting logs. The parameterless form asks for everything, and the other
        /// form narrows the request by time, level and logger name.
        /// </summary>
        public class LogCaptureParameters
        {
            /// <summary>
            /// Only FetchAllLogs is set here. Duration is zero, Level is the enum default and
            /// MaxLogSize is 0.
            /// </summary>
            public LogCaptureParameters()
            {
                FetchAllLogs = true;
            }

            public LogCaptureParameters(string durationMinutes, string logLevel, string loggerNamePattern)
            {
                // The pattern is validated first, so a bad pattern throws before the duration or
                // level strings are parsed.
                AssertValidLoggerNamePattern(loggerNamePattern);

                // double.Parse uses the current culture and throws on null or non-numeric text.
                // Math.Min caps the value, so "120" gives 90 minutes and "15" gives 15 minutes.
                Duration = TimeSpan.FromMinutes(Math.Min(double.Parse(durationMinutes), 90));
                LoggerNamePattern = loggerNamePattern;
                FetchAllLogs = false;
                // Level names are parsed case-insensitively by FromString and may throw
                // ArgumentException.
                Level = FromString(logLevel);
                // 50 × 1024 × 1024 = 52,428,800 bytes.
                MaxLogSize = 50 * 1024 * 1024;
            }

            private static void AssertValidLoggerNamePattern(string pattern)
            {
                if (String.IsNullOrEmpty(pattern))
                {
                    // Empty patterns fail here too, with the same exception type as null.
                    throw new ArgumentNullException("pattern");
                }
                // The limit allows at most 254 characters.
                if (pattern.Length >= 255)
                {
                    throw new ArgumentException("Logger name pattern is too long", "pattern");
                }
                // Each allowed character may be preceded by a single '*', and one '*' may end the
                // pattern. "*", "Alvi*.Log*" and "a.b-c_d" pass, while "**" and "a b" fail.
                if (!LoggerNamePatternRegex.IsMatch(pattern))
                {
                    throw new ArgumentException("Invalid logger name pattern", pattern);
                }
            }

            public TimeSpan Duration { get; }
            public string LoggerNamePattern { get; }
            public bool FetchAllLogs { get; }
            public LogLevel Level { get; }
            public int MaxLogSize { get; }
            public long NativeFileHandle { get; set; }
            public string ProfilerLogPath { get; set; }

            /// <summary>
            /// A null levelName throws NullReferenceException on the first Equals call.
            /// </summary>
            private static LogLevel FromString(string levelName)
            {
                // "All" maps to Trace, the lowest level listed here, so every level is captured.
                if (levelName.Equals("All", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Trace;
                }
                if (levelName.Equals("Trace", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Trace;
                }
                if (levelName.Equals("Debug", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Debug;
                }
                if (levelName.Equals("Info", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Info;
                }
                if (levelName.Equals("Warn", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Warn;
                }
                if (levelName.Equals("Error", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Error;
                }
                if (levelName.Equals("Fatal", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Fatal;
                }
                // "Warning" is accepted as an alias for Warn.
                if (levelName.Equals("Warning", StringComparison.OrdinalIgnoreCase))
                {
                    return LogLevel.Warn;
                }
                throw new ArgumentException("Unknown log level: " + levelName, "levelName");
            }

            /// <summary>
            /// Set-once delegate shared by all capture requests. Its lock is LogManager's SyncRoot,
            /// the same one that guards manager resolution.
            /// </summary>
            public static Func<LogCaptureParameters, byte[]> Serializer
            {
                get
                {
                    // The read is also locked, so a reader sees the delegate at least as current
                    // as the last completed set.
                    lock (SyncRoot)
                    {
                        return _logCaptureSerializer;
                    }
                }
                set
                {
                    lock (SyncRoot)
                    {
                        // A second assignment throws even if it is the same delegate. Assigning
                        // null while nothing is set leaves it unset, so a later assignment is
                        // still accepted.
                        if (_logCaptureSerializer != null)
                        {
                            throw new Exception("Log capture delegate was defined already");
                        }
                        _logCaptureSerializer = value;
                    }
                }
            }

            /// <summary>
            /// Compiled once for the process, because each constructor call runs IsMatch through
            /// AssertValidLoggerNamePattern.
            /// </summary>
            private static readonly Regex LoggerNamePatternRegex = new Regex("^(\\*?[a-zA-Z0-9._-])*\\*?$", RegexOptions.Compiled);
            private static Func<LogCaptureParameters, byte[]> _logCaptureSerializer = null;
        }

        /// <summary>
        /// Null until the first Instance read. After that it holds the manager for the rest of the
        /// process.
        /// </summary>
        private static ILogManager _logManager;
        /// <summary>
        /// Double-checked initialization. The unlocked read is the fast path after the first
        /// resolution, and the second check inside the lock stops two threads from both resolving.
        /// </summary>
        private static ILogManager Instance
        {
            get
            {
                if (_logManager != null)
                {
                    return _logManager;
                }

                lock (SyncRoot)
                {
                    if (_logManager == null)
                    {
                        // The resolver runs while SyncRoot is held, and only the first caller to
                        // get the lock runs it.
                        var logManager = _logManagerResolver?.Invoke();
                        if (logManager == null)
                        {
                            // With no resolver, or one that returns null, logging becomes a no-op
                            // from here on. SetLogManagerResolver then refuses any later
                            // registration.
                            logManager = new NullLogManager();
                        }
                        // The full fence makes the manager's construction visible to other threads
                        // before they can see the reference through the unlocked fast path above.
                        Thread.MemoryBarrier();
                        _logManager = logManager;
                        // The resolver is cleared once used. The _logManager check in
                        // SetLogManagerResolver still blocks registering a new one.
                        _logManagerResolver = null;
                    }
                }
                return _logManager;
            }
        }

        /// <summary>
        /// Must run before the first Instance read. Passing null stores nothing useful, and a later
        /// call is still accepted.
        /// </summary>
        public static void SetLogManagerResolver(Func<ILogManager> logManagerResolver)
        {
            lock (SyncRoot)
            {
                // Only one registration is allowed, even before resolution has happened.
                if (_logManagerResolver != null)
                {
                    throw new Exception("Log manager resolver was defined already");
                }
                // Too late once any logger has been requested, including when the request fixed a
                // NullLogManager.
                if (_logManager != null)
                {
                    throw new Exception("Log manager was defined already");
                }
                _logManagerResolver = logManagerResolver;
            }
        }

        public static ILogger GetLogger(string name)
            => Instance.GetLogger(name);

        /// <summary>
        /// How the instance reference is filled is left to the resolved manager. NullLogManager
        /// writes its shared logger into it.
        /// </summary>
        public static ILogger GetLogger(ref ILogger instance, string name)
            => Instance.GetLogger(ref instance, name);

        public static ILogger CreateNullLogger(ref ILogger instance)
            => Instance.CreateNullLogger(ref instance);

        /// <summary>
        /// Builds the wrapper directly around the given logger, without reading Instance, so it
        /// does not trigger manager resolution.
        /// </summary>
        public static ILogger CreateRateLimitLogger(ILogger logger, int threshold, long minimumIntervalInMSec)
        {
            return new RateLimitLogger(logger, threshold, minimumIntervalInMSec);
        }

        public static ILogger CreateRateLimitLogger(ILogger logger, int threshold, long minimumIntervalInMSec, bool limitDebug, bool limitTrace)
        {
            return new RateLimitLogger(logger, threshold, minimumIntervalInMSec, limitDebug, limitTrace);
        }

        /// <summary>
        /// Resolves the manager if needed. Under NullLogManager this throws
        /// NotImplementedException.
        /// </summary>
        public static string GetLogFiles(LogCaptureParameters logCaptureParameters)
        {
            return Instance.GetLogFilesArchive(logCaptureParameters);
        }

        /// <summary>
        /// One lock for the resolver, the manager and LogCaptureParameters.Serializer.
        /// </summary>
        private static readonly object SyncRoot = new object();
        private static Func<ILogManager> _logManagerResolver = null;
    }

    /// <summary>
    /// Fallback manager used when no resolver supplies one. Every logger it returns is the same
    /// do-nothing instance.
    /// </summary>
    internal sealed class NullLogManager: ILogManager
    {
        /// <summary>
        /// A single shared NullLogger serves all names.
        /// </summary>
        public static ILogger NullLogger = new NullLogger();

        public ILogger GetLogger(string name)
            => NullLogger;

        /// <summary>
        /// Stores the shared logger into the caller's reference and returns it.
        /// </summary>
        public ILogger GetLogger(ref ILogger instance, string name)
            => instance = NullLogger;

        /// <summary>
        /// Returns the shared logger and leaves the caller's reference unchanged.
        /// </summary>
        public ILogger CreateNullLogger(ref ILogger instance)
            => NullLogger;

        /// <summary>
        /// Log capture is not supported when logging is disabled, so LogManager.GetLogFiles throws.
        /// </summary>
        public string GetLogFilesArchive(LogManager.LogCaptureParameters logCaptureParameters)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Discards everything. Its handlers see enabled = false, so interpolated arguments at a call
    /// site are not formatted.
    /// </summary>
    internal class NullLogger : ILogger
    {
        /// <summary>
        /// Every NullLogger reports an empty name, whatever name was requested from the manager.
        /// </summary>
        public string Name => String.Empty;

        public void Trace(string message)
        {
        }

        public void Trace(ILogger.TraceLogInterpolatedStringHandler message)
        {
        }

        public void Trace(Exception ex, string message)
        {
        }

        public void Trace(Exception ex, ILogger.TraceLogInterpolatedStringHandler message)
        {
        }

        public void Debug(string message)
        {
        }

        public void Debug(ILogger.DebugLogInterpolatedStringHandler message)
        {
        }

        public void Debug(Exception ex, string message)
        {

        }

        public void Debug(Exception ex, ILogger.DebugLogInterpolatedStringHandler message)
        {

        }

        public void Info(string message)
        {

        }

        public void Info(ILogger.InfoLogInterpolatedStringHandler message)
        {

        }

        public void Info(Exception ex, string message)
        {

        }

        public void Info(Exception ex, ILogger.InfoLogInterpolatedStringHandler message)
        {

        }

        public void Warn(string message)
        {

        }

        public void Warn(ILogger.WarnLogInterpolatedStringHandler message)
        {

        }

        public void Warn(Exception ex, string message)
        {

        }

        public void Warn(Exception ex, ILogger.WarnLogInterpolatedStringHandler message)
        {

        }

        public void Error(string message)
        {

        }

        public void Error(ILogger.ErrorLogInterpolatedStringHandler message)
        {

        }

        public void Error(Exception ex, string message)
        {

        }

        public void Error(Exception ex, ILogger.ErrorLogInterpolatedStringHandler message)
        {

        }

        public void Fatal(string message)
        {

        }

        public void Fatal(ILogger.FatalLogInterpolatedStringHandler message)
        {

        }

        public void Fatal(Exception ex, string message)
        {

        }

        public void Fatal(Exception ex, ILogger.FatalLogInterpolatedStringHandler message)
        {

        }

        public void Log(LogLevel level, string message)
        {

        }

        public void Log(LogLevel level, ILogger.LogInterpolatedStringHandler message)
        {

        }

        public void Log(LogLevel level, Exception ex, string message)
        {

        }

        public void Log(LogLevel level, Exception ex, ILogger.LogInterpolatedStringHandler message)
        {

        }

        public void Flush()
        {

        }

        /// <summary>
        /// Returns false for every level, which is what makes LogInterpolatedStringHandler skip
        /// formatting for Log(level, ...) calls.
        /// </summary>
        public bool IsEnabled(LogLevel level)
            => false;

        public bool IsTraceEnabled => false;
        public bool IsDebugEnabled => false;
        public bool IsInfoEnabled => false;
        public bool IsWarnEnabled => false;
        public bool IsErrorEnabled => false;
        public bool IsFatalEnabled => false;
    }
}
