namespace com.alvirel.ee.agent.configuration.identity
{

	/// <summary>
	/// XML tag and attribute names read from the agent configuration files; the values are the
	/// literal names used in the XML, so changing one changes which tag is read.
	/// </summary>
	public class TagNames
	{
		public const string AGENT_LOGGING = "agent-logging";
		public const string LOG_LEVEL = "log-level";
		public const string LOG_TO_FILE = "log-to-file";
		public const string LOG_FILE_PATH = "log-file-path";
		public const string LOG_TO_STDOUT = "log-to-stdout";
		/// <summary>
		/// Token with which to prefix placeholder tags for information coming from system properties, environment strings, etc.
		/// For example, the xml attribute: instance="$my-component-instance" indicates to the agent that the component instance identifier
		/// should be read from the agent's system properties or environment.
		/// </summary>
		public const string TOKEN = "$";
		/// <summary>
		/// Old-style: The clusterId is embedded into the node name, which describes all compute resources behind the load balancer. </summary>
		public const string INSTANCE = "instance";
		/// <summary>
		/// Controller connection tags; the host, port and SSL flag go together to reach the
		/// controller.
		/// </summary>
		public const string CONTROLLER_HOST = "controller-host";
		public const string CONTROLLER_SSL_ENABLED = "controller-ssl-enabled";
		public const string CONTROLLER_PORT = "controller-port";
		///  <summary>
		/// Old-style: Identification for a given compute resource, such as an EC2 instanceId or physical host identifier. </summary>
		public const string MACHINE_INSTANCE_ID = "instance-id";
		public const string APPLICATION_NAME = "application-name";
		public const string COMPONENT_NAME = "tier-name";
		public const string NODE_NAME = "node-name";
		/// <summary>
		/// Identity tags naming the application, tier and node that the agent registers under.
		/// </summary>
		public const string FORCE_AGENT_REGISTRATION = "force-agent-registration";
		public const string NODE_ID = "node-id";
		/// <summary>
		/// Old-style: This is the j2ee instance name that is shown on the controller (aka tier) </summary>
		public const string COMPONENT_ID = "tier-id";
		/// <summary>
		/// These two tags are looked up under the root element of each configuration file and
		/// parsed as booleans.
		/// </summary>
		public const string ENABLE_ORCHESTRATION = "enable-orchestration";
		public const string ENABLE_VIRTUALIZATION_RESOLVERS = "enable-virtualization-resolvers";
		/// <summary>
		/// Account credentials and the runtime directory; the password and key tags hold secret
		/// values read from the same XML.
		/// </summary>
		public const string ACCOUNT_NAME = "account-name";
		public const string ACCOUNT_ACCESS_KEY = "account-access-key";
		public const string AGENT_RUNTIME_DIR = "agent-runtime-dir";
		public const string KEYSTORE_FILE_NAME = "controller-keystore-filename";
		public const string SECURE_CREDENTIAL_STORE_NAME = "credential-store-filename";
		public const string SECURE_CREDENTIAL_PASSWORD = "credential-store-password";
		public const string SECURE_CREDENTIAL_FORMAT = "credential-store-format";
		public const string USE_ENCRYPTED_CREDENTIALS = "use-encrypted-credentials";
		public const string KEYSTORE_PASSWORD = "controller-keystore-password";
		/// <summary>
		/// Keeps default certificate validation forced when the controller connection uses SSL.
		/// </summary>
		public const string SSL_VALIDATION = "force-default-ssl-certificate-validation";

		// Asymmetric key SSL properties
		public const string ASYMMETRIC_KEYS_STORE_NAME = "asymmetric-keystore-filename";
		/// <summary>
		/// Client-certificate settings; these are used together with use-ssl-client-auth.
		/// </summary>
		public const string ASYMMETRIC_KEYS_STORE_PASSWORD = "asymmetric-keystore-password";
		public const string ASYMMETRIC_KEY_PASSWORD = "asymmetric-key-password";
		public const string ASYMMETRIC_KEY_ALIAS = "asymmetric-key-alias";
		public const string USE_SSL_CLIENT_AUTH = "use-ssl-client-auth";

		/// <summary>
		/// Old-style: When true, controller UI will name node based on auto-discovered "tier"(i.e. j2ee instance) identity </summary>
		public const string SELF_SERVICE = "auto-naming";
		/// <summary>
		/// Hostname form choice; when true the shorter host name is used for naming.
		/// </summary>
		public const string USE_SIMPLE_HOSTNAME = "use-simple-hostname";
		/// <summary>
		/// Old-style: When true, controller UI will name node based on the auto-discovered "business app" (i.e. j2ee app) identity </summary>
		public const string USE_AS_EPHEMERAL_NODE = "use-as-ephemeral-node";
	}

}
