/*
 * Holds the property-name strings for the service endpoint limits per thread, node, entry-point
 * type and async type, and for the async switch. The private constructor means the class only
 * holds these constants.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    public class ServiceEndpointProperties
	{
		public const string SEP_MAX_SERVICE_END_POINTS_PER_THREAD = "max-service-end-points-per-thread";
		public const string SEP_MAX_SERVICE_END_POINTS_PER_NODE = "max-service-end-points-per-node";
		public const string SEP_MAX_SERVICE_ENDPOINTS_PER_ENTRY_POINT_TYPE = "max-service-end-points-per-entry-point-type";
		public const string SEP_MAX_SERVICE_ENDPOINTS_PER_ASYNC_TYPE = "max-service-end-points-per-async-type";
		public const string SEP_ENABLE_ASYNC_SERVICE_ENDPOINTS = "enable-async-service-endpoints";

		private ServiceEndpointProperties()
		{
			// prevents instantiation
		}
	}
}
