/*
 * Extends the POJO entry point interceptor for in-process consumers with two hooks every subclass
 * must supply. One pulls a payload out of an intercepted call. The other finds correlation info
 * from that payload, together with the call's parameters, any thrown exception and its return
 * value.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using CustomActivityContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityContext;
	using APOJOEntryPointInterceptor = com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.config.APOJOEntryPointInterceptor;

	public abstract class AInProcessConsumerInterceptor : APOJOEntryPointInterceptor
	{

		protected AInProcessConsumerInterceptor()
		{
		}

		protected internal abstract object findCorrelationInfoUsingPayload(CustomActivityContext activityContext, object invokedObject, object payload, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue);

		protected internal abstract object extractPayload(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, int transformationId);

	}

}
