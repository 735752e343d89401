/*
 * Base decorator for IADLogger that forwards every call unchanged to a wrapped logger. Subclasses
 * override only the methods they need to change and inherit plain delegation for the rest. The
 * string overloads are rerouted to the wrapped logger's object overloads, so on an ADLogger those
 * calls take the path that does the enabled check and the null-safe conversion.
 */
using System;
using com.alvirel.ee.agent.util.log4j;

namespace com.alvirel.ee.agent.util.log4j
{
    public class ADLoggerWrapper : IADLogger
    {
        /// <summary>
        /// Wrapped logger that receives every call; it is visible to subclasses so they can forward
        /// to it after applying their own rules.
        /// </summary>
        protected internal readonly IADLogger baseLogger;

        public ADLoggerWrapper(IADLogger baseLogger)
        {
            this.baseLogger = baseLogger;
        }

        public virtual String getName()
        {
            return baseLogger.getName();
        }

        public virtual void trace(Object o)
        {
            baseLogger.trace(o);
        }

        public virtual void trace(Object o, Exception t)
        {
            baseLogger.trace(o, t);
        }

        public virtual void traceParams(String msg, params Object[] objects)
        {
            baseLogger.traceParams(msg, objects);
        }

        public virtual void debug(Object o)
        {
            baseLogger.debug(o);
        }

        public virtual void debug(Object o, Exception t)
        {
            baseLogger.debug(o, t);
        }

        public virtual void debugParams(String msg, params Object[] objects)
        {
            baseLogger.debugParams(msg, objects);
        }

        public virtual void info(Object o)
        {
            baseLogger.info(o);
        }

        public virtual void info(Object o, Exception t)
        {
            baseLogger.info(o, t);
        }

        public virtual void warn(Object o)
        {
            baseLogger.warn(o);
        }

        public virtual void warn(Object o, Exception t)
        {
            baseLogger.warn(o, t);
        }

        public virtual void error(Object o)
        {
            baseLogger.error(o);
        }

        public virtual void error(Object o, Exception t)
        {
            baseLogger.error(o, t);
        }

        public virtual void fatal(Object o)
        {
            baseLogger.fatal(o);
        }

        public virtual void fatal(Object o, Exception t)
        {
            baseLogger.fatal(o, t);
        }

        /// <summary>
        /// The level is passed through unchanged, including a null level, and the wrapped logger
        /// decides how to handle it.
        /// </summary>
        public virtual void log(ADLevel? level, Object m)
        {
            baseLogger.log(level, m);
        }

        public virtual void log(ADLevel? level, Object m, Exception t)
        {
            baseLogger.log(level, m, t);
        }

        public virtual bool isErrorEnabled()
        {
            return baseLogger.isErrorEnabled();
        }

        public virtual bool isFatalEnabled()
        {
            return baseLogger.isFatalEnabled();
        }

        public virtual bool isWarnEnabled()
        {
            return baseLogger.isWarnEnabled();
        }

        public virtual void addAppender(Object appender)
        {
            baseLogger.addAppender(appender);
        }

        public virtual void removeAppender(Object appender)
        {
            baseLogger.removeAppender(appender);
        }

        public virtual void removeAllAppenders()
        {
            baseLogger.removeAllAppenders();
        }

        public virtual void setLevel(ADLevel? level)
        {
            baseLogger.setLevel(level);
        }

        public virtual ADLevel? getLevel()
        {
            return baseLogger.getLevel();
        }

        public virtual void setAdditivity(bool additivity)
        {
            baseLogger.setAdditivity(additivity);
        }

        /// <summary>
        /// The cast forces the object overload on the wrapped logger; without it the string would
        /// bind to debug(string) instead.
        /// </summary>
        public virtual void debug(String s)
        {
            baseLogger.debug((Object)s);
        }

        public virtual void debug(String s, Exception throwable)
        {
            baseLogger.debug((Object)s, throwable);
        }

        public virtual void error(String s)
        {
            baseLogger.error((Object)s);
        }

        public virtual void error(String s, Exception throwable)
        {
            baseLogger.error((Object)s, throwable);
        }

        public virtual void fatal(String s)
        {
            baseLogger.fatal((Object)s);
        }

        public virtual void fatal(String s, Exception throwable)
        {
            baseLogger.fatal((Object)s, throwable);
        }

        public virtual void info(String s)
        {
            baseLogger.info((Object)s);
        }

        public virtual void info(String s, Exception throwable)
        {
            baseLogger.info((Object)s, throwable);
        }

        public virtual void trace(String s)
        {
            baseLogger.trace((Object)s);
        }

        public virtual void trace(String s, Exception throwable)
        {
            baseLogger.trace((Object)s, throwable);
        }

        public virtual void warn(String s)
        {
            baseLogger.warn((Object)s);
        }

        public virtual void warn(String s, Exception throwable)
        {
            baseLogger.warn((Object)s, throwable);
        }

        public virtual bool isDebugEnabled()
        {
            return baseLogger.isDebugEnabled();
        }

        public virtual bool isInfoEnabled()
        {
            return baseLogger.isInfoEnabled();
        }

        public virtual bool isTraceEnabled()
        {
            return baseLogger.isTraceEnabled();
        }

        /// <summary>
        /// Exposes the wrapped logger so callers can reach the logger beneath one or more wrappers.
        /// </summary>
        public virtual IADLogger getBaseLogger()
        {
            return baseLogger;
        }
    }
}
