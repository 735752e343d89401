/*
 * Adapts a log4j Logger to the ILogger and IAgentBootLogger interfaces. Each level method passes
 * its message, and any exception, to the method of the same name on the wrapped logger. The
 * enabled checks return the wrapped logger's answers. Every method is virtual, so a subclass such
 * as NthOccurrenceLogger can filter calls and still reach the wrapped logger through base.
 */
namespace com.alvirel.ee.agent.util.log4j
{
	
	
	/// <summary> A logger implementation that wraps a log4j logger.
	/// 
	/// </summary>
	/// <seealso cref="com.alvirel.ee.util.logging.ILogger">
	/// </seealso>
	public class RalbevelLog4JLogger:com.alvirel.ee.util.logging.ILogger, com.alvirel.ee.agent.appagent.entrypoint.bciengine.IAgentBootLogger
	{
		/// <summary> Sub classes will want access to the underlying log4j implementation.</summary>
		protected internal com.alvirel.util.org.apache.log4j.Logger baseLogger;

        /// <summary>
        /// Creates a new Log4J logger.
        /// 
        /// </summary>
        /// <param name="baseLogger">the base log4j logger to use. </param>
        public RalbevelLog4JLogger(com.alvirel.util.org.apache.log4j.Logger baseLogger)
        {
            // Stored without a null check, so a null logger fails only on the first call.
            this.baseLogger = baseLogger;
        }

        public virtual void debug(System.String msg)
        {
            baseLogger.debug(msg);
        }

        public virtual void debug(System.String msg, System.Exception t)
        {
            baseLogger.debug(msg, t);
        }

        public virtual void error(System.String msg)
        {
            baseLogger.error(msg);
        }

        public virtual void error(System.String msg, System.Exception t)
        {
            baseLogger.error(msg, t);
        }

        public virtual void fatal(System.String msg)
        {
            baseLogger.fatal(msg);
        }

        public virtual void fatal(System.String msg, System.Exception t)
        {
            baseLogger.fatal(msg, t);
        }

        public virtual void info(System.String msg)
        {
            baseLogger.info(msg);
        }

        public virtual void info(System.String msg, System.Exception t)
        {
            baseLogger.info(msg, t);
        }

        public virtual void trace(System.String msg)
        {
            baseLogger.trace(msg);
        }

        public virtual void trace(System.String msg, System.Exception t)
        {
            baseLogger.trace(msg, t);
        }

        public virtual void warn(System.String msg)
        {
            baseLogger.warn(msg);
        }

        public virtual void warn(System.String msg, System.Exception t)
        {
            baseLogger.warn(msg, t);
        }

        /// <summary>
        /// Level checks are left entirely to the wrapped logger; this class adds no level of its
        /// own.
        /// </summary>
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
        /// Takes an event that is already built and calls forcedLog, not a level-named method. No
        /// level check is made in this class.
        /// </summary>
        public virtual void log(com.alvirel.util.org.apache.log4j.spi.LoggingEvent loggingEvent)
        {
            baseLogger.forcedLog(loggingEvent);
        }
    }
}
