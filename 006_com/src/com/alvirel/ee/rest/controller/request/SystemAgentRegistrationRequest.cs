/*
 * Builds the XML body of the system agent registration request and also reads the controller's
 * reply back into the same type. The constructor taking a controller makes an outgoing request
 * that callers fill through the setters. preparePayload then turns those values, plus process and
 * environment data, into a request element. The constructor taking a response parses the reply's
 * machine-id, system-agent-init and account-key elements and copies the machine ID and account key
 * into AgentContext. Both directions share the getters: hasInitializationInfo, getMachineID and
 * getAccountKey report the values set on a request or the values received on a reply.
 */
namespace com.alvirel.ee.rest.controller.request{
using System;
using System.Globalization;
using System.Xml;
using AgentContext = AlviRel.Agent.Communication.AgentContext;
using SystemInformation = AlviRel.Agent.Conf.SystemInformation;
using Version = AlviRel.Shared.Version;
using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
using ReregisterNodeTicket = com.alvirel.ee.controller.api.dto.ReregisterNodeTicket;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

    /// <summary>
    /// Registration Request sent to the controller from the System Agent.
    /// </summary>
	public class SystemAgentRegistrationRequest : AStringControllerRequest, ISystemAgentRegistrationRequest
	{
        /// <summary>
        /// A reply answers the account key it carries; a request, the key it was built with.
        /// </summary>
        string ISystemAgentRegistrationRequest.getAccountKey()
        {
            // _replyAccountKey is set only by the reply constructor, and only when the account-key
            // element exists; a reply without it falls back to the base key.
            return _replyAccountKey ?? getAccountKey();
        }

        /// <summary>
        /// Hides the base BackOffHelper with one instance shared by every object of this class.
        /// isRequestOverConnectionLimit consults this instance, keeping its state apart from the
        /// reregistration request's helper.
        /// </summary>
        private new static readonly ConnectionBackOffHelper BackOffHelper = new ConnectionBackOffHelper();

        /// <summary>
        /// Passed twice in the outgoing constructor's base call.
        /// </summary>
        private const string MachineAgentId = "0";

        private string _machineId;
		private string _replyAccountKey;
		/// <summary>
		/// On a request this becomes true after setHostIdentifyingInfo or initializeSystemAgent; on
		/// a reply it is true only when system-agent-init parses as true.
		/// </summary>
		private bool _hasInitializationInfo;
		private string _uniqueHostIdentifier;
		private string _machineInfo;
		private string _jvmInfo;
		private string _installDir;
		private string _agentVersion;
		private bool _forceAgentRegistrationConfig;
		private string _applicationName;
		private ADHashSet<string> _applicationNames;
		private string _applicationComponentName;
		private string _applicationComponentNodeName;
		private ReregisterNodeTicket _moveNodeTicket;

		public SystemAgentRegistrationRequest(AlviRel.Log.ILogger logger, AlviRel.Controller_api.Communication.Http.HttpCommunicator controller, string accountKey) : base(controller, MachineAgentId, accountKey, null, MachineAgentId, "controller/instance/0/systemagentregistration", logger)
		{
		}

		/// <summary>
		/// The base constructor parses the reply body, and each field is read only if its element
		/// exists at the given absolute path under the request root. Convert.ToBoolean accepts true
		/// or false in any letter case and throws FormatException for any other text.
		/// </summary>
		public SystemAgentRegistrationRequest(IHttpExecutionResponse resp, AlviRel.Log.ILogger logger) : base(resp.getResponseBody(), logger)
		{
			XmlNode nodeResponse = Payload.SelectSingleNode("/request/machine-id");
			if (nodeResponse != null)
			{
				_machineId = nodeResponse.InnerText;
			}

			XmlNode node = Payload.SelectSingleNode("/request/system-agent-init");
			if (node != null)
			{
				_hasInitializationInfo = Convert.ToBoolean(node.InnerText);
			}

			XmlNode nodeAccountKey = Payload.SelectSingleNode("/request/account-key");
			if (nodeAccountKey != null)
			{
				_replyAccountKey = nodeAccountKey.InnerText;
				AgentContext.AccountKey = nodeAccountKey.InnerText;
			}

			// This runs even when machine-id is absent, so AgentContext.MachineID is then set to
			// null, while AgentContext.AccountKey changes only when the reply carries a key.
			AgentContext.MachineID = _machineId;
		}

