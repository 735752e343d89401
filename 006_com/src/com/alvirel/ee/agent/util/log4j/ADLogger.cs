/*
 * Adapts an AlviRel.Log logger to the IADLogger interface by forwarding each level call to the
 * wrapped logger. Plain string calls go straight through, while the overloads that take an object,
 * an exception or format arguments first check whether the level is enabled so that message text
 * is only built when it will be written. Object messages are turned into text with a null-safe
 * conversion and then sent through the matching string overload. Level and appender mutators have
 * no effect beyond writing a warning, and the reported level is derived from which levels the
 * wrapped logger has enabled.
 */
using System;
using System.Text;
using AppLog = AlviRel.Log;
using com.alvirel.ee.util.logging;

namespace com.alvirel.ee.agent.util.log4j
{
    class ADLogger : IADLogger
    {
        /// <summary>
        /// Wrapped logger; every output and every enabled check is delegated to it.
        /// </summary>
        private readonly AppLog.ILogger _logger;

        /// <summary>
        /// Appends the exception text to the message, using the shared safe-to-string helper rather
        /// than calling ToString on the exception directly.
        /// </summary>
        private static string MessageWithException(String msg, Exception t)
        {
            return msg + " Exception: " + com.alvirel.ee.util.exceptionop.ExceptionOperations.safeToString(t);
        }

        /// <summary>
        /// Turns a null message into the literal "[null]" so the object overloads never call
        /// ToString on null.
        /// </summary>
        private static String NullSafeToString(Object o)
        {
            if (o == null)
            {
                return "[null]";
            }
            return o.ToString();
        }

