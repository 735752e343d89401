/*
 * Fills an agent configuration request with node identity, registration settings and, on the first
 * registration attempt only, scrubbed VM and environment data, node meta-info and tags. Node
 * meta-info is one flat string in which "___" joins each key to its value and each pair to the
 * next. Keys already present in the configured meta-info are collected first. Each append step
 * then skips its key if that key was already configured, and returns a new string that the next
 * step takes. The finished string is parsed back into name/value pairs and set on the request.
 */
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.cloud;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.container;
using com.alvirel.ee.agent.util.scrub;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.tag;
using com.alvirel.ee.controller.api.util;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.system;
using AlviRel.Agent.Conf;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
	/// <summary>
	/// Holds the channel context, system properties, the cloud instance id list and the container
	/// id, and uses them to populate requests passed in by the caller.
	/// </summary>
	public class ConfigurationChannelRequestDecorator
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.CONFIG.ConfigurationChannelRequestDecorator");
		private const string CONTAINER_ID_KEY = "alvirelContainerId";
		private const string WORKLOAD_KIND_KEY = "alvirelWorkloadKind";
		private const string WORKLOAD_KIND_UID_KEY = "alvirelWorkloadKindUID";
		private const string POD_UID_KEY = "alvirelPodUID";
		private const string HOST_NAME = "alvirelHostName";
		private const string AGENT_VERSION = "alvirelAgentVersion";
		private const string INSTALL_DIR = "alvirelInstallDir";
		private const string CONF_DIR = "alvirelConfDir";
		private const string SMART_AGENT_ID = "alvirelSmartAgentId";
		private const string OS_NAME = "osName";
		private const string ALVIREL_SMART_AGENT_ID_ENV_VAR = "TORLELIN_SMART_AGENT";
		private const string OS_NAME_JVM_PROPERTY = "os.name";
		/// <summary>
		/// A cloud instance id list with fewer entries than this is emptied in the constructor, so
		/// later code sees either an empty list or one with at least two entries.
		/// </summary>
		private static readonly int MIN_CLOUD_INSTANCE_ID_ATTRIBUTE_SIZE = 2;
		/// <summary>
		/// Joins key to value and pair to pair alike, so "a___1___b___2" holds two pairs and keys
		/// fall at even positions after a split; tags also use it between name and value.
		/// </summary>
		private const string SEPARATOR = "___";
		private const string TRUE = "true";

		private readonly ConfigurationChannel.ConfigurationContext configContext;
		private readonly AgentSystemProperties agentSystemProperties;
		private readonly IList<string> cloudInstanceId;

		/// <summary>
		/// Read once per instance from the extractor singleton and reused by every meta-info build
		/// of this instance.
		/// </summary>
		private readonly string containerId = ContainerIdExtractor.getInstance().getContainerID();

		public ConfigurationChannelRequestDecorator(ConfigurationChannel.ConfigurationContext context, CloudInstanceIdGetter cloudInstanceIdGetter, AgentSystemProperties agentSystemProperties)
		{
			this.configContext = context;
			this.agentSystemProperties = agentSystemProperties;
			this.cloudInstanceId = cloudInstanceIdGetter.getCloudInstanceIdSafe();
			// The list returned by the getter is cleared in place, which lets isAzure safely read
			// index 0 whenever the count is nonzero.
			if (this.cloudInstanceId.Count < MIN_CLOUD_INSTANCE_ID_ATTRIBUTE_SIZE)
			{
				this.cloudInstanceId.Clear();
			}
		}

		public virtual void setRequestForNodeReuse(IAppAgentConfigurationRequest configRequest, AgentRegistrationInfo agentRegistrationInfo)
		{
			// Acts only when the context asks for node reuse; an ephemeral node overrides this and
			// leaves the reuse name unset.
			if (this.configContext.isReuseNodeNode())
			{
				if (agentRegistrationInfo.isEphemeralNode())
				{
					logger.Warn("Setting 'ephemeral node' is on. Node reuse property will not take effect.");
					return;
				}

				string reuseNodeNamePrefix = ConfigurationChannelHelper.getNodeReusePrefix(agentSystemProperties, null);
				// An empty configured prefix falls back to the channel's component name.
				if (StringOperations.isEmpty(reuseNodeNamePrefix))
				{
					reuseNodeNamePrefix = configContext.getConfigurationChannel().getComponentName();
				}
				logger.Info($"Setting reuse node name property with prefix [{reuseNodeNamePrefix}]");
				configRequest.setReuseNodeName(reuseNodeNamePrefix);
			}
		}

		/// <summary>
		/// Returns the registration's node name, which may be null; a null name leaves the
		/// request's node name unset, but the ephemeral mark is still applied.
		/// </summary>
		public virtual string setRequestForNodeName(IAppAgentConfigurationRequest configRequest, AgentRegistrationInfo latestAgentRegistrationInfo)
		{
			string nodeName = latestAgentRegistrationInfo.getApplicationComponentNodeName();
			if (nodeName != null)
			{
				configRequest.setApplicationComponentNodeName(nodeName);
			}
			if (latestAgentRegistrationInfo.isEphemeralNode())
			{
				{
					configRequest.markEphemeral();
					logger.Info($"Marking node ephemeral for node name: {nodeName}");
				}
			}
			return nodeName;
		}

		/// <summary>
		/// Host info, install dir and the force-registration flag are always set; application name,
		/// component name and version are set only when non-null.
		/// </summary>
		public virtual void setRequestForOtherAgentSettings(IAppAgentConfigurationRequest configRequest, AgentRegistrationInfo latestAgentRegistrationInfo, string nodeUniqueLocalId, string applicationName, string componentName, string uniqueHostInfo, string installDir, string version)
		{
			configRequest.setHostIdentifyingInfo(uniqueHostInfo, nodeUniqueLocalId);
			configRequest.setInstallDir(installDir);
			configRequest.setForceAgentRegistrationConfig(latestAgentRegistrationInfo.isForceAgentRegistrationConfig());

			if (latestAgentRegistrationInfo.isAutoResolution())
			{
				configRequest.setAutoResolution(true);
			}

			// set info if configured result not null - if null, take settings from token
			if (applicationName != null)
			{
				configRequest.setApplicationName(applicationName);
			}
			if (componentName != null)
			{
				configRequest.setApplicationComponentName(componentName);
			}
			if (version != null)
			{
				configRequest.setAgentVersion(version);
			}
		}

		/// <summary>
		/// Does nothing unless this is the initial registration attempt. The logger parameter hides
		/// the static field here, so the meta-info log line and the tag warning go to the caller's
		/// logger.
		/// </summary>
		public virtual void setRequestForInitialAgentRegistrationAttempt(IConfigurationChannelContext context, IAppAgentConfigurationRequest configRequest, SensitiveDataScrubber dataScrubber, AlviRel.Log.ILogger logger, string[] hostIpAddresses, string uniqueHostInfo, string installDir, string confDir)
		{
			if (context.isInitialAgentRegistrationAttempt())
			{
				configRequest.setInitialAgentRegistrationAttempt();
				gatherSystemAndEnvProperties(configRequest, dataScrubber);
				string nameValuePairsNodeMetaInfo = agentSystemProperties.getNodeMetaInfo();
				// Keys come only from the configured meta-info, before anything is appended, so
				// the skip checks in the append steps see configured keys and not the ones added
				// in this pass.
				ADHashSet<string> keys = extractKeysFromNodeMetaInfo(nameValuePairsNodeMetaInfo);
				nameValuePairsNodeMetaInfo = updateNodeMetaInfo(keys, nameValuePairsNodeMetaInfo, hostIpAddresses, uniqueHostInfo, installDir, confDir);
				setRequestWithMetaInfo(configRequest, logger, nameValuePairsNodeMetaInfo);
				// Tags are sent only when the alvirel.disable.tags property is not true and the
				// request is a controller request; otherwise a warning is logged.
				if (!StringOperations.safeParseBoolean(SystemUtils.getProperty("alvirel.disable.tags"), false) && configRequest is IAppAgentControllerConfigurationRequest)
				{
					string tags = agentSystemProperties.getTags();
					setRequestWithTags(configRequest, tags);
					return;
				}
				// Reached when tags are disabled or the request is not a controller request.
				logger.Warn("Unable to add tags");
			}
		}

		/// <summary>
		/// The order of these calls fixes the order of pairs in the result. For example, a
		/// configured "ProcessID___42" puts ProcessID in keys, so appendJvmPidIfPresent leaves the
		/// string unchanged and the configured value is the one sent.
		/// </summary>
		private string updateNodeMetaInfo(ADHashSet<string> keys, string nameValuePairsNodeMetaInfo, string[] hostIpAddresses, string uniqueHostInfo, string installDir, string confDir)
		{
			nameValuePairsNodeMetaInfo = appendJvmPidIfPresent(keys, nameValuePairsNodeMetaInfo);
			nameValuePairsNodeMetaInfo = appendHostIpAddressesIfPresent(keys, hostIpAddresses, nameValuePairsNodeMetaInfo);
			nameValuePairsNodeMetaInfo = appendContainerIdIfEnabled(keys, nameValuePairsNodeMetaInfo);
			nameValuePairsNodeMetaInfo = appendUniqueHostInfoIfPresent(keys, nameValuePairsNodeMetaInfo, uniqueHostInfo);
			nameValuePairsNodeMetaInfo = appendSupportsDevModeProperty(nameValuePairsNodeMetaInfo);
			nameValuePairsNodeMetaInfo = appendSupportsForceMarkHistoricalPropertyIfEnabled(nameValuePairsNodeMetaInfo);

			//Phase 1: Add these settings only for Java and Built-In node registration
			if(AgentProperties.getInstance().isJavaAgent() || AgentProperties.getInstance().isDotNet())
			{
				// These five steps do not consult keys; each appends its pair whenever its value
				// is non-empty.
				nameValuePairsNodeMetaInfo = appendAgentVersion(nameValuePairsNodeMetaInfo);
				nameValuePairsNodeMetaInfo = appendAgentInstallDir(nameValuePairsNodeMetaInfo, installDir);
				nameValuePairsNodeMetaInfo = appendAgentConfigDir(nameValuePairsNodeMetaInfo, confDir);
				nameValuePairsNodeMetaInfo = appendSmartAgentIdIfPresent(nameValuePairsNodeMetaInfo);
				nameValuePairsNodeMetaInfo = appendOsInfo(nameValuePairsNodeMetaInfo);
			}

			// For logging only, every separator becomes ";", so "a___1___b___2" is shown as
			// "a;1;b;2".
			logger.Info($"Agent node meta-info thus far: {nameValuePairsNodeMetaInfo.Replace(SEPARATOR, ";")}");
			return nameValuePairsNodeMetaInfo;
		}

		private void setRequestWithTags(IAppAgentConfigurationRequest configRequest, string tags)
		{
			// An empty tag string only logs at info level; a non-empty string that yields no
			// well-formed tags logs a warning, and no tags are set in either case.
			if (StringOperations.isNotEmpty(tags))
			{
				TagInfoSet tagInfoSet = new TagInfoSet(processTags(tags));
				if (!tagInfoSet.getTags().isEmpty())
				{
					((IAppAgentControllerConfigurationRequest) configRequest).setTags(tagInfoSet);
				}
				else
				{
					logger.Warn("Unable to parse tags from tag string");
				}
			}
			else
			{
				logger.Info("Tag String is empty. No tags to add");
			}
		}

	/// <summary>
	/// Splits on "_@_" into entries and each entry on "___"; only entries with exactly two parts
	/// are kept. The counter rises only for kept entries. For example,
	/// "env___prod_@_bad_@_team___ops" yields (1, env, prod) and (2, team, ops). If an exception is
	/// thrown, it is logged and the tags collected so far are returned.
	/// </summary>
	private ADHashSet<TagInfo> processTags(string tags)
	{
		int counter = 1;
		ADHashSet<TagInfo> tagInfos = new ADHashSet<TagInfo>();
		try
		{
			foreach (string aTag in StringRegexOperations.Split(tags, "_@_"))
			{
				string[] tag = StringRegexOperations.Split(aTag, SEPARATOR);
				if (tag.Length == 2)
				{
					tagInfos.add(new TagInfo(counter++, tag[0], tag[1]));
				}
			}
		}
		catch (Exception e)
		{
			logger.Error(e, "Error in parsing tags");
		}
		return tagInfos;
	}

	private string appendHostIpAddressesIfPresent(ADHashSet<string> keys, string[] hostIpAddresses, string nameValuePairsNodeMetaInfo)
		{
			// A configured alvirel.ip.addresses wins; otherwise a null or empty address array adds
			// nothing.
			if (keys.contains("alvirel.ip.addresses"))
			{
				return nameValuePairsNodeMetaInfo;
			}

			if (hostIpAddresses != null && hostIpAddresses.Length > 0)
			{
				nameValuePairsNodeMetaInfo = appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, "alvirel.ip.addresses", StringOperations.convertToCommaSeparateString(hostIpAddresses));
			}
			return nameValuePairsNodeMetaInfo;
		}

		private void setRequestWithMetaInfo(IAppAgentConfigurationRequest configRequest, AlviRel.Log.ILogger logger, string nameValuePairsNodeMetaInfo)
		{
			// Parsed with the same separator the append steps used, so the string round-trips into
			// pairs.
			NameValuePair[] nameValuePairs = new NameValuePairConverter(SEPARATOR).parseNameValuePairs(nameValuePairsNodeMetaInfo);

			// With no pairs, the request's node meta-info is left unset.
			if (nameValuePairs != null && nameValuePairs.Length > 0)
			{
				logger.Info($"Detected node meta info: {CollectionHelper.arrayToString<NameValuePair>(nameValuePairs)}");
				configRequest.setNodeMetaInfo(nameValuePairs);
			}
		}

		private string appendContainerIdIfEnabled(ADHashSet<string> keys, string nameValuePairsNodeMetaInfo)
		{
			bool containerIdEnabled = agentSystemProperties.isContainerIdEnabled();
			logger.Info($"Container id retrieval enabled: {containerIdEnabled}");

			// Skipped when container id retrieval is disabled or the key is configured. An empty
			// container id returns early, which also skips the workload and pod metadata.
			if (containerIdEnabled && !keys.contains(CONTAINER_ID_KEY))
			{
				if (StringOperations.isEmpty(containerId))
				{
					return nameValuePairsNodeMetaInfo;
				}
				logger.Info($"Container id: {containerId}");
				nameValuePairsNodeMetaInfo = appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, CONTAINER_ID_KEY, containerId);
				// Workload and pod metadata are added only when the extractor reports that it uses
				// the metadata fetch service.
				if (ContainerIdExtractor.getInstance().isCAMetadataFetchService())
				{
					ContainerInfoFetchService fetchService = ContainerIdExtractor.getInstance().getContainerInfoFetchService();
					nameValuePairsNodeMetaInfo = appendContainerMetadataIfEnabled(keys, nameValuePairsNodeMetaInfo, fetchService);
				}
			}

			return nameValuePairsNodeMetaInfo;
		}

		/// <summary>
		/// Each of the three keys is checked on its own: it is added only if it is not configured
		/// and its fetched value is non-empty.
		/// </summary>
		internal virtual string appendContainerMetadataIfEnabled(ADHashSet<string> keys, string nameValuePairsNodeMetaInfo, ContainerInfoFetchService fetchService)
		{
			string workloadKind = fetchService.getWorkloadKind();
			string workloadKindUID = fetchService.getWorkloadKindUid();
			string podUID = fetchService.getPodUid();

			if (!keys.contains(WORKLOAD_KIND_KEY) && StringOperations.isNotEmpty(workloadKind))
			{
				nameValuePairsNodeMetaInfo = appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, WORKLOAD_KIND_KEY, workloadKind);
			}
			if (!keys.contains(WORKLOAD_KIND_UID_KEY) && StringOperations.isNotEmpty(workloadKindUID))
			{
				nameValuePairsNodeMetaInfo = appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, WORKLOAD_KIND_UID_KEY, workloadKindUID);
			}
			if (!keys.contains(POD_UID_KEY) && StringOperations.isNotEmpty(podUID))
			{
				nameValuePairsNodeMetaInfo = appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, POD_UID_KEY, podUID);
			}
			return nameValuePairsNodeMetaInfo;
		}


		/// <summary>
		/// VM arguments, system properties and environment variables each pass through the scrubber
		/// before being set on the request. Environment variables are first copied into a new map,
		/// so scrubbing works on that map.
		/// </summary>
		private void gatherSystemAndEnvProperties(IAppAgentConfigurationRequest configRequest, SensitiveDataScrubber dataScrubber)
		{
			string[] vmOptions = AgentSystemInfo.getVMArgs();
			dataScrubber.scrubSystemProperties(vmOptions);
			configRequest.setVmStartupOptions(vmOptions);

			ADMap<string, string> vmProps = AgentSystemInfo.getVMSystemProperties();
			dataScrubber.scrubDataMap(vmProps, SensitiveDataConfig.Type.SYSTEM_PROPERTIES);
			NameValuePair[] vmPropsArray = NameValuePair.convertMap(vmProps);
			configRequest.setVmSystemProperties(vmPropsArray);

			ADMap<string, string> envVars = new ADHashMap<string, string>();
			envVars.putAll(AgentSystemInfo.getEnvironmentVariables());
			dataScrubber.scrubDataMap(envVars, SensitiveDataConfig.Type.ENVIRONMENT_VARIABLES);
			configRequest.setEnvironmentVariables(NameValuePair.convertMap(envVars));
		}

		/// <summary>
		/// Examples: ("", "a", "1") gives "a___1"; ("a___1", "b", "2") gives "a___1___b___2"; an
		/// empty value logs a warning and returns the existing string unchanged. This is why every
		/// append step can pass possibly empty values without checking.
		/// </summary>
		public static string appendToNameValuePairsNodeMetaInfo(string existing, string key, string value)
		{
			if (StringOperations.isEmpty(value))
			{
				logger.Warn($"Not able to resolve the value for key:{key}. Not putting it in node-metadata");
				return existing;
			}
			if (StringOperations.isEmpty(existing))
			{
				return key + SEPARATOR + value;
			}
			else
			{
				return existing + SEPARATOR + key + SEPARATOR + value;
			}
		}

		/// <summary>
		/// Null or empty input gives an empty set. Otherwise every even-indexed part is taken as a
		/// key, so "ProcessID___42___alvirelHostName___h1" gives {ProcessID, alvirelHostName}.
		/// </summary>
		private ADHashSet<string> extractKeysFromNodeMetaInfo(string nameValuePairsNodeMetaInfo)
		{
			ADHashSet<string> keys = new ADHashSet<string>();

			if (StringOperations.isEmpty(nameValuePairsNodeMetaInfo))
			{
				return keys;
			}

			string[] nodeMetaInfoParts = StringRegexOperations.Split(nameValuePairsNodeMetaInfo, SEPARATOR);

			if (nodeMetaInfoParts != null && nodeMetaInfoParts.Length > 0)
			{
				for (int i = 0; i < nodeMetaInfoParts.Length; i += 2)
				{
					keys.add(nodeMetaInfoParts[i]);
				}
			}
			return keys;
		}

		private string appendSupportsDevModeProperty(string nameValuePairsNodeMetaInfo)
		{
			// Added for Java and .NET agents only, and without checking configured keys.
			if (AgentProperties.getInstance().isJavaAgent() || AgentProperties.getInstance().isDotNet())
			{
				return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, "supportsDevMode", TRUE);
			}
			else
			{
				return nameValuePairsNodeMetaInfo;
			}
		}

		private string appendSupportsForceMarkHistoricalPropertyIfEnabled(string nameValuePairsNodeMetaInfo)
		{
			bool cronVM = StringOperations.getBooleanStr("alvirel.cron.vm");
			bool nodeReuseEnabled = agentSystemProperties.isNodeReuseEnabled();
			// Historical marking needs both the alvirel.cron.vm flag and node reuse enabled.
			if (cronVM && nodeReuseEnabled)
			{
				return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, "force-mark-node-historical", TRUE);
			}
			return nameValuePairsNodeMetaInfo;
		}

		private string appendJvmPidIfPresent(ADHashSet<string> keys, string nameValuePairsNodeMetaInfo)
		{
			// .NET agents never get a ProcessID pair from here, and a configured ProcessID is kept
			// as it is.
			if (keys.contains("ProcessID") || AgentProperties.getInstance().isDotNet())
			{
				return nameValuePairsNodeMetaInfo;
			}

			string agentPID = SystemUtils.getVMPID(logger);

			// If the VM PID cannot be read, nothing is added.
			if (StringOperations.isEmpty(agentPID))
			{
				return nameValuePairsNodeMetaInfo;
			}

			return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, "ProcessID", agentPID);

		}

		private string appendUniqueHostInfoIfPresent(ADHashSet<string> keys, string nameValuePairsNodeMetaInfo, string uniqueHostInfo)
		{
			// A configured alvirelHostName wins, and an empty uniqueHostInfo adds nothing.
			if (keys.contains(HOST_NAME) || StringOperations.isEmpty(uniqueHostInfo))
			{
				return nameValuePairsNodeMetaInfo;
			}

            return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, HOST_NAME, uniqueHostInfo);
		}

		private string appendAgentVersion(string nameValuePairsNodeMetaInfo)
		{
			// An empty version adds nothing, because the append helper drops empty values.
			string agentVersion = AgentEntryPoint.getJavaAgentVersion();
			return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, AGENT_VERSION, agentVersion);
		}

		private string appendAgentInstallDir(string nameValuePairsNodeMetaInfo, string installDir)
		{
            return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, INSTALL_DIR, installDir);
		}

		private string appendAgentConfigDir(string nameValuePairsNodeMetaInfo, string confDir)
		{
            return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, CONF_DIR, confDir);
		}

		private string appendSmartAgentIdIfPresent(string nameValuePairsNodeMetaInfo)
		{
			// The variable read is the one named by ALVIREL_SMART_AGENT_ID_ENV_VAR; if it is unset
			// or empty, no pair is added.
			string smartAgentId = SystemUtils.getenv(ALVIREL_SMART_AGENT_ID_ENV_VAR);
			if (StringOperations.isEmpty(smartAgentId))
			{
				return nameValuePairsNodeMetaInfo;
			}
			return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, SMART_AGENT_ID, smartAgentId);
		}

		internal string appendOsInfo(string nameValuePairsNodeMetaInfo)
		{
            // The OS name, not a process id, is what is stored under osName.
            var agentPID = SystemInformation.OsName;
            return appendToNameValuePairsNodeMetaInfo(nameValuePairsNodeMetaInfo, OS_NAME, agentPID);
		}

		private bool looksLikeAzure()
		{
			// True if any one of the three environment variables is set, whatever its value.
			if (Environment.GetEnvironmentVariable("WEBSITE_INSTANCE_ID") != null || Environment.GetEnvironmentVariable("WEBSITE_HOSTNAME") != null || Environment.GetEnvironmentVariable("AZURE_LOGGING_DIR") != null)
			{
				return true;
			}
			return false;
		}

		private bool isAzure()
		{

			// True when the cloud instance id list is empty or its first entry differs from
			// "alvirelAzureVmId".
			return (cloudInstanceId.Count == 0) || !("alvirelAzureVmId".Equals(cloudInstanceId[0]));
		}

		/// <summary>
		/// Number of available processors, limited by the vCPUs reserved for the App-Service when running in Azure
		/// </summary>
		/// <returns> the smaller of the available processors and the reserved vCPUs </returns>
		private int numberOfAzureVcpu()
		{
			// Starting at int.MaxValue makes Math.Min return the available processors unless a
			// limit is read. For example, a limit of "2" on 8 processors gives 2. A non-numeric
			// value throws FormatException, which is caught, so the limit is ignored.
			int maxCores = int.MaxValue;
			if (isAzure())
			{
				try
				{
					string vcpu = Environment.GetEnvironmentVariable("WEBSITE_CPU_CORES_LIMIT");
					if (vcpu != null)
					{
						maxCores = Convert.ToInt32(vcpu);
					}
				}
				catch (FormatException)
				{
				} // ignore. environment variable has been changed
			}

			return Math.Min(RuntimeUtils.availableProcessors(), maxCores);
		}

	}

}
