/*
 * Keeps the current request's URI per thread, so the error-code reporter can read it without the
 * request object; cleanup removes it for that thread.
 */
using com.alvirel.ee.agent.util;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http
{
	public class HTTPInfo
	{
		private static ClearableThreadLocal<string> requestURI = new ClearableThreadLocal<string>();

		public static void setRequestURI(string uri)
		{
			requestURI.set(uri);
		}

		public static string getRequestURI()
		{
			return requestURI.get();
		}

		public static void cleanup()
		{
			requestURI.remove();
		}
	}
}
