/*
 * Defines the protobuf-net message contracts that describe environments, agent configurations and
 * results. EnvironmentIdentities and Configurations are top-level wrappers. Each holds a repeated
 * list of EnvironmentIdentity or Configuration. An EnvironmentIdentity nests JavaProcessIdentity
 * entries. A Configuration nests at most one DotNetAgent and any number of JavaAgent entries, and
 * both agent kinds point to AgentDownload and their own conf message. Optional strings use a null
 * backing field to mean "absent", with a Specified flag and ShouldSerialize/Reset pair around each
 * one. Every class keeps an extension object so that fields it does not declare are carried
 * through a read-write cycle.
 */
using System;
using System.Collections.Generic;


namespace com.alvirel.deployer.api
{
  /// <summary>
  /// Wrapper whose only content is the repeated identities field, tag 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnvironmentIdentities")]
  internal class EnvironmentIdentities : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is created once and has no setter, so it is never null. protobuf-net fills it by
    /// adding items to this instance, and reading into an object that already has items appends to
    /// them rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<EnvironmentIdentity> _identities = new global::System.Collections.Generic.List<EnvironmentIdentity>();
    [global::ProtoBuf.ProtoMember(1, Name=@"identities", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<EnvironmentIdentity> identities
    {
      get { return _identities; }
    }

    /// <summary>
    /// Holds wire fields whose tags this contract does not declare, so they can be written back out
    /// unchanged. The protobuf-net helper creates it lazily, and only when createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Wrapper whose only content is the repeated configurations field, tag 1. It has the same
  /// append-on-read list behaviour as EnvironmentIdentities.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Configurations")]
  internal class Configurations : global::ProtoBuf.IExtensible
  {
    private readonly global::System.Collections.Generic.List<Configuration> _configurations = new global::System.Collections.Generic.List<Configuration>();
    [global::ProtoBuf.ProtoMember(1, Name=@"configurations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Configuration> configurations
    {
      get { return _configurations; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Pairs a required name, tag 1, with any number of Java process identities, tag 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnvironmentIdentity")]
  internal class EnvironmentIdentity : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// Repeated field: an environment with no Java processes serializes with no tag-2 entries at
    /// all and reads back as an empty list, not null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<JavaProcessIdentity> _java_identity = new global::System.Collections.Generic.List<JavaProcessIdentity>();
    private string _name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    [global::ProtoBuf.ProtoMember(2, Name=@"java_identity", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JavaProcessIdentity> java_identity
    {
      get { return _java_identity; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Identifies a Java process by its name plus an argument list. The repeated field keeps the
  /// arguments in list order on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaProcessIdentity")]
  internal class JavaProcessIdentity : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Arguments are kept as separate strings in insertion order. An empty list writes nothing for
    /// tag 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _process_args = new global::System.Collections.Generic.List<string>();
    private string _process_name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"process_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string process_name
    {
      get { return _process_name; }
      set { _process_name = value; }
    }
    [global::ProtoBuf.ProtoMember(2, Name=@"process_args", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> process_args
    {
      get { return _process_args; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One configuration snapshot: a required timestamp, tag 1; an optional single .NET agent, tag 2;
  /// and a repeated list of Java agents, tag 3.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Configuration")]
  internal class Configuration : global::ProtoBuf.IExtensible
  {

    private readonly global::System.Collections.Generic.List<JavaAgent> _java_agent = new global::System.Collections.Generic.List<JavaAgent>();
    private DotNetAgent _dot_net_agent = null;
    private long _timestamp;
    /// <summary>
    /// TwosComplement is a plain varint. A value such as 1000 takes two bytes, but any negative
    /// value always takes ten. Being required, the field is written even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }
    /// <summary>
    /// With a default of null, an unset .NET agent is left off the wire, and reading a message
    /// without tag 2 leaves the property null.
    /// </summary>
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"dot_net_agent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public DotNetAgent dot_net_agent
    {
      get { return _dot_net_agent; }
      set { _dot_net_agent = value; }
    }
    [global::ProtoBuf.ProtoMember(3, Name=@"java_agent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<JavaAgent> java_agent
    {
      get { return _java_agent; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Standalone wrapper around one required 64-bit value. The other contracts in this file carry
  /// their timestamps as plain long fields rather than through this type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Timestamp")]
  internal class Timestamp : global::ProtoBuf.IExtensible
  {

    private long _value;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long value
    {
      get { return _value; }
      set { _value = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A .NET agent has exactly one optional download and one optional conf, unlike JavaAgent, which
  /// allows several downloads.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAgent")]
  internal class DotNetAgent : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Both nested messages start null and are written only when set, so a DotNetAgent may carry
    /// just its timestamp.
    /// </summary>
    private AgentDownload _agent_download = null;
    private DotNetAgentConf _conf = null;
    private long _timestamp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"agent_download", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AgentDownload agent_download
    {
      get { return _agent_download; }
      set { _agent_download = value; }
    }
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"conf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public DotNetAgentConf conf
    {
      get { return _conf; }
      set { _conf = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A Java agent has a required timestamp, a repeated list of downloads (tag 2) and an optional
  /// conf (tag 3).
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgent")]
  internal class JavaAgent : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Several AgentDownload entries may be listed, and their order on the wire follows the list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AgentDownload> _agent_download = new global::System.Collections.Generic.List<AgentDownload>();
    private JavaAgentConf _conf = null;
    private long _timestamp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }
    [global::ProtoBuf.ProtoMember(2, Name=@"agent_download", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<AgentDownload> agent_download
    {
      get { return _agent_download; }
    }

    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"conf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public JavaAgentConf conf
    {
      get { return _conf; }
      set { _conf = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Wraps one optional config string. Unlike the other fields, its absence is tracked separately
  /// from its being empty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAgentConf")]
  internal class DotNetAgentConf : global::ProtoBuf.IExtensible
  {

    private string _config;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"config", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string config
    {
      // The getter maps null to "", so reading config cannot tell "unset" from "set to empty".
      // Callers that need that difference must check configSpecified.
      get { return _config ?? ""; }
      set { _config = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool configSpecified
    {
      get { return _config != null; }
      // Only a change of state does anything. Setting true while null stores config, which
      // evaluates to "", so the field becomes present but empty. Setting false while it holds
      // "abc" clears it to null. Setting true while it already holds "abc" leaves "abc" alone.
      set { if (value == (_config == null)) _config = value ? config : (string)null; }
    }
    /// <summary>
    /// protobuf-net looks up these private members by name. ShouldSerializeconfig decides whether
    /// tag 1 is written, so a null config is omitted. Resetconfig returns the field to null.
    /// </summary>
    private bool ShouldSerializeconfig() { return configSpecified; }
    private void Resetconfig() { configSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Same optional-string pattern as DotNetAgentConf, applied to the ini text in tag 1.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgentConf")]
  internal class JavaAgentConf : global::ProtoBuf.IExtensible
  {

    private string _ini;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ini", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ini
    {
      get { return _ini ?? ""; }
      set { _ini = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool iniSpecified
    {
      get { return _ini != null; }
      // As with configSpecified: true on a null ini stores "", false clears it to null, and any
      // other call leaves the value as it is.
      set { if (value == (_ini == null)) _ini = value ? ini : (string)null; }
    }
    private bool ShouldSerializeini() { return iniSpecified; }
    private void Resetini() { iniSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries two independent optional strings, version (tag 1) and download_link (tag 2). Either
  /// one may be present without the other.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AgentDownload")]
  internal class AgentDownload : global::ProtoBuf.IExtensible
  {

    /// <summary>
    /// Both start null, so a new AgentDownload serializes to an empty message until a value is
    /// assigned.
    /// </summary>
    private string _version = null;
    private string _download_link = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string version
    {
      get { return _version ?? ""; }
      set { _version = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool versionSpecified
    {
      get { return _version != null; }
      set { if (value == (_version == null)) _version = value ? version : (string)null; }
    }
    /// <summary>
    /// Because the getter returns "", assigning version = "" still marks the field present and
    /// writes an empty string. Only null or versionSpecified = false omits it.
    /// </summary>
    private bool ShouldSerializeversion() { return versionSpecified; }
    private void Resetversion() { versionSpecified = false; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"download_link", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string download_link
    {
      get { return _download_link ?? ""; }
      set { _download_link = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool download_linkSpecified
    {
      get { return _download_link != null; }
      // Same state-change rule as versionSpecified, applied to download_link.
      set { if (value == (_download_link == null)) _download_link = value ? download_link : (string)null; }
    }
    private bool ShouldSerializedownload_link() { return download_linkSpecified; }
    private void Resetdownload_link() { download_linkSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Reply message: a required status plus optional free-text details.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Result")]
  internal class Result : global::ProtoBuf.IExtensible
  {
    private string _details = null;
    /// <summary>
    /// Status uses tag 2 and details tag 3. Tag 1 is not declared here, so a tag-1 field on the
    /// wire lands in the extension object rather than in a property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Status status { get; set; }
  
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string details
    {
      // An absent details field reads as "", so use detailsSpecified to tell whether any text was
      // sent.
      get { return _details ?? ""; }
      set { _details = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool detailsSpecified
    {
      get { return _details != null; }
      set { if (value == (_details == null)) _details = value ? details : (string)null; }
    }
    private bool ShouldSerializedetails() { return detailsSpecified; }
    private void Resetdetails() { detailsSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    /// <summary>
    /// Written as a varint of the numeric value. OK is 0, so a new Result reports OK until status
    /// is assigned, and that 0 is still written because the member is required.
    /// </summary>
    public enum Status
    {
      OK = 0,
      CONFIG_CHANGED = 1
    }
  
  }
  
}
