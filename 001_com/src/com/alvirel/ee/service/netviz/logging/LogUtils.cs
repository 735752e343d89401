/*
 * Provides two helpers that format a template from LogMessage only when the matching log level is
 * enabled, so a disabled level costs no formatting.
 */
using AlviRel.Log;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.service.netviz.logging
{

	public sealed class LogUtils
	{
		public static string LOG_CONTEXT = "com.alvirel.tm.network.netviz.";

        


		/// <summary>
		/// Formats with message as {0} and e.Message as {1}, and e is dereferenced only when debug
		/// logging is on.
		/// </summary>
		public static void logException(ILogger log, string logMessage, System.Exception e, string message)
		{
			if (log.IsDebugEnabled)
			{
				log.Debug(string.Format(logMessage, message, e.Message));
			}
		}

		public static void logTime(ILogger log, string logMessage, long startTime, string message)
		{
			if (log.IsTraceEnabled)
			{
				long timeNow = ClockUtils.getCurrentTime();
				log.Trace(string.Format(logMessage, (timeNow - startTime), message));
			}
		}
	}
}
