using com.alvirel.ee.util.system;

namespace com.alvirel.ee.agent.resolver
{
	using com.alvirel.ee.util.stringop;
	using ILogger = AlviRel.Log.ILogger;
	using AgentSystemUtil = com.alvirel.ee.agent.util.AgentSystemUtil;

	/// <summary>
	/// This class serves as a repository for system properties and their values
	/// </summary>
	public class AgentSystemProperties
	{
		/// <summary>
		/// This is the controller hostname system property which is used to override the hostname in AgentConfMetadata.xml
		/// </summary>
		public const string ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP = "alvirel.controller.hostName";

		/// <summary>
		/// This is the controller port system property which is used to override the controller port in AgentConfMetadata.xml
		/// </summary>
		public const string ALVIREL_CONTROLLER_PORT_SYS_PROP = "alvirel.controller.port";

		/// <summary>
		/// This is the keystore filename system property which is used to verify the preferred certificate for secure access
		/// </summary>
		public const string ALVIREL_CONTROLLER_KEYSTORE_FILENAME_SYS_PROP = "alvirel.controller.keystoreFileName";

		/// <summary>
		/// This is the keystore password system property which is used to provide the password for the keystore
		/// </summary>
		public const string ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_SYS_PROP = "alvirel.controller.keystorePassword";

		/// <summary>
		/// This is the keystore ssl enabled flag system property which is used to secure controller interaction
		/// </summary>
		public const string ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP = "alvirel.controller.ssl.enabled";

		/// <summary>
		/// This is the controller hostname env variable. By default, this is also looked for cases where StrictJavaAgent is being used.
		/// In such cases, {@link #ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP} is not available an thus this system property will be used.
		/// </summary>
		public const string ALVIREL_CONTROLLER_HOST_NAME_ENV_VAR = "ALVIREL_CONTROLLER_HOST_NAME";

		/// <summary>
		/// This is the controller port env var. By default, this is also looked for cases where StrictJavaAgent is being used.
		/// In such cases, {@link #ALVIREL_CONTROLLER_PORT_SYS_PROP} is not available an thus this system property will be used.
		/// </summary>
		public const string ALVIREL_CONTROLLER_PORT_ENV_VAR = "ALVIREL_CONTROLLER_PORT";

		/// <summary>
		/// This is the keystore filename env var. By default, this is also looked for cases where StrictJavaAgent is being used.
		/// In such cases, {@link #ALVIREL_CONTROLLER_KEYSTORE_FILENAME_SYS_PROP} is not available an thus this system property will be used.
		/// </summary>
		public const string ALVIREL_CONTROLLER_KEYSTORE_FILENAME_ENV_VAR = "ALVIREL_CONTROLLER_KEYSTORE_FILENAME";

		/// <summary>
		/// This is the keystore password env var. By default, this is also looked for cases where StrictJavaAgent is being used.
		/// In such cases, {@link #ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_SYS_PROP} is not available an thus this system property will be used.
		/// </summary>
		public const string ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_ENV_VAR = "ALVIREL_CONTROLLER_KEYSTORE_PASSWORD";

		/// <summary>
		/// This is the keystore ssl enabled flag env var. By default, this is also looked for cases where StrictJavaAgent is being used.
		/// In such cases, {@link #ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP} is not available an thus this system property will be used.
		/// </summary>
		public const string ALVIREL_CONTROLLER_SSL_ENABLED_ENV_VAR = "ALVIREL_CONTROLLER_SSL_ENABLED";

		/// <summary>
		/// This is the application name system property which is used to override the application name in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_APPLICATION_NAME_SYS_PROP = "alvirel.agent.applicationName";

		/// <summary>
		/// This is the tier name system property which is used to override the tier name in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_COMPONENT_NAME_SYS_PROP = "alvirel.agent.tierName";

		/// <summary>
		/// This is the node name system property which is used to override the tier name in {@link Constants#ALVIREL_AGENT_CONFIG_FILE_ENV_VAR}
		/// </summary>
		public const string ALVIREL_AGENT_NODE_NAME_SYS_PROP = "alvirel.agent.nodeName";

