/*
 * Each level has a pair of methods that both call log, which drops the message unless the wrapped
 * NLog logger has that level enabled, and then write, which builds and sends the NLog event.
 * forcedLog skips the check and writes at once. A wrapper holds nothing but its NLog logger, so
 * getLogger may return a fresh wrapper on every call.
 */
using System;
using com.alvirel.util.org.apache.log4j.spi;

namespace com.alvirel.util.org.apache.log4j
{
    /// <summary>
    /// The log4j Logger API over an NLog logger of the same name.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly NLog.Logger nlog;

        public Logger(NLog.Logger nlog)
        {
            this.nlog = nlog;
        }

        public static Logger getLogger(string name)
        {
            // Makes a new wrapper on every call; wrappers made for the same name write through
            // NLog's logger for that name.
            return new Logger(NLog.LogManager.GetLogger(name));
        }

        public static Logger getLogger(Type type)
        {
            // Uses the type's full name, namespace included, so a null type throws
            // NullReferenceException here.
            return getLogger(type.FullName);
        }

        public virtual string getName()
        {
            return nlog.Name;
        }

        public virtual bool isTraceEnabled()
        {
            return nlog.IsTraceEnabled;
        }

        public virtual bool isDebugEnabled()
        {
            return nlog.IsDebugEnabled;
        }

        public virtual bool isInfoEnabled()
        {
            return nlog.IsInfoEnabled;
        }

        public virtual void trace(object message)
        {
            log(Level.TRACE, message, null);
        }

        public virtual void trace(object message, Exception t)
        {
            log(Level.TRACE, message, t);
        }

        public virtual void debug(object message)
        {
            log(Level.DEBUG, message, null);
        }

        public virtual void debug(object message, Exception t)
        {
            log(Level.DEBUG, message, t);
        }

        public virtual void info(object message)
        {
            log(Level.INFO, message, null);
        }

        public virtual void info(object message, Exception t)
        {
            log(Level.INFO, message, t);
        }

        public virtual void warn(object message)
        {
            log(Level.WARN, message, null);
        }

        public virtual void warn(object message, Exception t)
        {
            log(Level.WARN, message, t);
        }

        public virtual void error(object message)
        {
            log(Level.ERROR, message, null);
        }

        public virtual void error(object message, Exception t)
        {
            log(Level.ERROR, message, t);
        }

        public virtual void fatal(object message)
        {
            log(Level.FATAL, message, null);
        }

        public virtual void fatal(object message, Exception t)
        {
            log(Level.FATAL, message, t);
        }

        /// <summary>
        /// Writes the event whatever this logger's level; callers have filtered already.
        /// </summary>
        public virtual void forcedLog(LoggingEvent loggingEvent)
        {
            // A null event, or an event with a null level, throws NullReferenceException.
            write(loggingEvent.getLevel(), loggingEvent.getMessage(), loggingEvent.getThrowable());
        }

        private void log(Level level, object message, Exception t)
        {
            // The check comes first, so a disabled level costs no string conversion and no event
            // object.
            if (nlog.IsEnabled(level.nlogLevel))
            {
                write(level, message, t);
            }
        }

        private void write(Level level, object message, Exception t)
        {
            // Convert.ToString makes a null message an empty string and turns any other object
            // into its ToString text; the exception may be null and goes on the event as it is.
            NLog.LogEventInfo info = NLog.LogEventInfo.Create(level.nlogLevel, nlog.Name, t, null, Convert.ToString(message));
            // Giving typeof(Logger) as the wrapper type lets NLog skip this class's frames when it
            // records the calling method.
            nlog.Log(typeof(Logger), info);
        }
    }
}
