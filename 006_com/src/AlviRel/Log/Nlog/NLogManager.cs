/*
 * Adapts NLog to the program's ILogger and ILogManager interfaces. CommonNLogLogger forwards each
 * logging call and level query to a wrapped NLog logger, converting the level with ToNLog and
 * turning interpolated-string handlers into text first. NLogLogger binds it to a named NLog
 * logger, and NullNLogLogger binds it to NLog's null logger. NLogManager configures NLog globally
 * from a file or an XML string through Setup, which registers the file target and an AppDomain id
 * layout renderer, and then hands out loggers. NullLogManager is the fallback: it gives every
 * caller the same shared null logger and an empty archive path.
 */
using System;
using System.Threading;
using AlviRel.Utils.Extensions;
using NLog;
using NLog.Config;

namespace AlviRel.Log.Nlog
{
    internal class CommonNLogLogger : ILogger
    {
        /// <summary>
        /// Each subclass constructor must assign this, because every member dereferences it without
        /// a check.
        /// </summary>
        protected global::NLog.Logger _logger;

        public string Name => _logger.Name;

        /// <summary>
        /// The six named levels map one-to-one. Any other value, such as an integer cast to
        /// LogLevel, becomes NLog's Off level.
        /// </summary>
        internal static global::NLog.LogLevel ToNLog(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace: return global::NLog.LogLevel.Trace;
                case LogLevel.Debug: return global::NLog.LogLevel.Debug;
                case LogLevel.Info: return global::NLog.LogLevel.Info;
                case LogLevel.Warn: return global::NLog.LogLevel.Warn;
                case LogLevel.Error: return global::NLog.LogLevel.Error;
                case LogLevel.Fatal: return global::NLog.LogLevel.Fatal;
                default: return global::NLog.LogLevel.Off;
            }
        }

        /// <summary>
        /// Flushes every NLog target through the static LogManager, not only the targets this
        /// logger writes to.
        /// </summary>
        public void Flush()
        {
            global::NLog.LogManager.Flush();
        }

        public void Log(LogLevel level, string message)
        {
            _logger.Log(ToNLog(level), message);
        }

        /// <summary>
        /// The handler is turned into a finished string before NLog sees it, so NLog receives plain
        /// text rather than a format template with arguments.
        /// </summary>
        public void Log(LogLevel level, ILogger.LogInterpolatedStringHandler message)
        {
            _logger.Log(ToNLog(level), message.ToString());
        }

        public void Log(LogLevel level, Exception ex, string message)
        {
            _logger.Log(ToNLog(level), ex, message);
        }

        public void Log(LogLevel level, Exception ex, ILogger.LogInterpolatedStringHandler message)
        {
            _logger.Log(ToNLog(level), ex, message.ToString());
        }

        public void Trace(string message)
        {
            _logger.Trace(message);
        }

        public void Trace(ILogger.TraceLogInterpolatedStringHandler message)
        {
            _logger.Trace(message.ToString());
        }

        public void Trace(Exception ex, string message)
        {
            _logger.Trace(ex, message);
        }

        public void Trace(Exception ex, ILogger.TraceLogInterpolatedStringHandler message)
        {
            _logger.Trace(ex, message.ToString());
        }

        public void Debug(string message)
        {
            _logger.Debug(message);
        }

        public void Debug(ILogger.DebugLogInterpolatedStringHandler message)
        {
            _logger.Debug(message.ToString());
        }

        public void Debug(Exception ex, string message)
        {
            _logger.Debug(ex, message);
        }

        public void Debug(Exception ex, ILogger.DebugLogInterpolatedStringHandler message)
        {
            _logger.Debug(ex, message.ToString());
        }

        public void Info(string message)
        {
            _logger.Info(message);
        }

        public void Info(ILogger.InfoLogInterpolatedStringHandler message)
        {
            _logger.Info(message.ToString());
        }

        public void Info(Exception ex, string message)
        {
            _logger.Info(ex, message);
        }

        public void Info(Exception ex, ILogger.InfoLogInterpolatedStringHandler message)
        {
            _logger.Info(ex, message.ToString());
        }

        public void Warn(string message)
        {
            _logger.Warn(message);
        }

        public void Warn(ILogger.WarnLogInterpolatedStringHandler message)
        {
            _logger.Warn(message.ToString());
        }

        public void Warn(Exception ex, string message)
        {
            _logger.Warn(ex, message);
        }

        public void Warn(Exception ex, ILogger.WarnLogInterpolatedStringHandler message)
        {
            _logger.Warn(ex, message.ToString());
        }

        public void Error(string message)
        {
            _logger.Error(message);
        }

        public void Error(ILogger.ErrorLogInterpolatedStringHandler message)
        {
            _logger.Error(message.ToString());
        }

        public void Error(Exception ex, string message)
        {
            _logger.Error(ex, message);
        }

        public void Error(Exception ex, ILogger.ErrorLogInterpolatedStringHandler message)
        {
            _logger.Error(ex, message.ToString());
        }

        public void Fatal(string message)
        {
            _logger.Fatal(message);
        }

        public void Fatal(ILogger.FatalLogInterpolatedStringHandler message)
        {
            _logger.Fatal(message.ToString());
        }

        public void Fatal(Exception ex, string message)
        {
            _logger.Fatal(ex, message);
        }