		/// <summary>
		/// This is the data pipeline enable flag system property which is used to override the data-pipeline flag in
		/// AgentConfMetadata.xml.
		/// </summary>
		public const string ALVIREL_AGENT_DATA_PIPELINE_SYS_PROP = "alvirel.agent.enable.datapipeline";

		/// <summary>
		/// This environment variable contains the application name which is used to override the application name
		/// in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_APPLICATION_NAME_ENV_VAR = "ALVIREL_AGENT_APPLICATION_NAME";

		/// <summary>
		/// This environment variable contains the component name which is used to override the component name
		/// in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_COMPONENT_NAME_ENV_VAR = "ALVIREL_AGENT_TIER_NAME";

		/// <summary>
		/// This environment variable contains the node name which is used to override the node name
		/// in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_NODE_NAME_ENV_VAR = "ALVIREL_AGENT_NODE_NAME";

		/// <summary>
		/// This environment variable contains the path to the directory into which the app agent is unpacked.
		/// To make the agents easier to run in non-standard environments, many of the APIs used to find agent files
		/// will first look for this.  To this end, the installer places it in the users environment in both the
		/// process environments.  It is <b>not</b> placed in the node properties.
		/// </summary>
		/// <seealso cref= #INSTALL_DIR </seealso>
		/// <seealso cref= #ALVIREL_AGENT_RUNTIME_DIR </seealso>
		public const string ALVIREL_AGENT_RUNTIME_DIR_ENV_VAR = "ALVIREL_AGENT_BASE_DIR";

		/// <summary>
		/// System property that holds full agent version. Agent version is injected into MANIFEST.MF file during agent build.
		/// </summary>
		public const string ALVIREL_AGENT_VERSION_SYS_PROP = "ALVIREL_AGENT_VERSION";

		/// <summary>
		/// This environment variable contains the 'enable_data_pipeline' flag which is used to override the data-pipeline flag
		/// in AgentConfMetadata.xml (backward-compatibility reasons)
		/// </summary>
		public const string ALVIREL_AGENT_DATA_PIPELINE_ENV_VAR = "ALVIREL_AGENT_ENABLE_DATA_PIPELINE";

		/// <summary>
		/// For SAIL scenarios, when the agent code is distributed along with agent installation, each individual node process can't specify the absolute path of global account properties.
		/// The workaround is that sail operator defines a special environment variable ALVIREL_GLOBAL_CONFIG_DIR when they build the agent image.
		/// The environment variable only exist in build time, it is neither set during production time nor set when invoking install agent.
		/// <p/>
		/// Note, the reason env variable is chosen is that all agent nodes will use the same global configs.
		/// When dynamic instrumentation is supported, the global config location can be changed via TCP without any SAIL changes.
		/// </summary>
		public const string ALVIREL_AGENT_GLOBAL_CONFIG_DIR_ENV_VAR = "ALVIREL_GLOBAL_CONFIG_DIR";
		/// <summary>
		/// This property is also defined for the consistency purpose. In the future, we may change the env var name dynamically,
		/// the sys proper name is like an alias name
		/// </summary>
		public const string ALVIREL_AGENT_GLOBAL_CONFIG_DIR_SYS_PROP = "alvirel.global.config.dir";

		/// <summary>
		/// This environment variable allows the agent to self-register with ALVIREL Controller
		/// This has been introduced as part of ALVIREL Resilience
		/// </summary>
		public const string ALVIREL_SELF_SERVICE_MODE_ENV_VAR = "ALVIREL_SELF_SERVICE";

		/// <summary>
		/// This environment variable allows the agent to self-register with ALVIREL Controller
		/// This has been introduced as part of ALVIREL Resilience
		/// </summary>
		public const string ALVIREL_SELF_SERVICE_MODE_SYS_PROP = "alvirel.agent.selfService";

		/// <summary>
		/// This system property allows you to get node name from -D before the runtime config is loaded
		/// </summary>
		public const string ALVIREL_AGENT_NODE_NAME_FROM_JAVAAGENT = "alvirel.agent.nodeName.from.javaagent";
		/// <summary>
		/// Key looked up under the node-name-from-javaagent source; paired with
		/// ALVIREL_AGENT_NODE_NAME_FROM_JAVAAGENT but read by code outside this class.
		/// </summary>
		public const string ALVIREL_JAVAAGENT_NODE_NAME_KEY = "uniqueID";

