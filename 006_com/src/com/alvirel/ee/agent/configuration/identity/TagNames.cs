/*
 * Names the hyphenated lowercase keys used for agent configuration entries: logging options,
 * controller connection settings, node and component identity, account and credential-store
 * entries, and switches such as orchestration and self-service. Several keys echo AgentIdentity
 * fields, such as controller-host, controller-port, keystore-password and ssl-validation, while
 * others, such as application-name or agent-runtime-dir, have no counterpart there.
 */
namespace com.alvirel.ee.agent.configuration.identity

{
public class TagNames
{

	/// <summary>
	/// Declared static readonly rather than const, so callers read the string at run time instead
	/// of having it copied into their own compiled code, and a change here does not require
	/// recompiling them.
	/// </summary>
	public static readonly string AGENT_LOGGING = "agent-logging";
	
    
	public static readonly string LOG_LEVEL = "log-level";
    
	public static readonly string LOG_TO_FILE = "log-to-file";
    
	public static readonly string LOG_FILE_PATH = "log-file-path";
    
	public static readonly string LOG_TO_STDOUT = "log-to-stdout";

	/// <summary>
	/// Keys from here down cover instance, controller, identity and credential settings, while the
	/// four keys above belong with agent-logging.
	/// </summary>
	public static readonly string TOKEN = "token";
	

	public static readonly string INSTANCE = "instance";
	
	public static readonly string CONTROLLER_HOST = "controller-host";
	
	public static readonly string CONTROLLER_SSL_ENABLED = "controller-ssl-enabled";
	
	public static readonly string CONTROLLER_PORT = "controller-port";
	
	public static readonly string MACHINE_INSTANCE_ID = "machine-instance-id";
	
	public static readonly string APPLICATION_NAME = "application-name";
	
	public static readonly string COMPONENT_NAME = "component-name";
	
	public static readonly string NODE_NAME = "node-name";
	
	public static readonly string FORCE_AGENT_REGISTRATION = "force-agent-registration";
	
	public static readonly string NODE_ID = "node-id";
	
	public static readonly string COMPONENT_ID = "component-id";
	
	public static readonly string ENABLE_ORCHESTRATION = "enable-orchestration";
	
	public static readonly string ENABLE_VIRTUALIZATION_RESOLVERS = "enable-virtualization-resolvers";
	
	public static readonly string ACCOUNT_NAME = "account-name";
	
	public static readonly string ACCOUNT_ACCESS_KEY = "account-access-key";
	
	public static readonly string AGENT_RUNTIME_DIR = "agent-runtime-dir";
	
	public static readonly string KEYSTORE_FILE_NAME = "keystore-file-name";
	
	/// <summary>
	/// The credential-store keys use the "secure-credential" prefix, while the matching
	/// AgentIdentity fields are named credentialStoreFileName and credentialStorePassword.
	/// </summary>
	public static readonly string SECURE_CREDENTIAL_STORE_NAME = "secure-credential-store-name";

	public static readonly string SECURE_CREDENTIAL_PASSWORD = "secure-credential-password";
	
	public static readonly string USE_ENCRYPTED_CREDENTIALS = "use-encrypted-credentials";
	
	public static readonly string KEYSTORE_PASSWORD = "keystore-password";
	
	public static readonly string SSL_VALIDATION = "ssl-validation";
	
	public static readonly string SELF_SERVICE = "self-service";
	
	public static readonly string USE_SIMPLE_HOSTNAME = "use-simple-hostname";
}

}
