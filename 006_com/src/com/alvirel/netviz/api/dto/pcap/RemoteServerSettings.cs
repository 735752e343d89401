/*
 * Describes a remote server for file transfer, giving its host, port, path, username, password and
 * an optional protocol, as a serializable value. No field is validated, so any value can be
 * stored, null included; the port starts at -1 and the protocol at null until they are given.
 * Equality and hashing cover all six fields, the password included. ToString masks the password,
 * so text built from it does not reveal the password.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.netviz.api.dto.constants;

namespace com.alvirel.netviz.api.dto.pcap
{
	public class RemoteServerSettings : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private string host;

		private string remotePath;

		private string remoteUsername;

		private string remotePassword;

		/// <summary>
		/// The protocol is nullable, so null means that no protocol has been chosen; a null here
		/// compares equal only to another null.
		/// </summary>
		private FileTransferProtocolType? selectedProtocol;

		/// <summary>
		/// -1 marks an unset port, and the default constructor keeps it; no range check is made on
		/// values set later.
		/// </summary>
		private int port = -1;

		public virtual string getHost()
		{
			return host;
		}

		public virtual int getPort()
		{
			return port;
		}

		public virtual string getRemotePath()
		{
			return remotePath;
		}

		public virtual string getRemoteUsername()
		{
			return remoteUsername;
		}

		public virtual string getRemotePassword()
		{
			return remotePassword;
		}

		public virtual FileTransferProtocolType? getSelectedProtocol()
		{
			return selectedProtocol;
		}

		public virtual void setHost(string host)
		{
			this.host = host;
		}

		public virtual void setPort(int port)
		{
			this.port = port;
		}

		public virtual void setRemotePath(string remotePath)
		{
			this.remotePath = remotePath;
		}

		public virtual void setRemoteUsername(string remoteUsername)
		{
			this.remoteUsername = remoteUsername;
		}

		public virtual void setRemotePassword(string remotePassword)
		{
			this.remotePassword = remotePassword;
		}

		public virtual void setSelectedProtocol(FileTransferProtocolType? selectedProtocol)
		{
			this.selectedProtocol = selectedProtocol;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is RemoteServerSettings))
			{
				return false;
			}
			RemoteServerSettings other = (RemoteServerSettings) o;
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisHost = this.getHost();
			object otherHost = other.getHost();
			if (thisHost == null ? otherHost != null : !thisHost.Equals(otherHost))
			{
				return false;
			}
			if (this.getPort() != other.getPort())
			{
				return false;
			}
			object thisRemotePath = this.getRemotePath();
			object otherRemotePath = other.getRemotePath();
			if (thisRemotePath == null ? otherRemotePath != null : !thisRemotePath.Equals(otherRemotePath))
			{
				return false;
			}
			object thisRemoteUsername = this.getRemoteUsername();
			object otherRemoteUsername = other.getRemoteUsername();
			if (thisRemoteUsername == null ? otherRemoteUsername != null : !thisRemoteUsername.Equals(otherRemoteUsername))
			{
				return false;
			}
			object thisRemotePassword = this.getRemotePassword();
			object otherRemotePassword = other.getRemotePassword();
			// The password is compared as plain text, so settings that differ only in their
			// password are unequal.
			if (thisRemotePassword == null ? otherRemotePassword != null : !thisRemotePassword.Equals(otherRemotePassword))
			{
				return false;
			}
			object thisSelectedProtocol = this.getSelectedProtocol();
			object otherSelectedProtocol = other.getSelectedProtocol();
			// The nullable enum is boxed to object. A null nullable boxes to null and takes the
			// null branch; otherwise the boxed enum values are compared by value.
			if (thisSelectedProtocol == null ? otherSelectedProtocol != null : !thisSelectedProtocol.Equals(otherSelectedProtocol))
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is RemoteServerSettings;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			int result = 1;
			object hostValue = this.getHost();
			// The port is an int and is added directly without folding. Example: a null host and
			// port 22 give (1 * 59 + 0) * 59 + 22 = 3503.
			result = (result * PRIME + (hostValue == null ? 0 : hostValue.GetHashCode())) * PRIME + this.getPort();
			object remotePathValue = this.getRemotePath();
			result = result * PRIME + (remotePathValue == null ? 0 : remotePathValue.GetHashCode());
			object remoteUsernameValue = this.getRemoteUsername();
			result = result * PRIME + (remoteUsernameValue == null ? 0 : remoteUsernameValue.GetHashCode());
			object remotePasswordValue = this.getRemotePassword();
			result = result * PRIME + (remotePasswordValue == null ? 0 : remotePasswordValue.GetHashCode());
			object selectedProtocolValue = this.getSelectedProtocol();
			// A boxed null adds 0; a chosen protocol adds its enum hash code.
			return result * PRIME + (selectedProtocolValue == null ? 0 : selectedProtocolValue.GetHashCode());
		}

		public override string ToString()
		{
			// The password shows as six asterisks when it is set and as empty text when it is
			// null; every other field, the username included, prints as it is.
			return "RemoteServerSettings(host=" + this.getHost() + ", port=" + this.getPort() + ", remotePath=" + this.getRemotePath() + ", remoteUsername=" + this.getRemoteUsername() + ", remotePassword=" + (this.getRemotePassword() == null ? null : "******") + ", selectedProtocol=" + this.getSelectedProtocol() + ")";
		}

		public RemoteServerSettings()
		{
		}

		/// <summary>
		/// Arguments are stored as given, with no checks, so the protocol and any string may be
		/// null and the port may be any int.
		/// </summary>
		public RemoteServerSettings(string host, int port, string remotePath, string remoteUsername, string remotePassword, FileTransferProtocolType? protocol)
		{
			this.host = host;
			this.port = port;
			this.remotePath = remotePath;
			this.remoteUsername = remoteUsername;
			this.remotePassword = remotePassword;
			this.selectedProtocol = protocol;
		}
	}

}
