/*
 * Holds the details of one NetViz agent host as plain get/set fields and converts them to and from
 * the NetVizAgent type of the agent-config API. Callers fill an instance through the setters or
 * through fromNetVizAgentDTO, then call toNetVizAgentDTO to hand the same values on as a new
 * NetVizAgent. Both conversions carry the same fourteen descriptive fields plus the id. Neither
 * conversion copies netlibMode or appAssistChannelUrl, so after a round trip through NetVizAgent
 * those two read false and null.
 */
using com.alvirel.netviz.api.dto.agentconfig;

namespace com.alvirel.ee.service.netviz.dto
{

	public class NetVizAgentInfoResponse
	{

		/// <summary>
		/// A default-constructed instance reports -1 here until setId or fromNetVizAgentDTO assigns
		/// a value, and toNetVizAgentDTO passes that -1 on unchanged.
		/// </summary>
		private long id = -1;
		private string uniqueHostId;
		private long lastUpdateTimestamp;
		private string hostName;
		private string version;
		private string osName;
		private string osVersion;
		private long lastStart;
		private string installDir;
		private long installTime;
		private int processID;
		private System.Collections.Generic.IList<string> ipAddresses;
		private NetVizDMMMode netVizDmmMode;
		private AgentState state;
		/// <summary>
		/// Stays null unless set, and toNetVizAgentDTO passes it along as it is, null included.
		/// </summary>
		private string configurationSettings = null;
		private bool netlibMode;
		private string appAssistChannelUrl;



		public virtual long getId()
		{
			return id;
		}

		public virtual void setId(long id)
		{
			this.id = id;
		}

		public virtual string getUniqueHostId()
		{
			return uniqueHostId;
		}

		public virtual void setUniqueHostId(string uniqueHostId)
		{
			this.uniqueHostId = uniqueHostId;
		}

		public virtual long getLastUpdateTimestamp()
		{
			return lastUpdateTimestamp;
		}

		public virtual void setLastUpdateTimestamp(long lastUpdateTimestamp)
		{
			this.lastUpdateTimestamp = lastUpdateTimestamp;
		}

		public virtual string getHostName()
		{
			return hostName;
		}

		public virtual void setHostName(string hostName)
		{
			this.hostName = hostName;
		}

		public virtual string getVersion()
		{
			return version;
		}

		public virtual void setVersion(string version)
		{
			this.version = version;
		}

		public virtual string getOsName()
		{
			return osName;
		}

		public virtual void setOsName(string osName)
		{
			this.osName = osName;
		}

		public virtual string getOsVersion()
		{
			return osVersion;
		}

		public virtual void setOsVersion(string osVersion)
		{
			this.osVersion = osVersion;
		}

		public virtual long getLastStart()
		{
			return lastStart;
		}

		public virtual void setLastStart(long lastStart)
		{
			this.lastStart = lastStart;
		}

		public virtual string getInstallDir()
		{
			return installDir;
		}

		public virtual void setInstallDir(string installDir)
		{
			this.installDir = installDir;
		}

		public virtual long getInstallTime()
		{
			return installTime;
		}

		public virtual void setInstallTime(long installTime)
		{
			this.installTime = installTime;
		}

		public virtual int getProcessID()
		{
			return processID;
		}

		public virtual void setProcessID(int processID)
		{
			this.processID = processID;
		}

		public virtual System.Collections.Generic.IList<string> getIpAddresses()
		{
			return ipAddresses;
		}

		/// <summary>
		/// Stores the caller's list reference rather than a copy, so later changes to that list
		/// show through getIpAddresses.
		/// </summary>
		public virtual void setIpAddresses(System.Collections.Generic.IList<string> ipAddresses)
		{
			this.ipAddresses = ipAddresses;
		}

		public virtual NetVizDMMMode getNetVizDmmMode()
		{
			return netVizDmmMode;
		}

		public virtual void setNetVizDmmMode(NetVizDMMMode netVizDmmMode)
		{
			this.netVizDmmMode = netVizDmmMode;
		}

