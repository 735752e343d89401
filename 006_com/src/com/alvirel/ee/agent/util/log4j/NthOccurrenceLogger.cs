/*
 * Wraps a log4j logger and lets some calls through while dropping others. Every logging method,
 * including log, first asks shouldLog. That check advances one counter shared by all levels and
 * all threads. When the counter passes the limit, that call is dropped and the counter resets. The
 * isXxxEnabled queries are passed straight to the base class and do not touch the counter.
 */
namespace com.alvirel.ee.agent.util.log4j
{
	using com.alvirel.ee.util.csspecific.atomic;
	
	
	/// <summary> A logger that passes messages on while its occurrence count is within the
	/// configured limit, and suppresses and restarts counting once the limit is passed.
	/// </summary>
	public class NthOccurrenceLogger:RalbevelLog4JLogger
	{
		/// <summary>
		/// Largest counter value that still logs. Values 0 and below still let every other call
		/// through.
		/// </summary>
		private int nthOccurrence;
		/// <summary>
		/// Atomic, so concurrent callers each get a distinct value from GetAndIncrement.
		/// </summary>
		private AtomicInteger occurrenceCount;
		
		public NthOccurrenceLogger(com.alvirel.util.org.apache.log4j.Logger @delegate, int nthOccurrence):base(@delegate)
		{
			occurrenceCount = new AtomicInteger(0);
			this.nthOccurrence = nthOccurrence;
		}
		
		public override void debug(System.String msg)
		{
			if (shouldLog())
			{
				base.debug(msg);
			}
		}
		
		public override void debug(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.debug(msg, t);
			}
		}
		
		public override void error(System.String msg)
		{
			if (shouldLog())
			{
				base.error(msg);
			}
		}
		
		public override void error(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.error(msg, t);
			}
		}
		
		public override void fatal(System.String msg)
		{
			if (shouldLog())
			{
				base.fatal(msg);
			}
		}
		
		public override void fatal(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.fatal(msg, t);
			}
		}
		
		public override void info(System.String msg)
		{
			if (shouldLog())
			{
				base.info(msg);
			}
		}
		
		public override void info(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.info(msg, t);
			}
		}
		
		public override void trace(System.String msg)
		{
			if (shouldLog())
			{
				base.trace(msg);
			}
		}
		
		public override void trace(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.trace(msg, t);
			}
		}
		
		public override void warn(System.String msg)
		{
			if (shouldLog())
			{
				base.warn(msg);
			}
		}
		
		public override void warn(System.String msg, System.Exception t)
		{
			if (shouldLog())
			{
				base.warn(msg, t);
			}
		}
		
		/// <summary>
		/// Does not consult shouldLog, so a true result does not mean the next message will be
		/// written.
		/// </summary>
		public override bool isDebugEnabled()
		{
			return base.isDebugEnabled();
		}
		
		public override bool isInfoEnabled()
		{
			return base.isInfoEnabled();
		}
		
		public override bool isTraceEnabled()
		{
			return base.isTraceEnabled();
		}
		
		public override void log(com.alvirel.util.org.apache.log4j.spi.LoggingEvent loggingEvent)
		{
			if (shouldLog())
			{
				base.log(loggingEvent);
			}
		}
		
		private bool shouldLog()
		{
			// The value compared is the count before this call. With nthOccurrence 2, calls see 0,
			// 1 and 2 and log. The fourth call sees 3, is dropped and resets the counter to 0. The
			// pattern then repeats: three logged, one dropped.
			if (occurrenceCount.GetAndIncrement() <= nthOccurrence)
			{
				return true;
			}
			occurrenceCount.Set(0);
			return false;
		}
	}
}