		/// <summary>
		/// This is the default account name of ALVIREL customer
		/// </summary>
		public const string ALVIREL_DEFAULT_ACCOUNT_NAME = "customer1";

		/// <summary>
		/// This is the default password for ALVIREL customer1
		/// </summary>
		public const string ALVIREL_DEFAULT_AGENT_PASSWORD = "<DEFAULT_AGENT_PASSWORD>";

		/// <summary>
		/// This is the default application name
		/// </summary>
		public const string ALVIREL_DEFAULT_APP_NAME = "MyApp";

		/// <summary>
		/// This is the default component name
		/// </summary>
		public const string ALVIREL_DEFAULT_TIER_NAME = "MyTier";

		/// <summary>
		/// This is a System property which lets overriding of the default appName to remove the clash
		/// across multi-tenants
		/// </summary>
		public const string ALVIREL_DEFAULT_APP_NAME_OVERRIDE_PROP_NAME = "alvirel.agent.default.app.name";

		/// <summary>
		/// Placeholder name for values that could not be resolved; any check against it must match
		/// this exact lowercase string.
		/// </summary>
		public const string UNKNOWN_NAME = "unknown";


		/// <summary>
		/// This is the agent account name sys prop which can override the account name
		/// </summary>
		public const string ALVIREL_AGENT_ACCOUNT_NAME_SYS_PROP = "alvirel.agent.accountName";

		/// <summary>
		/// This is the agent account name sys prop which can override the account name
		/// </summary>
		public const string ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_SYS_PROP = "alvirel.agent.accountAccessKey";

		/// <summary>
		/// This is the agent account name env var which can override the account name
		/// </summary>
		public const string ALVIREL_AGENT_ACCOUNT_NAME_ENV_VAR = "ALVIREL_AGENT_ACCOUNT_NAME";

		/// <summary>
		/// This is the agent account access key env var which can override the account name
		/// </summary>
		public const string ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_ENV_VAR = "ALVIREL_AGENT_ACCOUNT_ACCESS_KEY";

		/// <summary>
		/// This is the uniqueHostId to be sent for a specific nodeNAme
		/// </summary>
		public const string ALVIREL_AGENT_UNIQUE_HOST_ID_SYS_PROP = "alvirel.agent.uniqueHostId";

		/// <summary>
		/// This is the uniqueHostId to be sent for a specific nodeNAme
		/// </summary>
		public const string ALVIREL_AGENT_UNIQUE_HOST_ID_ENV_VAR = "ALVIREL_AGENT_UNIQUE_HOST_ID";

		/// <summary>
		/// This is a System property to override the agent conf directory
		/// </summary>
		public const string ALVIREL_AGENT_CONF_DIR = "alvirel.agent.conf.dir";

		/// <summary>
		/// This is a System property to override the agent logs directory
		/// </summary>
		public const string ALVIREL_AGENT_LOGS_DIR = "alvirel.agent.logs.dir";

		/// <summary>
		/// This is a System property to override the agent runtime directory
		/// </summary>
		public const string ALVIREL_AGENT_RUNTIME_DIR = "alvirel.agent.runtime.dir";

		/// <summary>
		/// This is a Syste property to override the auto-nodeName prefix defined in (runtime/ext/api/impl/config/torlelinAgentRuntimeConfig.xml)
		/// </summary>
		public const string ALVIREL_AGENT_AUTO_NODE_PREFIX = "alvirel.agent.auto.node.prefix";

		/// <summary>
		/// This sys prop is used to override the agent log dir threshold in hours
		/// </summary>
		public const string ALVIREL_AGENT_LOG_DIR_THRESHOLD_HOURS = "alvirel.agent.log.dir.threshold.hours";

		/// <summary>
		/// This sys prop is used to disable log4j2
		/// </summary>
		public const string ALVIREL_AGENT_LOG4J2_DISABLED = "alvirel.agent.log4j2.disabled";

		/// <summary>
		/// This system property is used to define maximum number of log4j2 restart backups.
		/// </summary>
		public const string ALVIREL_AGENT_LOG4J2_MAX_RESTART_BACKUPS = "alvirel.agent.log4j2.max.restart.backups";
		//=========================================================================
		// BELOW ARE SOME CODE STRING CONSTANTS CONTROLLING FEATURE BEHAVIORS
		//=========================================================================
		public const string CRON_VM = "alvirel.cron.vm";