		public virtual AgentState getState()
		{
			return state;
		}

		public virtual void setState(AgentState state)
		{
			this.state = state;
		}

		public virtual bool isNetlibMode()
		{
			return netlibMode;
		}

		public virtual void setNetlibMode(bool netlibMode)
		{
			this.netlibMode = netlibMode;
		}

		public virtual string getConfigurationSettings()
		{
			return configurationSettings;
		}

		public virtual void setConfigurationSettings(string configurationSettings)
		{
			this.configurationSettings = configurationSettings;
		}

		public virtual string getAppAssistChannelUrl()
		{
			return appAssistChannelUrl;
		}
		public virtual void setAppAssistChannelUrl(string appAssistChannelUrl)
		{
			this.appAssistChannelUrl = appAssistChannelUrl;
		}

		/// <summary>
		/// Builds a new NetVizAgent on every call and copies each field into it except netlibMode
		/// and appAssistChannelUrl. The id is set last, after the descriptive fields. Later changes
		/// to this object do not alter an agent built earlier, apart from the shared ipAddresses
		/// list reference handed to it.
		/// </summary>
		public virtual NetVizAgent toNetVizAgentDTO()
		{
			NetVizAgent netVizAgentDTO = new NetVizAgent();
			netVizAgentDTO.setLastUpdateTimestamp(lastUpdateTimestamp);
			netVizAgentDTO.setHostName(hostName);
			netVizAgentDTO.setVersion(version);
			netVizAgentDTO.setOsName(osName);
			netVizAgentDTO.setOsVersion(osVersion);
			netVizAgentDTO.setLastStart(lastStart);
			netVizAgentDTO.setInstallDir(installDir);
			netVizAgentDTO.setInstallTime(installTime);
			netVizAgentDTO.setProcessID(processID);
			netVizAgentDTO.setIpAddresses(ipAddresses);
			netVizAgentDTO.setNetVizDmmMode(netVizDmmMode);
			netVizAgentDTO.setState(state);
			netVizAgentDTO.setUniqueHostId(uniqueHostId);
			netVizAgentDTO.setConfigurationSettings(configurationSettings);
		    
			netVizAgentDTO.setId(id);
			return netVizAgentDTO;
		}

		/// <summary>
		/// Creates a fresh instance from the getters of netVizAgent. A null argument throws
		/// NullReferenceException on the first getter call. netlibMode keeps its default false and
		/// appAssistChannelUrl its default null, because nothing here reads them from the source.
		/// </summary>
		public static NetVizAgentInfoResponse fromNetVizAgentDTO(NetVizAgent netVizAgent)
		{
			NetVizAgentInfoResponse netVizAgentInfo = new NetVizAgentInfoResponse();
			netVizAgentInfo.setLastUpdateTimestamp(netVizAgent.getLastUpdateTimestamp());
			netVizAgentInfo.setHostName(netVizAgent.getHostName());
			netVizAgentInfo.setVersion(netVizAgent.getVersion());
			netVizAgentInfo.setOsName(netVizAgent.getOsName());
			netVizAgentInfo.setOsVersion(netVizAgent.getOsVersion());
			netVizAgentInfo.setLastStart(netVizAgent.getLastStart());
			netVizAgentInfo.setInstallDir(netVizAgent.getInstallDir());
			netVizAgentInfo.setInstallTime(netVizAgent.getInstallTime());
			netVizAgentInfo.setProcessID(netVizAgent.getProcessID());
			netVizAgentInfo.setIpAddresses(netVizAgent.getIpAddresses());
			netVizAgentInfo.setNetVizDmmMode(netVizAgent.getNetVizDmmMode());
			netVizAgentInfo.setState(netVizAgent.getState());
			netVizAgentInfo.setUniqueHostId(netVizAgent.getUniqueHostId());
			netVizAgentInfo.setConfigurationSettings(netVizAgent.getConfigurationSettings());
		    
			netVizAgentInfo.setId(netVizAgent.getId());
			return netVizAgentInfo;
		}

	}
}
