using System.Threading;
using com.alvirel.ee.agent.util.log4j;

namespace com.alvirel.ee.agent.util
{
	public class ClearableThreadLocalHelper
	{
		private static com.alvirel.util.org.apache.log4j.dd log;

		/// <summary>
		/// Created on first read: the logger is named from LogContext.ROOT plus a helper-built
		/// suffix, then cached in the field for later reads.
		/// </summary>
		private static com.alvirel.util.org.apache.log4j.dd Log
		{
			get
			{
				if (log == null)
				{
					log = com.alvirel.util.org.apache.log4j.dd.rr(LogContext.ROOT + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(3L, 2, 
					                                            1859161276));
				}
				return log;
			}
		}

		/// <summary>
		/// params lets callers pass any number of thread locals, including none. The body does
		/// nothing with the thread, the logger or the list.
		/// </summary>
		public static void clearAllAlviRelThreadLocalsForThread(Thread thread, com.alvirel.util.org.apache.log4j.dd
		                                                            logger, params IClearableThreadLocal[] threadLocals)
		{
		}
	}
}
