/*
 * Adapts the ILogger interface onto a log4j-style Logger obtained for this type, forwarding each
 * level's call, with or without an exception, unchanged, and passing through the logger's enabled
 * checks for debug, info and trace. It also nests MetricSnapshot, a small holder pairing metric
 * values with a timestamp.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.logging;
using com.alvirel.util.org.apache.log4j;
using ILogger = com.alvirel.ee.util.logging.ILogger;
using Logger = com.alvirel.util.org.apache.log4j.Logger;

namespace com.alvirel.ee.agent.debug
{
	public class AgentDebugLogger : ILogger
	{
		/// <summary>
		/// Every forwarding method below goes through this field; it is internal and not readonly,
		/// so code in the same assembly can swap it and redirect all levels at once.
		/// </summary>
		internal Logger logger = Logger.getLogger(typeof(AgentDebugLogger));

		public virtual void debug(string msg)
		{
			logger.debug(msg);
		}

		public virtual void debug(string msg, System.Exception t)
		{
			logger.debug(msg, t);
		}

		public virtual void error(string msg)
		{
			logger.error(msg);
		}

		public virtual void error(string msg, System.Exception t)
		{
			logger.error(msg, t);
		}

		public virtual void fatal(string msg)
		{
			logger.fatal(msg);
		}

		public virtual void fatal(string msg, System.Exception t)
		{
			logger.fatal(msg, t);
		}

		public virtual void info(string msg)
		{
			logger.info(msg);
		}

		public virtual void info(string msg, System.Exception t)
		{
			logger.info(msg, t);
		}

		public virtual void trace(string msg)
		{
			logger.trace(msg);
		}

		public virtual void trace(string msg, System.Exception t)
		{
			logger.trace(msg, t);
		}

		public virtual void warn(string msg)
		{
			logger.warn(msg);
		}

		public virtual void warn(string msg, System.Exception t)
		{
			logger.warn(msg, t);
		}

		/// <summary>
		/// Callers can test these before building costly messages; this class offers no matching
		/// checks for warn, error or fatal.
		/// </summary>
		public virtual bool isDebugEnabled()
		{
			return logger.isDebugEnabled();
		}

		public virtual bool isInfoEnabled()
		{
			return logger.isInfoEnabled();
		}

		public virtual bool isTraceEnabled()
		{
			return logger.isTraceEnabled();
		}

		/// <summary>
		/// Holds raw metric values keyed by string together with the time they were taken.
		/// </summary>
		internal sealed class MetricSnapshot
		{
			internal ADMap<string, RawMetricValue> metrics;
			internal System.DateTime timestamp;
		}
	}
}
