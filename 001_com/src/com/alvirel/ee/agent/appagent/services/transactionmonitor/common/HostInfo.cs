/*
 * Describes the target of an exit call by one of three identities: a lowercased host with a port,
 * a component ID, or a backend call ID. An optional ExitCallInfo and an override flag are carried
 * along. ToString, GetHashCode and Equals choose the identity in the same order of precedence.
 * Fields come from the constructors or the setters, and the host is lowercased on every path that
 * sets it.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// Stores information about host
	/// </summary>
	public class HostInfo
	{
		/// <summary>
		/// IP address of the host
		/// </summary>
		private string host;
		/// <summary>
		/// Port
		/// </summary>
		private string port;
		/// <summary>
		/// Whether this exit call information will override other information
		/// </summary>
		private bool overrideHostInfo = false;
		/// <summary>
		/// Used for updating Flow Map
		/// </summary>
		private string componentID;
		/// <summary>
		/// Used when Backend call Info is present
		/// </summary>
		private string backendCallID;
		/// <summary>
		/// Additional information about the exit call
		/// </summary>
		private ExitCallInfo exitCallInfo;

		public HostInfo()
		{
		}

		public HostInfo(string host, string port)
		{
			// Host must not be null here or in setHost, because ToLower is called on it.
			// Lowercasing makes "Db01" and "db01" compare and hash alike.
			this.host = host.ToLower();
			this.port = port;

		}

		public HostInfo(string componentID)
		{
			this.componentID = componentID;
		}

		public HostInfo(ExitCallInfo exitCallInfo)
		{
			this.exitCallInfo = exitCallInfo;
		}

		public virtual string getHost()
		{
			return this.host;
		}

		public virtual void setHost(string host)
		{
			this.host = host.ToLower();
		}

		public virtual string getPort()
		{
			return this.port;
		}

		public virtual void setPort(string port)
		{
			this.port = port;
		}

		public virtual string getComponentID()
		{
			return this.componentID;
		}

		public virtual void setComponentID(string componentID)
		{
			this.componentID = componentID;
		}

		public virtual ExitCallInfo getExitCallInfo()
		{
			return this.exitCallInfo;
		}

		public virtual string getBackendCallID()
		{
			return this.backendCallID;
		}

		public virtual void setBackendCallID(string backendCallID)
		{
			this.backendCallID = backendCallID;
		}

		public virtual bool isOverrideHostInfo()
		{
			return this.overrideHostInfo;
		}

		public virtual void setOverrideHostInfo(bool overrideHostInfo)
		{
			this.overrideHostInfo = overrideHostInfo;
		}

		public override string ToString()
		{
			// Component ID wins over backend call ID, which wins over host and port, even when the
			// host is also set.
			if (this.componentID == null)
			{
				if (this.backendCallID == null)
				{
					return "Host Information IP [" + this.host + "] , Port [" + this.port + "]";
				}
				else
				{
					return "Backend Call ID [" + this.backendCallID + "]";
				}
			}
			else
			{
				return "Component ID[" + this.componentID + "]";
			}
		}

		public override int GetHashCode()
		{
			// Combines fields as result = 37*result + field hash. Host and port are added when
			// present, and componentID or backendCallID count only when there is no host. For host
			// "a" and port "80" the result is 37*(37*17+hash("a"))+hash("80").
			int result = 17;

			if (host != null)
			{
				result = 37 * result + host.GetHashCode();
			}

			if (port != null)
			{
				result = 37 * result + port.GetHashCode();
			}

			if (host == null && componentID != null)
			{
				result = 37 * result + componentID.GetHashCode();
			}

			if (host == null && componentID == null && backendCallID != null)
			{
				result = 37 * result + backendCallID.GetHashCode();
			}

			return result;
		}

		public override bool Equals(object o)
		{
			if (o is HostInfo)
			{
				HostInfo hostInfo = (HostInfo)o;
				// With no host, identity falls to componentID, then to backendCallID; a null ID on
				// the other side gives false.
				if (host == null)
				{
					if (componentID != null)
					{
						return getComponentID().Equals(hostInfo.getComponentID());
					}
					else if (backendCallID != null)
					{
						return getBackendCallID().Equals(hostInfo.getBackendCallID());
					}
				}

				// Only fields that are non-null on this side are compared, so a HostInfo with a
				// null port matches any port on the same host.
				if (getHost() != null && !getHost().Equals(hostInfo.getHost()))
				{
					return false;
				}

				if (getPort() != null && !getPort().Equals(hostInfo.getPort()))
				{
					return false;
				}

				//if reaching this point all must be equal
				return true;
			}
			return false;
		}

		public virtual void setExitCallInfo(ExitCallInfo exitCallInfo)
		{
			this.exitCallInfo = exitCallInfo;
		}
	}

}