		/// <summary>
		/// Rebuilds Payload from scratch on every call, so setter changes made after one call
		/// appear only if it runs again. Elements appear in the order they are appended below.
		/// </summary>
		protected override void preparePayload()
		{
			Payload = new XmlDocument();
			// With a null XmlResolver the document does not fetch external resources.
			Payload.XmlResolver = null;
			XmlElement root = Payload.CreateElement("request");
			Payload.AppendChild(root);

			XmlElement agentTypeElement = Payload.CreateElement("agent-type");
			agentTypeElement.AppendChild(Payload.CreateTextNode("DOT_NET_MACHINE_AGENT"));
			root.AppendChild(agentTypeElement);

			XmlElement agentVersionElement = Payload.CreateElement("agent-version");
			agentVersionElement.AppendChild(Payload.CreateTextNode(getAgentVersion()));
			root.AppendChild(agentVersionElement);

			XmlElement licenseUnitsElement = Payload.CreateElement("number-of-license-units");
			licenseUnitsElement.AppendChild(Payload.CreateTextNode("1"));
			root.AppendChild(licenseUnitsElement);
					
			XmlElement jvmArgsElement = Payload.CreateElement("jvm-args");
			jvmArgsElement.AppendChild(Payload.CreateTextNode(Environment.CommandLine));
			root.AppendChild(jvmArgsElement);
			
			XmlElement jvmInfoElement = Payload.CreateElement("jvm-info");
			jvmInfoElement.AppendChild(Payload.CreateTextNode("clr.version=" + getJVMInfo() + "|agent.version.assemblyversion=" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + "|agent.version.fileversion=" + getAgentVersion() + Version.ConfigurationReleaseKeyText));
			root.AppendChild(jvmInfoElement);
			XmlElement hostIdentifierElement = Payload.CreateElement("unique-host-identifier");
			hostIdentifierElement.AppendChild(Payload.CreateTextNode(getUniqueHostInformation()));
			root.AppendChild(hostIdentifierElement);

			XmlElement machineInfoElement = Payload.CreateElement("machine-info");
			machineInfoElement.AppendChild(Payload.CreateTextNode(getMachineInfo()));
			root.AppendChild(machineInfoElement);

			XmlElement installDirElement = Payload.CreateElement("install-dir");
			installDirElement.AppendChild(Payload.CreateTextNode(getInstallDir()));
			root.AppendChild(installDirElement);

			XmlElement serverVersionElement = Payload.CreateElement("server-version");
			serverVersionElement.AppendChild(Payload.CreateTextNode(Environment.Version.ToString()));
			root.AppendChild(serverVersionElement);

			XmlElement os_version = Payload.CreateElement("dotnet-os-ver");
			os_version.AppendChild(Payload.CreateTextNode(Environment.OSVersion.VersionString));
			root.AppendChild(os_version);

			XmlElement processIdElement = Payload.CreateElement("windows-process-id");
			// Invariant culture keeps the number free of culture-specific formatting.
			processIdElement.AppendChild(Payload.CreateTextNode(global::System.Diagnostics.Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture)
));
			root.AppendChild(processIdElement);
			XmlElement clrArchitectureElement = Payload.CreateElement("clr-architecture");
			clrArchitectureElement.AppendChild(Payload.CreateTextNode(SystemInformation.ClrArchitecture));
			root.AppendChild(clrArchitectureElement);

			XmlElement forceRegistrationElement = Payload.CreateElement("force-agent-registration");
			// bool.ToString writes True or False.
			forceRegistrationElement.AppendChild(Payload.CreateTextNode(isForceAgentRegistrationConfig().ToString()));
			root.AppendChild(forceRegistrationElement);
			// A single application name takes precedence over the set: name null with set {A, B}
			// gives two application-name elements, but name X with the same set gives only X. With
			// no name and a null or empty set, the whole element is omitted and a warning is
			// logged.
			if ((getApplicationName() != null) || ((getSetOfApplicationNames() != null) && getSetOfApplicationNames().size() > 0))
			{
				XmlElement applist = Payload.CreateElement("application-name-list-argument");
				applist.SetAttribute("rest-argument-type", "XML");

				XmlElement applicationNameListElement = Payload.CreateElement("application-name-list");
				if (getApplicationName() != null)
				{
					XmlElement appel = Payload.CreateElement("application-name");
					appel.SetAttribute("name", getApplicationName());
					applicationNameListElement.AppendChild(appel);
				}
				else
				{
					foreach (string appName in getSetOfApplicationNames())
					{
						XmlElement appel = Payload.CreateElement("application-name");
						appel.SetAttribute("name", appName);
						applicationNameListElement.AppendChild(appel);
					}
				}
				applist.AppendChild(applicationNameListElement);
		
				root.AppendChild(applist);

			}
			else
			{
				Log.Warn("No application names specified when registering machine agent.");
			}

