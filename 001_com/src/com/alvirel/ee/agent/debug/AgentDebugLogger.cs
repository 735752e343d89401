/*
 * Implements the ILogger interface by forwarding every call to one IADLogger obtained from
 * ADLoggerFactory under this class's full name. Each level method, with or without an exception,
 * casts its string message to object before forwarding. The isDebugEnabled, isInfoEnabled and
 * isTraceEnabled queries return the wrapped logger's answers unchanged.
 */
using System;

namespace com.alvirel.ee.agent.debug
{
//JABBA-IGNORE-FILE
    /// <summary>
    /// Leaf-level simple logger for use by AgentDebugUtil .
    /// 
    /// Cannot depend on any further com.alvirel.ee.* or use GUIDs.
    /// </summary>
    public class AgentDebugLogger : com.alvirel.ee.util.logging.ILogger
    {
        /// <summary>
        /// Set by the field initializer for each instance; it is internal and not readonly, so code
        /// in the same assembly can replace it after construction.
        /// </summary>
        internal com.alvirel.ee.agent.util.log4j.IADLogger log4jLogger = com.alvirel.ee.agent.util.log4j.ADLoggerFactory.getLogger("com.alvirel.ee.agent.debug.AgentDebugLogger");

        public virtual void debug(string msg)
        {
            // The cast to object makes the call bind to IADLogger's debug(Object) overload rather
            // than to any overload that takes a string.
            log4jLogger.debug((object)msg);   
        }
        public virtual void debug(string msg, Exception t)
        {
            log4jLogger.debug((object)msg, t);
        }

        public virtual void error(string msg)
        {
            log4jLogger.error((object)msg);   
        }
        public virtual void error(string msg, Exception t)
        {
            log4jLogger.error((object)msg, t);
        }

        public virtual void fatal(string msg)
        {
            log4jLogger.fatal((object)msg);
        }
        public virtual void fatal(string msg, Exception t)
        {
            log4jLogger.fatal((object)msg, t);
        }

        public virtual void info(string msg)
        {
            log4jLogger.info((object)msg);
        }
        public virtual void info(string msg, Exception t)
        {
            log4jLogger.info((object)msg, t);
        }

        public virtual void trace(string msg)
        {
            log4jLogger.trace((object)msg);
        }
        public virtual void trace(string msg, Exception t)
        {
            log4jLogger.trace((object)msg, t);
        }

        public virtual void warn(string msg)
        {
            log4jLogger.warn((object)msg);
        }
        public virtual void warn(string msg, Exception t)
        {
            log4jLogger.warn((object)msg, t);
        }

        /// <summary>
        /// Level checks report the wrapped logger's settings, so callers can skip building messages
        /// that would be dropped.
        /// </summary>
        public virtual bool isDebugEnabled()
        {
            return log4jLogger.isDebugEnabled();
        }

        public virtual bool isInfoEnabled()
        {
            return log4jLogger.isInfoEnabled();
        }

        public virtual bool isTraceEnabled()
        {
            return log4jLogger.isTraceEnabled();
        }
    }
}