		/// <summary>
		/// Entries grouped in threes follow one pattern: a descriptive label, a system property
		/// name, and an environment variable name. The label is the third argument to
		/// AgentSystemUtil.getProperty below, where it appears to serve as the fallback key or log
		/// description, so renaming it changes lookups or messages rather than the user-facing
		/// keys.
		/// </summary>
		public const string REUSE_NODENAME = "reuse node name";
		/// <summary>
		/// Read first by isNodeReuseEnabled; when set, it overrides REUSE_NODENAME_ENV_VAR.
		/// </summary>
		public const string REUSE_NODENAME_SYS_PROP = "alvirel.agent.reuse.nodeName";
		/// <summary>
		/// Consulted only when REUSE_NODENAME_SYS_PROP is absent.
		/// </summary>
		public const string REUSE_NODENAME_ENV_VAR = "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME";
		/// <summary>
		/// Label passed to getNodeReusePrefix's lookup, paired with the two prefix keys that
		/// follow.
		/// </summary>
		public const string REUSE_NODENAME_PREFIX = "node name prefix";
		public const string ALVIREL_AGENT_REUSE_NODE_PREFIX_SYS_PROP = "alvirel.agent.reuse.nodeName.prefix";
		public const string ALVIREL_AGENT_REUSE_NODE_PREFIX_ENV_VAR = "ALVIREL_JAVA_AGENT_REUSE_NODE_NAME_PREFIX";
		public const string ALVIREL_AGENT_STARTUP_LOG_LEVEL = "alvirel.agent.startup.log.level";
		public const string ALVIREL_MARK_NODE_AS_HISTORICAL = "alvirel.jvm.shutdown.mark.node.as.historical";
		/// <summary>
		/// Label for the ephemeral-node setting; its system property and environment variable
		/// follow the same three-part pattern, but no resolver method in this class reads them.
		/// </summary>
		public const string ALVIREL_EPHEMERAL_NODE = "ephemeral node";
		public const string ALVIREL_EPHEMERAL_NODE_SYS_PROP = "alvirel.agent.node.use.as.ephemeral";
		public const string ALVIREL_EPHEMERAL_NODE_ENV_VAR = "ALVIREL_JAVA_AGENT_EPHEMERAL_NODE";

		/// <summary>
		/// AWS, Azure, GCP and container id flags all resolve through the same lookup and default
		/// to true when the resolved text does not parse as a boolean, so these features stay on
		/// unless explicitly turned off.
		/// </summary>
		public const string ALVIREL_AWS_INSTANCE_ID_ENABLED = "aws instance id enabled";
		public const string ALVIREL_AWS_INSTANCE_ID_ENABLED_SYS_PROP = "alvirel.aws.instance.enabled";
		public const string ALVIREL_AWS_INSTANCE_ID_ENABLED_ENV_VAR = "ALVIREL_AWS_INSTANCE_ENABLED";

		/// <summary>
		/// The label casing differs from the AWS and GCP labels; keep it as is, since it is passed
		/// verbatim to the lookup.
		/// </summary>
		public const string ALVIREL_AZURE_INSTANCE_ID_ENABLED = "AZURE instance id enabled";
		public const string ALVIREL_AZURE_INSTANCE_ID_ENABLED_SYS_PROP = "alvirel.azure.instance.enabled";
		public const string ALVIREL_AZURE_INSTANCE_ID_ENABLED_ENV_VAR = "ALVIREL_AZURE_INSTANCE_ENABLED";

		public const string ALVIREL_GCP_INSTANCE_ID_ENABLED = "GCP instance id enabled";
		public const string ALVIREL_GCP_INSTANCE_ID_ENABLED_SYS_PROP = "alvirel.gcp.instance.enabled";
		public const string ALVIREL_GCP_INSTANCE_ID_ENABLED_ENV_VAR = "ALVIREL_GCP_INSTANCE_ENABLED";