        public void Fatal(Exception ex, ILogger.FatalLogInterpolatedStringHandler message)
        {
            _logger.Fatal(ex, message.ToString());
        }

        public bool IsEnabled(LogLevel level)
        {
            // The level goes through ToNLog, so a value it does not map is checked as Off.
            return _logger.IsEnabled(ToNLog(level));
        }

        public bool IsTraceEnabled => _logger.IsTraceEnabled;

        public bool IsDebugEnabled => _logger.IsDebugEnabled;

        public bool IsInfoEnabled => _logger.IsInfoEnabled;

        public bool IsWarnEnabled => _logger.IsWarnEnabled;

        public bool IsErrorEnabled => _logger.IsErrorEnabled;

        public bool IsFatalEnabled => _logger.IsFatalEnabled;
    }

    /// <summary>
    /// This is a different type from AlviRel.Log.NLogLogger, which only creates managers. NLog's
    /// GetLogger returns the logger NLog keeps for that name, so two wrappers built with the same
    /// name write through the same NLog logger.
    /// </summary>
    internal class NLogLogger : CommonNLogLogger
    {
        public NLogLogger(string name)
        {
            _logger = global::NLog.LogManager.GetLogger(name);
        }
    }

    internal class NLogManager : ILogManager
    {
        private NLogManager()
        {
        }

        /// <summary>
        /// The configuration goes into NLog's global LogManager, so the returned instance carries
        /// no state of its own.
        /// </summary>
        internal static NLogManager FromFileConfiguration(string fileName)
        {
            // The second argument marks the file as required, so a missing file throws, which
            // CreateNLogManager relies on to fall back to the null manager.
            Setup().LoadConfigurationFromFile(fileName, false);
            return new NLogManager();
        }

        /// <summary>
        /// Works like the file variant but parses the configuration from an XML string, again
        /// replacing NLog's global configuration.
        /// </summary>
        internal static NLogManager FromXmlConfiguration(string xml)
        {
            Setup().LoadConfigurationFromXml(xml);
            return new NLogManager();
        }

        /// <summary>
        /// Registers the extensions before any configuration is loaded, so that a configuration can
        /// refer to the file target and the AppDomain id layout renderer.
        /// </summary>
        public static ISetupBuilder Setup()
        {
            return global::NLog.LogManager.Setup().SetupExtensions(s =>
            {
                s.RegisterTarget<global::NLog.Targets.FileTarget>();
                s.RegisterLayoutRenderer<NLogExtension.AppDomainIdLayoutRenderer>();
            });
        }

        /// <summary>
        /// The slot passed on is a fresh local, so the factory runs on every call and each call
        /// builds a new wrapper. To cache one wrapper, use the ref overload with a field.
        /// </summary>
        public ILogger GetLogger(string name)
        {
            ILogger instance = null;
            return GetLogger(ref instance, name);
        }

        /// <summary>
        /// Fills instance only while it is null and returns whatever it then holds. If threads
        /// race, the factory may run more than once, but only one value is stored and every caller
        /// gets that one.
        /// </summary>
        public ILogger GetLogger(ref ILogger instance, string name)
        {
            return LazyInitializer.EnsureInitialized(ref instance, () => new NLogLogger(name));
        }

        /// <summary>
        /// Stores the shared null logger in an empty slot, whatever the current NLog configuration
        /// is.
        /// </summary>
        public ILogger CreateNullLogger(ref ILogger instance)
        {
            return LazyInitializer.EnsureInitialized(ref instance, () => NullLogManager.DefaultNullLogger);
        }

        public string GetLogFilesArchive(LogManager.LogCaptureParameters logCaptureParameters)
        {
            return LoggingConfigurationExtension.GetLogFilesArchive(logCaptureParameters);
        }
    }

    /**
     * NullLogManager should be used when NLog fails to initialize for some reason.
     */
    internal sealed class NullLogManager : ILogManager
    {
        public NullLogManager()
        {
        }

        /// <summary>
        /// Every overload ignores the name and ends in CreateNullLogger, so all callers receive the
        /// same null logger.
        /// </summary>
        public ILogger GetLogger(string name)
        {
            ILogger instance = null;
            return CreateNullLogger(ref instance);
        }

        public ILogger GetLogger(ref ILogger instance, string name)
        {
            return CreateNullLogger(ref instance);
        }

        public ILogger CreateNullLogger(ref ILogger instance)
        {
            return LazyInitializer.EnsureInitialized(ref instance, () => DefaultNullLogger);
        }

        /// <summary>
        /// An empty string takes the place of an archive path.
        /// </summary>
        public string GetLogFilesArchive(LogManager.LogCaptureParameters logCaptureParameters)
        {
            return string.Empty;
        }

        public static ILogger DefaultNullLogger => SingletonHolder.Instance;

        /// <summary>
        /// The runtime initializes Instance once, so DefaultNullLogger always returns one shared
        /// NullNLogLogger.
        /// </summary>
        private class SingletonHolder
        {
            private SingletonHolder()
            {
            }

            public static readonly ILogger Instance = new NullNLogLogger();
        }
    }

    internal class NullNLogLogger : CommonNLogLogger
    {
        public NullNLogLogger()
        {
            // NLog's null logger has no targets, so everything sent to it is discarded.
            _logger = global::NLog.LogManager.CreateNullLogger();
        }
    }
}