        public ADLogger(AppLog.ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// No enabled check here; the single-string overloads rely on the wrapped logger to filter
        /// by level.
        /// </summary>
        public virtual void debug(System.String msg)
        {
            _logger.Debug(msg);
        }

        /// <summary>
        /// The enabled check comes first so the message and exception text are only concatenated
        /// when debug output will actually be written.
        /// </summary>
        public virtual void debug(System.String msg, Exception t)
        {
            if (isDebugEnabled())
            {
                _logger.Debug(MessageWithException(msg, t));
            }
        }

        public virtual void error(System.String msg)
        {
            _logger.Error(msg);
        }

        public virtual void error(System.String msg, Exception t)
        {
            if (isErrorEnabled())
            {
                _logger.Error(MessageWithException(msg, t));
            }
        }

        public virtual void fatal(System.String msg)
        {
            _logger.Fatal(msg);
        }

        public virtual void fatal(System.String msg, Exception t)
        {
            if (isFatalEnabled())
            {
                _logger.Fatal(MessageWithException(msg, t));
            }
        }

        public virtual void info(System.String msg)
        {
            _logger.Info(msg);
        }

        public virtual void info(System.String msg, Exception t)
        {
            if (isInfoEnabled())
            {
                _logger.Info(MessageWithException(msg, t));
            }
        }

        public virtual void trace(System.String msg)
        {
            _logger.Trace(msg);
        }

        public virtual void trace(System.String msg, Exception t)
        {
            if (isTraceEnabled())
            {
                _logger.Trace(MessageWithException(msg, t));
            }
        }

        public virtual void warn(System.String msg)
        {
            _logger.Warn(msg);
        }

        public virtual void warn(System.String msg, Exception t)
        {
            if (isWarnEnabled())
            {
                _logger.Warn(MessageWithException(msg, t));
            }
        }

        public virtual bool isDebugEnabled()
        {
            return _logger.IsDebugEnabled;
        }

        public virtual bool isInfoEnabled()
        {
            return _logger.IsInfoEnabled;
        }

        public virtual bool isTraceEnabled()
        {
            return _logger.IsTraceEnabled;
        }

        public System.String getName()
        {
            return _logger.Name;
        }

        /// <summary>
        /// A string argument binds to the trace(string) overload, so after the null-safe conversion
        /// the call forwards to the wrapped logger rather than recursing back into this method.
        /// </summary>
        public void trace(Object o)
        {
            if (isTraceEnabled())
            {
                trace(NullSafeToString(o));
            }
        }

        public void trace(Object o, Exception t)
        {
            if (isTraceEnabled())
            {
                trace(MessageWithException(NullSafeToString(o), t));
            }
        }

        /// <summary>
        /// Converts "{}" placeholders into numbered ones before formatting, so "took {} ms for {}"
        /// with (12, "x") becomes "took {0} ms for {1}" and then "took 12 ms for x".
        /// </summary>
        public void traceParams(System.String msg, params Object[] objects)
        {
            if (isTraceEnabled())
            {
                trace(String.Format(ConvertFormatString(msg), objects));
            }
        }

        public void debug(Object o)
        {
            if (isDebugEnabled())
            {
                this.debug(NullSafeToString(o));
            }
        }

        public void debug(Object o, Exception t)
        {
            if (isDebugEnabled())
            {
                this.debug(MessageWithException(NullSafeToString(o), t));
            }
        }

        public void debugParams(System.String msg, params Object[] objects)
        {
            if (isDebugEnabled())
            {
                this.debug(String.Format(ConvertFormatString(msg), objects));
            }
        }

        public void info(Object o)
        {
            if (isInfoEnabled())
            {
                info(NullSafeToString(o));
            }
        }

        public void info(Object o, Exception t)
        {
            if (isInfoEnabled())
            {
                info(MessageWithException(NullSafeToString(o), t));
            }
        }

        public void warn(Object o)
        {
            if (isWarnEnabled())
            {
                warn(NullSafeToString(o));
            }
        }

        public void warn(Object o, Exception t)
        {
            if (isWarnEnabled())
            {
                warn(MessageWithException(NullSafeToString(o), t));
            }
        }

        public void error(Object o)
        {
            if (isErrorEnabled())
            {
                error(NullSafeToString(o));
            }
        }

        public void error(Object o, Exception t)
        {
            if (isErrorEnabled())
            {
                error(MessageWithException(NullSafeToString(o), t));
            }
        }

        public void fatal(Object o)
        {
            if (isFatalEnabled())
            {
                fatal(NullSafeToString(o));
            }
        }

        public void fatal(Object o, Exception t)
        {
            if (isFatalEnabled())
            {
                fatal(MessageWithException(NullSafeToString(o), t));
            }
        }

        /// <summary>
        /// Wraps message building in a delegate so the text is produced only if the dispatcher
        /// finds the chosen level enabled.
        /// </summary>
        public void log(ADLevel? level, Object m)
        {
            log(level, delegate() { return NullSafeToString(m); });
        }

        public void log(ADLevel? level, Object m, Exception t)
        {
            log(level, delegate() { return MessageWithException(NullSafeToString(m), t); });
        }
        /// <summary>
        /// Dispatches a nullable level to the matching level method, calling the delegate only
        /// after that level's enabled check passes.
        /// </summary>
        void log(ADLevel? priority, System.Func<String> msgFunc)
        {
            // A null level and OFF both drop the message without evaluating the delegate.
            if (!priority.HasValue || priority == ADLevel.OFF)
            {
                return;
            }
            switch (priority)
            {
                // ALL has no output method of its own, so it is written at trace level.
                case ADLevel.ALL:
                case ADLevel.TRACE:
                    if (isTraceEnabled())
                        trace(msgFunc());
                    break;
                case ADLevel.DEBUG:
                    if (isDebugEnabled())
                        this.debug(msgFunc());
                    break;
                case ADLevel.INFO:
                    if (isInfoEnabled())
                        info(msgFunc());
                    break;
                case ADLevel.WARN:
                    if (isWarnEnabled())
                        warn(msgFunc());
                    break;
                case ADLevel.ERROR:
                    if (isErrorEnabled())
                        error(msgFunc());
                    break;
                case ADLevel.FATAL:
                    if (isFatalEnabled())
                        fatal(msgFunc());
                    break;
            }
        }

        public bool isErrorEnabled()
        {
            return _logger.IsErrorEnabled;
        }

        public bool isFatalEnabled()
        {
            return _logger.IsFatalEnabled;
        }

        public bool isWarnEnabled()
        {
            return _logger.IsWarnEnabled;
        }

        /// <summary>
        /// Appender, level and additivity changes are not applied; each of these methods only
        /// writes a warning through the wrapped logger.
        /// </summary>
        public void addAppender(Object appender)
        {
            _logger.Warn("addAppender not implemented");
        }

        public void removeAppender(Object appender)
        {
            _logger.Warn("removeAppender not implemented");
        }

        public void removeAllAppenders()
        {
            _logger.Warn("removeAllAppenders not implemented");
        }

        public void setLevel(ADLevel? level)
        {
            _logger.Warn("setLevel not implemented");
        }

        /// <summary>
        /// Reports the most verbose level that is enabled; for example, with trace off but debug on
        /// it returns DEBUG, and with nothing enabled it returns OFF. ALL is never returned.
        /// </summary>
        public ADLevel? getLevel()
        {
            return _logger.IsTraceEnabled ? ADLevel.TRACE
                : _logger.IsDebugEnabled ? ADLevel.DEBUG
                : _logger.IsInfoEnabled ? ADLevel.INFO
                : _logger.IsWarnEnabled ? ADLevel.WARN
                : _logger.IsErrorEnabled ? ADLevel.ERROR
                : _logger.IsFatalEnabled ? ADLevel.FATAL
                : ADLevel.OFF;
        }

        public void setAdditivity(bool additivity)
        {
            _logger.Warn("setAdditivity not implemented");
        }


        /// <summary>
        /// Rewrites each adjacent "{}" pair into "{n}", numbering them from zero in order of
        /// appearance, and copies every other character unchanged. A null format returns null.
        /// </summary>
        private String ConvertFormatString(String log4jFormatStr)
        {
            if (log4jFormatStr == null)
                return null;

            StringBuilder builder = new StringBuilder();
            int counter = 0;
            for (int i = 0; i < log4jFormatStr.Length; i++)
            {
                // The length check keeps a lone '{' at the very end from reading past the string,
                // so such a brace is copied as-is.
                if (i != log4jFormatStr.Length - 1 && log4jFormatStr[i] == '{'
                    && log4jFormatStr[i + 1] == '}')
                {
                    builder.Append('{');
                    builder.Append(counter.ToString());
                    builder.Append('}');
                    // Skips the closing '}' that has already been consumed as part of the pair.
                    i++;
                    counter++;
                }
                else
                {
                    builder.Append(log4jFormatStr[i]);
                }
            }
            return builder.ToString();
        }
    }
}