			// Empty strings are treated like null, so no empty component or node element is sent.
			if (!string.IsNullOrEmpty(getApplicationComponentName()))
			{
				XmlElement appElement = Payload.CreateElement("application-component-name");
				appElement.AppendChild(Payload.CreateTextNode(getApplicationComponentName()));
				root.AppendChild(appElement);
			}
			if (!string.IsNullOrEmpty(getApplicationComponentNodeName()))
			{
				XmlElement nodeElement = Payload.CreateElement("application-component-node-name");
				nodeElement.AppendChild(Payload.CreateTextNode(getApplicationComponentNodeName()));
				root.AppendChild(nodeElement);
			}

			XmlElement vcpuCountElement = Payload.CreateElement("number-of-vcpus");
			vcpuCountElement.AppendChild(Payload.CreateTextNode(Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture)
));
			root.AppendChild(vcpuCountElement);
		}

		/// <summary>
		/// Marks a request as initialized with a known machine ID without going through a reply.
		/// </summary>
		public void initializeSystemAgent(string machineId)
		{
			_machineId = machineId;
			_hasInitializationInfo = true;
		}

		/// <summary>
		/// Besides the host identifier, this captures the OS info and runtime version that
		/// preparePayload writes as machine-info and into jvm-info, and marks the request
		/// initialized. Without this call those fields stay null.
		/// </summary>
		public void setHostIdentifyingInfo(string hostInfo)
		{
			_uniqueHostIdentifier = hostInfo;
			_machineInfo = SystemInformation.OsInfo;
			_jvmInfo = Environment.Version.ToString();
			_hasInitializationInfo = true;
		}

		/// <summary>
		/// Always reports DOT_NET_MACHINE_AGENT, whatever was passed to setAgentType.
		/// </summary>
		public AgentType? getAgentType()
		{
			return AgentType.DOT_NET_MACHINE_AGENT;
		}

		public string getMachineID()
		{
			return _machineId;
		}

		public bool hasInitializationInfo()
		{
			return _hasInitializationInfo;
		}

		public string getUniqueHostInformation()
		{
			return _uniqueHostIdentifier;
		}

		public string getMachineInfo()
		{
			return _machineInfo;
		}

		public string getJVMInfo()
		{
			return _jvmInfo;
		}

		public string getInstallDir()
		{
			return _installDir;
		}

		public void setInstallDir(string installDir)
		{
			_installDir = installDir;
		}

		public string getAgentVersion()
		{
			return _agentVersion;
		}

		public void setAgentVersion(string version)
		{
			_agentVersion = version;
		}

		public ADMap<string, string> getAgentProperties()
		{
			return null;
		}

		public void setAgentProperties(ADMap<string, string> agentProperties)
		{ }

		public bool isForceAgentRegistrationConfig()
		{
			return _forceAgentRegistrationConfig;
		}

		public void setForceAgentRegistrationConfig(bool force)
		{
			_forceAgentRegistrationConfig = force;
		}

		public string getApplicationName()
		{
			return _applicationName;
		}

		public void setApplicationName(string applicationName)
		{
			_applicationName = applicationName;
		}

		public ADHashSet<string> getSetOfApplicationNames()
		{
			return _applicationNames;
		}

		public void setSetOfApplicationNames(ADHashSet<string> applicationNames)
		{
			_applicationNames = applicationNames;
		}


		public string getApplicationComponentName()
		{
			return _applicationComponentName;
		}

		public void setApplicationComponentName(string applicationComponentName)
		{
			_applicationComponentName = applicationComponentName;
		}

		public string getApplicationComponentNodeName()
		{
			return _applicationComponentNodeName;
		}

		public void setApplicationComponentNodeName(string applicationComponentNodeName)
		{
			_applicationComponentNodeName = applicationComponentNodeName;
		}

		public ReregisterNodeTicket getReregisterNodeTicket()
		{
			return _moveNodeTicket;
		}

		public void setReregisterNodeTicket(ReregisterNodeTicket ticket)
		{
			_moveNodeTicket = ticket;
		}


		//ISystemAgentRegistrationRequest implementation
		public virtual string getNodeID()
		{
			return NodeIdString;
		}

		//ISystemAgentRegistrationRequest implementation
		public virtual void initializeSystemAgent(string machineID, string nodeID)
		{
			initializeSystemAgent(machineID);
			NodeIdString = nodeID;
		}

		//ISystemAgentRegistrationRequest implementation
		public void setAgentType(AgentType? agentType)
		{ 
			;//does not apply
		}

		/// <summary>
		/// Uses the class-wide helper declared above rather than the base one.
		/// </summary>
		protected override bool isRequestOverConnectionLimit(int errorCount)
		{
			return BackOffHelper.isRequestOverConnectionLimit(errorCount);
		}
	}
}
