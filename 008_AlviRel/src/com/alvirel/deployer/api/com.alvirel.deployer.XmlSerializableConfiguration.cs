/*
 * Declares the protobuf-net contracts for deployer configuration: a Configurations list of
 * Configuration entries, each with a required timestamp, an optional DotNetAgent and any number of
 * JavaAgent entries, plus EnvironmentIdentity, JavaProcessIdentity, Timestamp, Result and Account
 * messages. Agent entries nest their own timestamp, AgentDownload data and a one-string conf
 * message. Optional strings share one pattern: a nullable backing field, a getter that turns null
 * into an empty string, and a companion Specified property that reports presence and is hidden
 * from XML serialization. Repeated fields are get-only lists filled in place by deserialization.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Collections.Generic;
namespace com.alvirel.deployer.api
{

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Configurations")]
	internal sealed partial class Configurations : global::ProtoBuf.IExtensible
	{
		public Configurations() {}
		
		/// <summary>
		/// Get-only list: deserialization adds items to this instance, so reading into an
		/// already-filled object appends entries after the existing ones.
		/// </summary>
		private readonly global::System.Collections.Generic.List<Configuration> _configurations = new global::System.Collections.Generic.List<Configuration>();
		[global::ProtoBuf.ProtoMember(1, Name=@"configurations", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<Configuration> configurations
		{
			get { return _configurations; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnvironmentIdentity")]
	internal sealed partial class EnvironmentIdentity : global::ProtoBuf.IExtensible
	{
		public EnvironmentIdentity() {}
		
		private string _name;
		/// <summary>
		/// Required string field 1; unlike the optional strings below, it has no Specified
		/// companion, and its getter returns null as-is when unset.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Each JavaProcessIdentity becomes its own length-delimited field 2 entry, in list order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<JavaProcessIdentity> _java_identity = new global::System.Collections.Generic.List<JavaProcessIdentity>();
		[global::ProtoBuf.ProtoMember(2, Name=@"java_identity", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<JavaProcessIdentity> java_identity
		{
			get { return _java_identity; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaProcessIdentity")]
	internal sealed partial class JavaProcessIdentity : global::ProtoBuf.IExtensible
	{
		public JavaProcessIdentity() {}
		
		/// <summary>
		/// Required process name; like name in EnvironmentIdentity, it has no Specified property
		/// and no empty-string fallback.
		/// </summary>
		private string _process_name;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"process_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string process_name
		{
			get { return _process_name; }
			set { _process_name = value; }
		}
		/// <summary>
		/// Arguments keep their list order on the wire; an empty list writes nothing for field 2.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _process_args = new global::System.Collections.Generic.List<string>();
		[global::ProtoBuf.ProtoMember(2, Name=@"process_args", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> process_args
		{
			get { return _process_args; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Configuration")]
	internal sealed partial class Configuration : global::ProtoBuf.IExtensible
	{
		public Configuration() {}
		
		private long _timestamp;
		/// <summary>
		/// Required, so it is always written, even when 0; with varint encoding, small non-negative
		/// values are short, while any negative value takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		private DotNetAgent _dot_net_agent;
		/// <summary>
		/// The default is null, so a missing DotNetAgent is not written and reads back as null;
		/// callers must check before dereferencing it.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dot_net_agent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(DotNetAgent))]
		public DotNetAgent dot_net_agent
		{
			get { return _dot_net_agent; }
			set { _dot_net_agent = value; }
		}
		private readonly global::System.Collections.Generic.List<JavaAgent> _java_agent = new global::System.Collections.Generic.List<JavaAgent>();
		/// <summary>
		/// Unlike the single dot_net_agent, any number of JavaAgent entries may be present, each
		/// with its own timestamp.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, Name=@"java_agent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<JavaAgent> java_agent
		{
			get { return _java_agent; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Timestamp")]
	internal sealed partial class Timestamp : global::ProtoBuf.IExtensible
	{
		public Timestamp() {}
		
		private long _value;
		/// <summary>
		/// Wraps one required 64-bit varint as field 1; Configuration and the agent types hold
		/// their timestamps as plain long fields rather than through this type.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long value
		{
			get { return _value; }
			set { _value = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAgent")]
	internal sealed partial class DotNetAgent : global::ProtoBuf.IExtensible
	{
		public DotNetAgent() {}
		
		private long _timestamp;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		private AgentDownload _agent_download;
		/// <summary>
		/// A DotNetAgent carries at most one download entry, whereas JavaAgent keeps a list; null
		/// means absent and is not written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"agent_download", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(AgentDownload))]
		public AgentDownload agent_download
		{
			get { return _agent_download; }
			set { _agent_download = value; }
		}
		private DotNetAgentConf _conf;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"conf", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(DotNetAgentConf))]
		public DotNetAgentConf conf
		{
			get { return _conf; }
			set { _conf = value; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgent")]
	internal sealed partial class JavaAgent : global::ProtoBuf.IExtensible
	{
		public JavaAgent() {}
		
		private long _timestamp;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp
		{
			get { return _timestamp; }
			set { _timestamp = value; }
		}
		private readonly global::System.Collections.Generic.List<AgentDownload> _agent_download = new global::System.Collections.Generic.List<AgentDownload>();
		/// <summary>
		/// List counterpart of DotNetAgent.agent_download; entries are read and written in order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"agent_download", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AgentDownload> agent_download
		{
			get { return _agent_download; }
		}
  
		private JavaAgentConf _conf;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"conf", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(JavaAgentConf))]
		public JavaAgentConf conf
		{
			get { return _conf; }
			set { _conf = value; }
		}
  
		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAgentConf")]
	internal sealed partial class DotNetAgentConf : global::ProtoBuf.IExtensible
	{
		public DotNetAgentConf() {}
		
		private string _config;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"config", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string config
		{
			// Returns an empty string when unset, so a reader cannot tell absent from empty by
			// this value; configSpecified tells them apart.
			get { return _config ?? ""; }
			set { _config = value; }
		}
		
		/// <summary>
		/// protobuf-net consults this Specified property to decide whether to write field 1;
		/// XmlIgnore keeps it out of XML output, and Browsable(false) hides it from property grids.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool configSpecified
		{
			get { return _config != null; }
			set
			{
				// Changes the field only when the request differs from the current state. Setting
				// true on a null field stores the getter's "" fallback, making the field present
				// and empty. Setting false on a set field clears it to null. Setting true when the
				// field holds "abc" keeps "abc".
				if (value==(_config==null)){_config=value?this.config:null;}
			}
		}
  
		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgentConf")]
	internal sealed partial class JavaAgentConf : global::ProtoBuf.IExtensible
	{
		public JavaAgentConf() {}
		
		private string _ini;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ini", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string ini
		{
			// Same null-to-empty getter as DotNetAgentConf.config, with iniSpecified reporting
			// presence.
			get { return _ini ?? ""; }
			set { _ini = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool iniSpecified
		{
			get { return _ini != null; }
			set
			{
				// Same toggle as configSpecified: false clears ini to null, true on an unset field
				// stores an empty string, and repeating the current state does nothing.
				if (value==(_ini==null)){_ini=value?this.ini:null;}
			}
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AgentDownload")]
	internal sealed partial class AgentDownload : global::ProtoBuf.IExtensible
	{
		public AgentDownload() {}
		
		private string _version;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string version
		{
			// version and download_link are independent optional fields 1 and 2, each omitted from
			// output while its backing field is null.
			get { return _version ?? ""; }
			set { _version = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool versionSpecified
		{
			get { return _version != null; }
			set
			{
				if (value==(_version==null)){_version=value?this.version:null;}
			}
		}
		private string _download_link;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"download_link", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string download_link
		{
			get { return _download_link ?? ""; }
			set { _download_link = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool download_linkSpecified
		{
			// This Specified property has no setter, so the presence of download_link changes only
			// by assigning download_link itself, with null meaning absent.
			get { return _download_link != null; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Result")]
	internal sealed partial class Result : global::ProtoBuf.IExtensible
	{
		public Result() {}
		
		private Result_status _status;
		/// <summary>
		/// status uses tag 2 and details uses tag 3; these tags, not declaration order, must match
		/// what the peer expects. Being required, the enum is always written, as a varint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public Result_status status
		{
			get { return _status; }
			set { _status = value; }
		}
		private string _details;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string details
		{
			// Empty when no details were sent; check detailsSpecified to tell an absent value from
			// an explicit empty string.
			get { return _details ?? ""; }
			set { _details = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool detailsSpecified
		{
			get { return _details != null; }
			set
			{
				if (value==(_details==null)){_details=value?this.details:null;}
			}
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Account")]
	internal sealed partial class Account : global::ProtoBuf.IExtensible
	{
		public Account() {}
		
		private string _key;
		/// <summary>
		/// All three Account strings are optional, with the same null-to-empty getters and
		/// Specified toggles. A partially filled Account therefore serializes only the fields that
		/// were assigned, including any assigned "".
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string key
		{
			get { return _key ?? ""; }
			set { _key = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool keySpecified
		{
			get { return _key != null; }
			set
			{
				if (value==(_key==null)){_key=value?this.key:null;}
			}
		}
		private string _name;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name ?? ""; }
			set { _name = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool nameSpecified
		{
			get { return _name != null; }
			set
			{
				if (value==(_name==null)){_name=value?this.name:null;}
			}
		}
		private string _access_key;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"access_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string access_key
		{
			get { return _access_key ?? ""; }
			set { _access_key = value; }
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute(), global::System.ComponentModel.BrowsableAttribute(false)]
		public bool access_keySpecified
		{
			get { return _access_key != null; }
			set
			{
				if (value==(_access_key==null)){_access_key=value?this.access_key:null;}
			}
		}

		/// <summary>
		/// As in the other contracts here, unknown fields from the wire are kept in this object and
		/// written back, so a round trip does not drop fields this contract does not declare.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
