/*
 * Gathers names, property keys, length limits and two lookup sets for database monitoring agents.
 * Private factory methods build the two static sets during static field initialization. One set
 * holds the two vault credential property keys treated as sensitive; the other lists three vault
 * authentication method names. The factories read only const strings, which are compile-time
 * values, so both sets are complete before any outside access.
 */
namespace com.alvirel.ee.controller.api.constants
{
	using com.alvirel.ee.util.csspecific.collections;

	internal sealed class DBMonitorConstants
	{
		public const string DB_APP_NAME = "Database Monitoring";
		public const string DBAGENT_DEFAULT_NAME = "Default Database Agent";
		public const string DBAGENT_NAME_PROPERTY_NAME = "dbagent-name";
		public const string DBAGENT_GENERATED_BACKUP_AGENT_NAME_PREFIX = "Backup Database Agent ";
		public const string DBAGENT_LAUNCH_ID_PROPERTY_NAME = "dbagent-launch-id";
		public const string AGENT_ID_PROPERTY_NAME = "agent-id";
		public const string DBAGENT_HOST_NAME_PROPERTY_NAME = "dbagent-host-name";
		public const string DBAGENT_MACHINE_ID = "DBAGENT_MACHINE_ID";
		public const int CPU_CORE_PER_LICENSE_UNIT = 8;

		public const string DBMON_PREFIX = "dbmon:";
		public const string DBMON_HOST_PREFIX = "host:";
		public const string DBMON_PORT_PREFIX = "port:";

		public const string DBAGENT_NODE_ID = "DBAGENT_NODE_ID";
		public const string DB_AGENT_TIER_NAME = "Fake DB Agent Tier";

		public const string HC_VAULT_AUTH_JWT_TOKEN = "dbagent.hc.vault.auth.jwt.token";
		public const string HC_VAULT_AUTH_AWS_SECRET_ACCESS_KEY = "dbagent.hc.vault.auth.aws.secretAccessKey";
		/// <summary>
		/// buildAttributeSet fills this set from the two vault credential keys above; any further
		/// key that must count as sensitive has to be added in that method.
		/// </summary>
		public static readonly ADHashSet<string> DBMON_CONFIG_PROPERTIES_SENSITIVE_ATTRIBUTES = buildAttributeSet();

		/// <summary>
		/// The limits are 50 characters for config properties, and separate limits for the two
		/// attribute families: 256 for the v2 family and 128 for the other.
		/// </summary>
		public const int DB_MONITOR_CONFIG_PROPERTIES_MAX_LENGTH = 50;
		public const int CYBER_ARK_V2_ATTRIBUTES_MAX_CHARS_ALLOWED = 256;
		public const int CYBER_ARK_ATTRIBUTES_MAX_CHARS_ALLOWED = 128;
		/// <summary>
		/// The db-prefixed keys here and the hw-prefixed keys below each cover safe, folder, object
		/// and application, all with the 256 suffix.
		/// </summary>
		public const string DB_CYBER_ARK_SAFE_256 = "dbCyberArkSafe256";
		public const string DB_CYBER_ARK_FOLDER_256 = "dbCyberArkFolder256";
		public const string DB_CYBER_ARK_OBJECT_256 = "dbCyberArkObject256";
		public const string DB_CYBER_ARK_APPLICATION_256 = "dbCyberArkApplication256";

		public const string HW_CYBER_ARK_SAFE_256 = "hwCyberArkSafe256";
		public const string HW_CYBER_ARK_FOLDER_256 = "hwCyberArkFolder256";
		public const string HW_CYBER_ARK_OBJECT_256 = "hwCyberArkObject256";
		public const string HW_CYBER_ARK_APPLICATION_256 = "hwCyberArkApplication256";


		/// <summary>
		/// This set holds exactly the three strings added in supportedAuthMethods, so a method not
		/// listed there will not be found in it.
		/// </summary>
		public static readonly ADHashSet<string> HC_VAULT_SUPPORTED_AUTH_METHOD = supportedAuthMethods();
		public const string CYBER_ARK_v2 = "CYBER_ARK_v2";
		public const string DBAGENT_COLLECTOR_AUTH_METHOD = "dbagent.collector.auth.method";
		public const string DBAGENT_COLLECTOR_HW_AUTH_METHOD = "dbagent.collector.hw.auth.method";


		/// <summary>
		/// Returns a new set on each call; it is called only once, to initialize the static field
		/// above.
		/// </summary>
		private static ADHashSet<string> supportedAuthMethods()
		{
			ADHashSet<string> authMethods = new ADHashSet<string>();
			authMethods.add("HC_VAULT_AWS_IAM");
			authMethods.add("HC_VAULT_TLS_CERT");
			authMethods.add("HC_VAULT_JWT");
			return authMethods;
		}

		/// <summary>
		/// Like supportedAuthMethods, this is called only once, from the initializer of
		/// DBMON_CONFIG_PROPERTIES_SENSITIVE_ATTRIBUTES.
		/// </summary>
		private static ADHashSet<string> buildAttributeSet()
		{
			ADHashSet<string> set = new ADHashSet<string>();
			set.add(HC_VAULT_AUTH_JWT_TOKEN);
			set.add(HC_VAULT_AUTH_AWS_SECRET_ACCESS_KEY);
			return set;
		}
	}

}
