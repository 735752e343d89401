/*
 * Holds the message and field name strings for NetViz agent configuration exchanges: flow group
 * registration, agent metadata and configuration, and active or deleted flow group lists.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.netviz
{

	using TagNames = com.alvirel.ee.transactiondefinition.config.xml.boot.TagNames;

	/// <summary>
	/// Unlike the JMS and POJO tag classes, this class does not inherit TagNames. Its values are
	/// upper-case identifiers, not lower-case XML tag names.
	/// </summary>
	internal class NetVizConfigTagNames
	{

		public const string FLOW_GROUPS_REGISTRATION_REQUEST = "NETVIZ_FLOWGROUPS_REG_REQUEST";
		public const string FLOW_GROUPS_REGISTRATION_RESPONSE = "NETVIZ_FLOWGROUPS_REG_RESPONSE";
		public const string AGENT_METADATA = "NETVIZ_AGENT_METADATA";
		public const string AGENT_CONFIG_ACTION = "NETVIZ_AGENT_CONFIG_ACTION";
		public const string AGENT_CONFIGURATION = "NETVIZ_AGENT_CONFIGURATION";
		/// <summary>
		/// The names from here to IP_METADATA lack the NETVIZ_ prefix that the message names above
		/// carry.
		/// </summary>
		public const string MONITORING_DISABLED = "MONITORING_DISABLED";
		public const string AGENT_ID = "AGENT_ID";
		public const string CONFIG_STATUS = "CONFIG_STATUS";
		public const string REGISTRATION_REQUEST = "REGISTRATION_REQUEST";
		public const string REGISTRATION_REQUIRED = "REGISTRATION_REQUIRED";
		public const string AGENT_METADATA_UPDATE_REQUESTED_BY_CONTROLLER = "AGENT_METADATA_UPDATE_REQUESTED_BY_CONTROLLER";
		public const string IP_METADATA = "IP_METADATA";
		public const string ACTIVE_FOWGROUP_IDS = "NETVIZ_ACTIVE_FLOWGROUPS";
		public const string DELETED_FLOWGROUP_IDS = "NETVIZ_DELETED_FLOWGROUP_IDS";
	}

}
