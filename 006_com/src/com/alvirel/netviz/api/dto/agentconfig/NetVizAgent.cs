/*
 * Describes one agent's host and install state as a serializable value with paired get and set
 * methods: identity, version, OS, process, addresses, mode, state and settings. Equality and
 * hashing rest on uniqueHostId alone, so two instances with the same host id match however much
 * their other fields differ. Four constructors fill different subsets of fields. The
 * three-argument and fifteen-argument forms throw NullReferenceException when uniqueHostId is
 * null, and so does setUniqueHostId.
 */
namespace com.alvirel.netviz.api.dto.agentconfig
{

	public class NetVizAgent : com.alvirel.ee.controller.api.dto.RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		/// <summary>
		/// id starts at -1, so an instance built without an id reports -1 from getId until setId or
		/// the full constructor replaces it.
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
		/// <summary>
		/// The list passed to setIpAddresses or the full constructor is stored as the same
		/// reference and returned as is, so changes made through either side show up here.
		/// </summary>
		private System.Collections.Generic.IList<string> ipAddresses;
		private NetVizDMMMode netVizDmmMode;
		private AgentState state;
		private string configurationSettings;

		/// <summary>
		/// Sets eight fields and, unlike the three- and fifteen-argument constructors, stores
		/// uniqueHostId without a null check; id keeps -1 and the remaining fields keep their
		/// defaults.
		/// </summary>
		public NetVizAgent(string uniqueHostId, long lastUpdateTimestamp, string version, long lastStart, string installDir, int processID, NetVizDMMMode dmmMode, AgentState state)
		{
			this.uniqueHostId = uniqueHostId;
			this.lastUpdateTimestamp = lastUpdateTimestamp;
			this.version = version;
			this.lastStart = lastStart;
			this.installDir = installDir;
			this.processID = processID;
			this.netVizDmmMode = dmmMode;
			this.state = state;
		}

		public virtual long getId()
		{
			return id;
		}

		public virtual string getUniqueHostId()
		{
			return uniqueHostId;
		}

		public virtual long getLastUpdateTimestamp()
		{
			return lastUpdateTimestamp;
		}

		public virtual string getHostName()
		{
			return hostName;
		}

		public virtual string getVersion()
		{
			return version;
		}

		public virtual string getOsName()
		{
			return osName;
		}

		public virtual string getOsVersion()
		{
			return osVersion;
		}

		public virtual long getLastStart()
		{
			return lastStart;
		}

		public virtual string getInstallDir()
		{
			return installDir;
		}

		public virtual long getInstallTime()
		{
			return installTime;
		}

		public virtual int getProcessID()
		{
			return processID;
		}

		public virtual System.Collections.Generic.IList<string> getIpAddresses()
		{
			return ipAddresses;
		}

		public virtual NetVizDMMMode getNetVizDmmMode()
		{
			return netVizDmmMode;
		}

		public virtual AgentState getState()
		{
			return state;
		}

		public virtual string getConfigurationSettings()
		{
			return configurationSettings;
		}

		public virtual void setId(long id)
		{
			this.id = id;
		}

		public virtual void setUniqueHostId(string uniqueHostId)
		{
			// A null host id is refused with the parameter name as the message, and the stored
			// value stays unchanged.
			if (uniqueHostId == null)
			{
				throw new System.NullReferenceException("uniqueHostId");
			}
			this.uniqueHostId = uniqueHostId;
		}

		public virtual void setLastUpdateTimestamp(long lastUpdateTimestamp)
		{
			this.lastUpdateTimestamp = lastUpdateTimestamp;
		}

		public virtual void setHostName(string hostName)
		{
			this.hostName = hostName;
		}

		public virtual void setVersion(string version)
		{
			this.version = version;
		}

		public virtual void setOsName(string osName)
		{
			this.osName = osName;
		}

		public virtual void setOsVersion(string osVersion)
		{
			this.osVersion = osVersion;
		}

		public virtual void setLastStart(long lastStart)
		{
			this.lastStart = lastStart;
		}

		public virtual void setInstallDir(string installDir)
		{
			this.installDir = installDir;
		}

		public virtual void setInstallTime(long installTime)
		{
			this.installTime = installTime;
		}

		public virtual void setProcessID(int processID)
		{
			this.processID = processID;
		}

