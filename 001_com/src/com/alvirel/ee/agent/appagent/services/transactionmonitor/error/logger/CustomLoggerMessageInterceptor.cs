/*
 * Concrete message interceptor that files every captured message under one fixed error key,
 * whatever the call.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	public class CustomLoggerMessageInterceptor : ALoggerMessageInterceptorAdapter
	{

		protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			return "Custom Error Messages";
		}

	}

}
