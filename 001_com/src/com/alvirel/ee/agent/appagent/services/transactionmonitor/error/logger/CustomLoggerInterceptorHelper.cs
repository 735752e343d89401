/*
 * Returns a fixed interceptor id, 23, for custom logger interceptors.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	public class CustomLoggerInterceptorHelper
	{

		internal static int getCustomLoggerInterceptorId()
		{
			return 23;
		}
	}

}
