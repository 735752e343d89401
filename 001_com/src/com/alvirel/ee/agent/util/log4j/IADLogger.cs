using System;
using c = com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using ee = com.alvirel.ee;

namespace com.alvirel.ee.agent.util.log4j
{
	// ============================================================================
	// IADLogger.cs
	// ============================================================================
	//
	// LOG LEVELS:
	// From the overview at:
	//              http://logging.apache.org/log4net/release/faq.html
	//
	// log4net and Log4j, supports 6 levels of logging events:
	//     OFF, ERROR, WARN, INFO, DEBUG and ALL
	//
	// These names are NOT case sensitive, which means that the names "Error" and "error"
	// both refer to the same logging level.
	// Every logging event is assigned one of theses levels. When configuring the log4net
	// package, you will set a threshold or cut off point below which logging events will
	// not write out.
	// ============================================================================

    public enum ADLevel
    {
        /// <summary>
        /// Values rise with severity, so a level passes a threshold when its number is equal or
        /// greater; ALL is lowest and OFF highest.
        /// </summary>
        ALL = 0,
        TRACE = 1,
        DEBUG = 2,
        INFO = 3,
        WARN = 4,
        ERROR = 5,
        FATAL = 6,
        OFF = 7
    }

	/// <summary>
	/// Joins the general logger contract with the boot logger, so one instance can serve either.
	/// </summary>
	public interface IADLogger : ee.util.logging.ILogger, c.IAgentBootLogger {

		string getName();

		void trace(Object o);
		void trace(Object o, Exception t);
		/// <summary>
		/// Takes a template and arguments; how they are combined depends on the implementation.
		/// </summary>
		void traceParams(string msg, params object[] objects);

		void debug(Object o);
		void debug(Object o, Exception t);
		void debugParams(string msg, params object[] objects);

		void info(Object o);
		void info(Object o, Exception t);

		void warn(Object o);
		void warn(Object o, Exception t);

		void error(Object o);
		void error(Object o, Exception t);

		void fatal(Object o);
		void fatal(Object o, Exception t);

		/// <summary>
		/// The level is nullable; what a null level means is left to the implementation.
		/// </summary>
		void log(ADLevel? level, Object m);
		void log(ADLevel? level, Object m, Exception t);

		bool isErrorEnabled();
		bool isFatalEnabled();
		bool isWarnEnabled();

		/// <summary>
		/// Appenders are typed as object to avoid depending on a concrete appender type.
		/// </summary>
		void addAppender (System.Object appender);
		void removeAppender (System.Object appender);
		void removeAllAppenders ();

		void setLevel (ADLevel? level);
		ADLevel? getLevel ();
		/// <summary>
		/// Controls whether events also pass to the appenders of parent loggers, as in log4j.
		/// </summary>
		void setAdditivity (bool additivity);
	}
}
