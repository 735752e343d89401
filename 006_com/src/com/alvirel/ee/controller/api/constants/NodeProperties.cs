/*
 * String keys for node properties, each a hyphenated name covering object size, instance and
 * collection monitoring, agent and dynamic service switches, analytics and entry point discovery.
 */
namespace com.alvirel.ee.controller.api.constants
{
	
	internal class NodeProperties
	{
		public const string ENABLE_OBJECT_SIZE_MONITORING = "enable-object-size-monitoring";
		public const string ENABLE_INSTANCE_MONITORING  = "enable-instance-monitoring";
		public const string ENABLE_COLLECTION_MONITORING  = "enable-collection-monitoring";

		public const string AGENT_DISABLED  = "disable-agent";

		public const string ANALYTICS_ENABLED  = "analytics-dynamic-service-enabled";

		public const string DYNAMIC_SERVICES_DISABLED = "disable-dynamic-services";

		public const string START_FIND_ENTRY_POINT_SESSION = "start-find-entry-point-session";
	}
}