		/// <summary>
		/// Container id flag, read by isContainerIdEnabled and defaulting to true like the cloud
		/// instance flags.
		/// </summary>
		public const string ALVIREL_CONTAINER_ID_ENABLED = "container id enabled";
		public const string ALVIREL_CONTAINER_ID_ENABLED_SYS_PROP = "alvirel.container.enabled";
		public const string ALVIREL_CONTAINER_ID_ENABLED_ENV_VAR = "ALVIREL_CONTAINER_ENABLED";

		/// <summary>
		/// Read directly through SystemUtils with no environment variable fallback, unlike the
		/// three-part settings above.
		/// </summary>
		public const string ALVIREL_AGENT_NODE_META_INFO = "alvirel.agent.node.metaInfo";

		/// <summary>
		/// System property only; getTags returns null when it is unset.
		/// </summary>
		public const string ALVIREL_AGENT_TAGS = "alvirel.entity.proxy.tags";

		/// <summary>
		/// This system property enables the agent to perform only non-intrusive activities.
		/// </summary>
		public const string ALVIREL_AGENT_ENABLE_ORCHESTRATION_SYS_PROP = "alvirel.agent.enableOrchestration";

		/// <summary>
		/// Constants from here on are system-property-only keys with no environment variable
		/// counterpart defined in this class.
		/// </summary>
		public const string ALVIREL_AGENT_USE_SIMPLE_HOSTNAME_SYS_PROP = "alvirel.agent.use.simple.hostname";

		public const string ALVIREL_AGENT_ENABLE_VIRTUALIZATION_RESOLVERS_SYS_PROP = "alvirel.agent.enableVirtualizationResolvers";

		public const string ALVIREL_AGENT_MAX_METRICS = "alvirel.agent.maxMetrics";

		/// <summary>
		/// This system property enables the agent to the registration of the agent early in premain, with the idea being we avoid java.net.URL instrumentation
		/// while running java 8 and instead use the call mechanism which should suffice and be correct.
		/// </summary>
		public const string ALVIREL_JAVA8_REGISTER_AGENT_IN_PREMAIN_OVERRIDE = "alvirel.java8.register.agent.in.premain.override";

		/// <summary>
		/// Property name only; parsing and units are handled by callers.
		/// </summary>
		public const string ALVIREL_EVENT_PUBLISH_INTERVAL_PROP_NAME = "alvirel.event.publish.interval";

		public const string ALVIREL_REQUIRE_SIGNED_SDK_EXTENSION_JARS = "alvirel.require.signed.sdk.extension.jars";

		/// <summary>
		/// This is the max amount of metrics to be cached on the agent before data is discarded.
		/// </summary>
		public const string ALVIREL_AGENT_METRICS_PUBLISH_QUEUE_SIZE = "alvirel.agent.metrics.publish.queue.size";

		/// <summary>
		/// This system property is used to set low entropy value in UUID generator.
		/// </summary>
		public const string ALVIREL_LOW_ENTROPY_SYS_PROP = "alvirel.low.entropy";

		/// <summary>
		/// This system property is used to set UUID generator sample thread pool size in UUID generator.
		/// </summary>
		public const string ALVIREL_UUID_POOL_SIZE_SYS_PROP = "alvirel.uuid.pool.size";

		/// <summary>
		/// System property telling whether Kafka Streams plugin is enabled for Node Enablement purposes. The default value is <code>true</code>.
		/// </summary>
		public const string ALVIREL_KAFKA_STREAMS_ENABLED = "alvirel.kafka.streams.enabled";

		/// <summary>
		/// Whether to enable Kafka Streams node enablement during agent startup when value not specified, default is <code>true</code>.
		/// </summary>
		public const bool ALVIREL_KAFKA_STREAMS_ENABLED_DEFAULT = true;

		/// <summary>
		/// This system property control whether to enable actuator metrics collection in Spring restTemplate instrumentation
		/// </summary>
		public const string ALVIREL_SPRING_ACTUATOR_ENABLE = "alvirel.enable.spring.actuator.metrics";

		/// <summary>
		/// This system property control Actuator end point path
		/// </summary>
		public const string ALVIREL_SPRING_ACTUATOR_PATH = "alvirel.spring.actuator.path";

		/// <summary>
		/// This system property controls Actuator port
		/// </summary>
		public const string ALVIREL_SPRING_ACTUATOR_PORT = "alvirel.spring.actuator.port";

