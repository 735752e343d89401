using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace AlviRel.Log.Boost
{
    /// <summary>
    /// Forwards messages for one named channel to LoggerAPI.Log, after filtering them against the
    /// lowest log level that is currently requested.
    /// </summary>
    class BoostLogger : ILogger
    {
        readonly string _channelName;
        /// <summary>
        /// The filter threshold, always set to the smallest entry of _logLevels. It is recomputed
        /// after every change to that list, so the IsXxxEnabled checks read only this field and
        /// never scan the list.
        /// </summary>
        volatile LogLevel _minLogLevel;
        volatile LogLevel _defaultLevel;

        // modified when beginLogCapture / endLogCapture are called
        readonly List<LogLevel> _logLevels = new List<LogLevel>();

        private String MessageWithException(string msg, Exception t)
        {
            return msg + " Exception: " + safeToString(t);
        }

        internal BoostLogger(string name, LogLevel defaultLevel)
        {
            _channelName = name;
            _defaultLevel = defaultLevel;
            // The list starts with exactly one entry, the default. EndLogCapture relies on this
            // when it treats a count below two as meaning no capture is open.
            _logLevels.Add(_defaultLevel);
            _minLogLevel = _defaultLevel;
        }

        /// <summary>
        /// Replaces the default's entry without disturbing the captures. For example, with default
        /// Info and a Debug capture open, the list is [Info, Debug]. UpdateLogLevel(Warn) turns it
        /// into [Debug, Warn], so the threshold stays at Debug until the capture ends.
        /// </summary>
        internal void UpdateLogLevel(LogLevel logLevel)
        {
            // List.Remove drops only the first matching entry. A capture that uses the same level
            // as the default therefore keeps its own entry.
            _logLevels.Remove(_defaultLevel);
            _defaultLevel = logLevel;
            _logLevels.Add(_defaultLevel);
            _minLogLevel = _logLevels.Min();
        }

        /// <summary>
        /// Lowers the threshold whenever minLogLevel is below every level already in the list. A
        /// capture can never raise the threshold, because Min includes the default's entry.
        /// </summary>
        internal void BeginLogCapture(LogLevel minLogLevel)
        {
            _logLevels.Add(minLogLevel);
            _minLogLevel = _logLevels.Min();
        }

        /// <summary>
        /// Pass the same level that was given to BeginLogCapture. If no entry matches, Remove
        /// changes nothing and the threshold stays as it was.
        /// </summary>
        internal void EndLogCapture(LogLevel logLevel)
        {
            // A count below two means only the default's entry is left, so no capture is open to
            // end.
            if (_logLevels.Count < 2)
            {
                throw new InvalidOperationException("EndLogCapture called without BeginLogCapture");
            }
            _logLevels.Remove(logLevel);
            _minLogLevel = _logLevels.Min();
        }

        public string Name { get { return _channelName; } }

        public void Trace(string message)
        {
            Log(LogLevel.Trace, message);
        }

        public void Trace(ILogger.TraceLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Trace, message.ToString());
        }

        public void Trace(Exception ex, string message)
        {
            Log(LogLevel.Trace, ex, message);
        }
        public void Trace(Exception ex, ILogger.TraceLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Trace, ex, message.ToString());
        }


        public void Debug(string message)
        {
            Log(LogLevel.Debug, message);
        }

        public void Debug(ILogger.DebugLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Debug, message.ToString());
        }

        public void Debug(Exception ex, string message)
        {
            Log(LogLevel.Debug, ex, message);
        }

        public void Debug(Exception ex, ILogger.DebugLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Debug, ex, message.ToString());
        }


        public void Info(string message)
        {
            Log(LogLevel.Info, message);
        }

        public void Info(ILogger.InfoLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Info, message.ToString());
        }

        public void Info(Exception ex, string message)
        {
            Log(LogLevel.Info, ex, message);
        }

        public void Info(Exception ex, ILogger.InfoLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Info, ex, message.ToString());
        }


        public void Warn(string message)
        {
            Log(LogLevel.Warn, message);
        }

        public void Warn(ILogger.WarnLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Warn, message.ToString());
        }

        public void Warn(Exception ex, string message)
        {
            Log(LogLevel.Warn, ex, message);
        }

        public void Warn(Exception ex, ILogger.WarnLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Warn, ex, message.ToString());
        }


        public void Error(string message)
        {
            Log(LogLevel.Error, message);
        }

        public void Error(ILogger.ErrorLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Error, message.ToString());
        }

        public void Error(Exception ex, string message)
        {
            Log(LogLevel.Error, ex, message);
        }

        public void Error(Exception ex, ILogger.ErrorLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Error, ex, message.ToString());
        }


        public void Fatal(string message)
        {
            Log(LogLevel.Fatal, message);
        }

        public void Fatal(ILogger.FatalLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Fatal, message.ToString());
        }

        public void Fatal(Exception ex, string message)
        {
            Log(LogLevel.Fatal, ex, message);
        }

        public void Fatal(Exception ex, ILogger.FatalLogInterpolatedStringHandler message)
        {
            Log(LogLevel.Fatal, ex, message.ToString());
        }


        /// <summary>
        /// Does nothing: messages are handed to LoggerAPI immediately, and this class holds no
        /// buffer of its own.
        /// </summary>
        public void Flush()
        {
            // for compatibility
        }

        /// <summary>
        /// Any LogLevel value outside the six named cases counts as disabled, so Log drops it.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace:
                    return IsTraceEnabled;
                case LogLevel.Debug:
                    return IsDebugEnabled;
                case LogLevel.Info:
                    return IsInfoEnabled;
                case LogLevel.Warn:
                    return IsWarnEnabled;
                case LogLevel.Error:
                    return IsErrorEnabled;
                case LogLevel.Fatal:
                    return IsFatalEnabled;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A level passes when its integer value is at least the threshold's. With the threshold at
        /// Debug, Debug and every higher level are enabled, while Trace is enabled only if its
        /// value is not below Debug's.
        /// </summary>
        public bool IsDebugEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Debug; } }

        public bool IsInfoEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Info; } }

        public bool IsTraceEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Trace; } }

        public bool IsErrorEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Error; } }

        public bool IsFatalEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Fatal; } }

        public bool IsWarnEnabled { get { return (int)_minLogLevel <= (int)LogLevel.Warn; } }


        /// <summary>
        /// The level is passed to LoggerAPI as its integer value, together with the channel name.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, message);
            }
        }

        public void Log(LogLevel level, ILogger.LogInterpolatedStringHandler message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, message.ToString());
            }
        }

        /// <summary>
        /// The check runs before MessageWithException, so the exception text is only built for
        /// messages that will actually be written.
        /// </summary>
        public void Log(LogLevel level, Exception ex, string message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, MessageWithException(message, ex));
            }
        }

        public void Log(LogLevel level, Exception ex, ILogger.LogInterpolatedStringHandler message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, MessageWithException(message.ToString(), ex));
            }
        }

        /// <summary>
        /// A private variant that does the same as the public Log overload taking a handler without
        /// an exception.
        /// </summary>
        void LogWithHandler(LogLevel level, ILogger.LogInterpolatedStringHandler message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, message.ToString());
            }
        }

        public void LogWithHandler(LogLevel level, Exception ex, ILogger.LogInterpolatedStringHandler message)
        {
            if (IsEnabled(level))
            {
                LoggerAPI.Log(_channelName, (int)level, MessageWithException(message.ToString(), ex));
            }
        }

        /// <summary>
        /// An exception's ToString override can itself throw, for example by reading state that is
        /// broken. In that case the exception's full type name is used instead, so the original
        /// message is still written.
        /// </summary>
        private String safeToString(Exception t)
        {
            try
            {
                return t.ToString();
            }
            catch (Exception e)
            {
                if (IsDebugEnabled)
                {
                    // The failure is logged at Debug through this same logger, which is why it is
                    // guarded by IsDebugEnabled.
                    Log(LogLevel.Debug, "Failed to get ToString due to " + e.StackTrace);
                }
                return t.GetType().FullName;
            }
        }
    }
}
