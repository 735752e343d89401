/*
 * Declares the logging levels and the logger contract used by the agent. It combines the ILogger
 * and IAgentBootLogger interfaces with object-message overloads, exception variants,
 * nullable-level dispatch, enabled checks and appender and level controls.
 */
using System;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace com.alvirel.ee.agent.util.log4j
{
    /// <summary>
    /// Declared from most verbose to fully disabled; ADLogger.getLevel walks TRACE through FATAL in
    /// this order and falls back to OFF.
    /// </summary>
    public enum ADLevel
    {
        ALL,
        TRACE,
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL,
        OFF
    }

    public interface IADLogger : ILogger, IAgentBootLogger
    {
        String getName();
        void trace(Object o);
        void trace(Object o, Exception t);
        void traceParams(string msg, params Object[] objects);
        void debug(Object o);
        void debug(Object o, Exception t);
        void debugParams(String msg, params Object[] objects);
        void info(Object o);
        void info(Object o, Exception t);
        void warn(Object o);
        void warn(Object o, Exception t);
        void error(Object o);
        void error(Object o, Exception t);
        void fatal(Object o);
        void fatal(Object o, Exception t);
        /// <summary>
        /// A null level is allowed; ADLogger drops such messages in the same way as OFF.
        /// </summary>
        void log(ADLevel? level, Object m);
        void log(ADLevel? level, Object m, Exception t);
        bool isErrorEnabled();
        bool isFatalEnabled();
        bool isWarnEnabled();
        void addAppender(Object appender);
        void removeAppender(Object appender);
        void removeAllAppenders();
        void setLevel(ADLevel? level);
        ADLevel? getLevel();
        void setAdditivity(bool additivity);
    }
}