		/// <summary>
		/// Passed through to every AgentSystemUtil.getProperty call so that resolution steps can be
		/// logged.
		/// </summary>
		private readonly ILogger logger;

		public AgentSystemProperties(ILogger logger)
		{
			this.logger = logger;
		}

		/// <returns> The value of node name prefix in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual string getNodeReusePrefix()
		{
			// Returns the raw string with no parsing or trimming; callers must handle a null or
			// empty prefix.
			return AgentSystemUtil.getProperty(ALVIREL_AGENT_REUSE_NODE_PREFIX_SYS_PROP, ALVIREL_AGENT_REUSE_NODE_PREFIX_ENV_VAR, REUSE_NODENAME_PREFIX, logger);
		}

		/// <summary>
		/// Meta information about the Node. This should be server specific information. Usually, container related data.
		/// eg. {"container":"Docker_build-pipeline_maven_1","image":"build-","k8sNamespace":"build-","k8sNode":"build-","k8sPod":"build-slave-8d4iz"}
		/// </summary>
		public virtual string getNodeMetaInfo()
		{
			// Returns the raw JSON-like string unparsed; it is null when the property is unset.
			return SystemUtils.getProperty(ALVIREL_AGENT_NODE_META_INFO);
		}

		/// <returns> The value of isAwsInstanceIdEnabled in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual bool isAwsInstanceIdEnabled()
		{
			// A missing or malformed value yields true, so the AWS instance id is used unless the
			// value explicitly parses as false.
			return StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(ALVIREL_AWS_INSTANCE_ID_ENABLED_SYS_PROP, ALVIREL_AWS_INSTANCE_ID_ENABLED_ENV_VAR, ALVIREL_AWS_INSTANCE_ID_ENABLED, logger), true);
		}

		/// <returns> The value of containerIdEnabled in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual bool isContainerIdEnabled()
		{
			// Defaults to true on missing or unparseable input, the same as the cloud instance
			// flags.
			return StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(ALVIREL_CONTAINER_ID_ENABLED_SYS_PROP, ALVIREL_CONTAINER_ID_ENABLED_ENV_VAR, ALVIREL_CONTAINER_ID_ENABLED, logger), true);
		}

		/// <returns> The value of nodeReuseEnabled in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual bool isNodeReuseEnabled()
		{
			// Unlike the instance and container flags, node reuse defaults to false: it is enabled
			// only when the resolved value parses as true.
			return StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(REUSE_NODENAME_SYS_PROP, REUSE_NODENAME_ENV_VAR, REUSE_NODENAME, logger), false);
		}

		/// <returns> The value of azureInstanceIdEnabled in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual bool isAzureInstanceIdEnabled()
		{
			// Defaults to true on missing or unparseable input.
			return StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(ALVIREL_AZURE_INSTANCE_ID_ENABLED_SYS_PROP, ALVIREL_AZURE_INSTANCE_ID_ENABLED_ENV_VAR, ALVIREL_AZURE_INSTANCE_ID_ENABLED, logger), true);
		}

		/// <returns> The value of isGCPInstanceIdEnabled in the given order 1) if system prop is defined; return it 2) if env var is defined; return it 3) if neither of the above two, return the value from conf/agent.xml </returns>
		public virtual bool isGCPInstanceIdEnabled()
		{
			// Defaults to true on missing or unparseable input.
			return StringOperations.safeParseBoolean(AgentSystemUtil.getProperty(ALVIREL_GCP_INSTANCE_ID_ENABLED_SYS_PROP, ALVIREL_GCP_INSTANCE_ID_ENABLED_ENV_VAR, ALVIREL_GCP_INSTANCE_ID_ENABLED, logger), true);
		}

		/// <summary>
		/// Tags to be used for general categorization within TorleLin. Format: key1=value1,key2=value2
		/// Example:  AlviRel.Agent.Entity.Tags=tag1=value1,tag2=value2,tag3=value3
		/// </summary>
		public virtual string getTags()
		{
			// Typed local so the overload taking a default string is chosen; the result is null
			// when no tags are configured.
			string defaultTags = null;
			return SystemUtils.getProperty(ALVIREL_AGENT_TAGS, defaultTags);
		}
	}
}