		public virtual void setIpAddresses(System.Collections.Generic.IList<string> ipAddresses)
		{
			this.ipAddresses = ipAddresses;
		}

		public virtual void setNetVizDmmMode(NetVizDMMMode netVizDmmMode)
		{
			this.netVizDmmMode = netVizDmmMode;
		}

		public virtual void setState(AgentState state)
		{
			this.state = state;
		}

		public virtual void setConfigurationSettings(string configurationSettings)
		{
			this.configurationSettings = configurationSettings;
		}

		public override string ToString()
		{
			// C# concatenation turns null fields into empty text, so an unset hostName prints as
			// "hostName=,".
			return "NetVizAgent(id=" + this.getId() + ", uniqueHostId=" + this.getUniqueHostId() + ", lastUpdateTimestamp=" + this.getLastUpdateTimestamp() + ", hostName=" + this.getHostName() + ", version=" + this.getVersion() + ", osName=" + this.getOsName() + ", osVersion=" + this.getOsVersion() + ", lastStart=" + this.getLastStart() + ", installDir=" + this.getInstallDir() + ", installTime=" + this.getInstallTime() + ", processID=" + this.getProcessID() + ", ipAddresses=" + this.getIpAddresses() + ", netVizDmmMode=" + this.getNetVizDmmMode() + ", state=" + this.getState() + ", configurationSettings=" + this.getConfigurationSettings() + ")";
		}

		/// <summary>
		/// Leaves every field at its default: id -1, other numbers 0 and reference-type fields,
		/// uniqueHostId included, null.
		/// </summary>
		public NetVizAgent()
		{
		}

		public NetVizAgent(string uniqueHostId, NetVizDMMMode netVizDmmMode, AgentState state)
		{
			if (uniqueHostId == null)
			{
				throw new System.NullReferenceException("uniqueHostId");
			}
			this.uniqueHostId = uniqueHostId;
			this.netVizDmmMode = netVizDmmMode;
			this.state = state;
		}

		public override bool Equals(object o)
		{
			// Runs the same-reference test, then the type test, then canEqual on the other side,
			// so a subclass that overrides canEqual can refuse to equal a plain NetVizAgent.
			if (o == this)
			{
				return true;
			}
			if (!(o is NetVizAgent))
			{
				return false;
			}
			NetVizAgent other = (NetVizAgent) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisUniqueHostId = this.getUniqueHostId();
			object otherUniqueHostId = other.getUniqueHostId();
			// Only uniqueHostId is compared; two nulls count as equal, and id, hostName, state and
			// every other field are ignored.
			if (thisUniqueHostId == null ? otherUniqueHostId != null : !thisUniqueHostId.Equals(otherUniqueHostId))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is NetVizAgent;
		}

		public override int GetHashCode()
		{
			// Uses the same single field as Equals, so equal agents hash alike: a null host id
			// gives 1 * 59 + 0 = 59, otherwise 59 plus the string's hash.
			int PRIME = 59;
			int result = 1;
			object uniqueHostId = this.getUniqueHostId();
			result = result * PRIME + (uniqueHostId == null ? 0 : uniqueHostId.GetHashCode());
			return result;
		}

		/// <summary>
		/// The null check runs before any assignment, so a throw happens before a single field is
		/// stored.
		/// </summary>
		public NetVizAgent(long id, string uniqueHostId, long lastUpdateTimestamp, string hostName, string version, string osName, string osVersion, long lastStart, string installDir, long installTime, int processID, System.Collections.Generic.IList<string> ipAddresses, NetVizDMMMode netVizDmmMode, AgentState state, string configurationSettings)
		{
			if (uniqueHostId == null)
			{
				throw new System.NullReferenceException("uniqueHostId");
			}
			this.id = id;
			this.uniqueHostId = uniqueHostId;
			this.lastUpdateTimestamp = lastUpdateTimestamp;
			this.hostName = hostName;
			this.version = version;
			this.osName = osName;
			this.osVersion = osVersion;
			this.lastStart = lastStart;
			this.installDir = installDir;
			this.installTime = installTime;
			this.processID = processID;
			this.ipAddresses = ipAddresses;
			this.netVizDmmMode = netVizDmmMode;
			this.state = state;
			this.configurationSettings = configurationSettings;
		}
	}

}
