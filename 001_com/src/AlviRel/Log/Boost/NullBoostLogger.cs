/*
 * Implements ILogger as a logger that discards everything: every logging and Flush overload has an
 * empty body, Name is always an empty string, and every enabled check returns false. It holds no
 * state, so any instance behaves the same as any other and needs no setup before use.
 */
using System;
using Log = AlviRel.Log;

namespace AlviRel.Log.Boost
{
    class NullBoostLogger : Log.ILogger
    {
        /// <summary>
        /// The name is ignored, so Name still returns an empty string after this call.
        /// </summary>
        public void SetLogger(String name)
        {
            
        }
        public string Name
        {
            get
            {
                return string.Empty;
            }
        }

        public void Trace(string message)
        {
        }

        /// <summary>
        /// The interpolated-string-handler overloads match the ILogger signatures and, like the
        /// string overloads, discard the message.
        /// </summary>
        public void Trace(Log.ILogger.TraceLogInterpolatedStringHandler message)
        {
        }

        public void Trace(Exception ex, string message)
        {
        }

        public void Trace(Exception ex, Log.ILogger.TraceLogInterpolatedStringHandler message)
        {
        }

        public void Debug(string message)
        {
        }

        public void Debug(Log.ILogger.DebugLogInterpolatedStringHandler message)
        {
        }

        public void Debug(Exception ex, string message)
        {
        }

        public void Debug(Exception ex, Log.ILogger.DebugLogInterpolatedStringHandler message)
        {
        }

        public void Info(string message)
        {
        }

        public void Info(Log.ILogger.InfoLogInterpolatedStringHandler message)
        {
        }

        public void Info(Exception ex, string message)
        {
        }

        public void Info(Exception ex, Log.ILogger.InfoLogInterpolatedStringHandler message)
        {
        }

        public void Warn(string message)
        {
        }

        public void Warn(Log.ILogger.WarnLogInterpolatedStringHandler message)
        {
        }

        public void Warn(Exception ex, string message)
        {
        }

        public void Warn(Exception ex, Log.ILogger.WarnLogInterpolatedStringHandler message)
        {
        }

        public void Error(string message)
        {
        }

        public void Error(Log.ILogger.ErrorLogInterpolatedStringHandler message)
        {
        }

        public void Error(Exception ex, string message)
        {
        }

        public void Error(Exception ex, Log.ILogger.ErrorLogInterpolatedStringHandler message)
        {
        }

        public void Fatal(string message)
        {
        }

        public void Fatal(Log.ILogger.FatalLogInterpolatedStringHandler message)
        {
        }

        public void Fatal(Exception ex, string message)
        {
        }

        public void Fatal(Exception ex, Log.ILogger.FatalLogInterpolatedStringHandler message)
        {
        }

        /// <summary>
        /// Level-taking overloads discard the message at every level, including Fatal.
        /// </summary>
        public void Log(LogLevel level, string message)
        {
        }

        public void Log(LogLevel level, Log.ILogger.LogInterpolatedStringHandler message)
        {
        }

        public void Log(LogLevel level, Exception ex, string message)
        {
        }

        public void Log(LogLevel level, Exception ex, Log.ILogger.LogInterpolatedStringHandler message)
        {
        }

        /// <summary>
        /// Nothing is buffered, so there is nothing to flush.
        /// </summary>
        public void Flush()
        {
        }
        /// <summary>
        /// False for every level, so GetLevel in LoggerExtensions returns Off for this logger.
        /// </summary>
        public bool IsEnabled(LogLevel level)
        {
            return false;
        }
        /// <summary>
        /// These properties agree with IsEnabled, so callers that test either one skip all logging.
        /// </summary>
        public bool IsDebugEnabled
        {
            get
            {
                return false;
            }
        }

        public bool IsInfoEnabled
        {
            get
            {
                return false;
            }
        }

        public bool IsTraceEnabled
        {
            get
            {
                return false;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                return false;
            }
        }

        public bool IsFatalEnabled
        {
            get
            {
                return false;
            }
        }

        public bool IsWarnEnabled
        {
            get
            {
                return false;
            }
        }
    }
}
