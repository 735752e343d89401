/*
 * The constructor stores the event generation service and the scheduler, and copies the enable
 * flag into callTraceState.t. propertyChanged has an empty body, so a later change to
 * ENABLE_CALL_TRACE leaves that flag as it was set at construction.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.util.calltracer
{
	public class CallTraceService : IPropertyChangeListener
	{
		public const string ENABLE_CALL_TRACE = "enable-call-trace";

		private IEventGenerationService eventGenerationService;

		private com.alvirel.ee.util.spi.ci scheduler;

		/// <summary>
		/// The field initializer runs before the constructor body, so callTraceState is non-null
		/// when t is assigned.
		/// </summary>
		private RequestLogContext.u callTraceState = new RequestLogContext.u();

		public CallTraceService(IEventGenerationService iEventGenerationService, com.alvirel.ee.util.spi.ci
		                        iAgentScheduledExecutorService, bool enable)
		{
			eventGenerationService = iEventGenerationService;
			scheduler = iAgentScheduledExecutorService;
			callTraceState.t = enable;
		}

		public virtual void propertyChanged(string propertyName, string newPropertyValue
		                                    )
		{
		}
	}
}
