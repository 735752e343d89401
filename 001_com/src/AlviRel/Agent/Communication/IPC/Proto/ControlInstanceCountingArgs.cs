/*
 * Defines protobuf-net message contracts: a request and reply for switching instance counting on
 * or off for a process, a request and reply for fetching per-class instance counts, an empty
 * request message, and the enums these classes and their callers use. Each class maps its
 * properties to fixed field tags through ProtoMember and keeps the values in private backing
 * fields. Each class also holds an extension object, so fields it does not declare survive a read
 * followed by a re-write. The classes only hold data, and a serializer reads their attributes to
 * encode and decode them.
 */
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto {
  /// <summary>
  /// Name sets the message name protobuf-net uses for this contract. IsRequired = false means an
  /// absent field is not an error, and the property keeps its initial value.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlInstanceCountingArgs")]
  internal class ControlInstanceCountingArgs : global::ProtoBuf.IExtensible
  {
    public ControlInstanceCountingArgs() {}
    
    private bool _enable;
    /// <summary>
    /// Tag 1 is this field's wire identity. Because DefaultValue is false, a false value is not
    /// written, so a receiver cannot tell "false" from "not sent".
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enable", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool enable
    {
      get { return _enable; }
      set { _enable = value; }
    }
    private int _processId;
    /// <summary>
    /// TwosComplement writes the int as a plain varint: small positive ids take a few bytes, and a
    /// negative value is sign-extended to ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int processId
    {
      get { return _processId; }
      set { _processId = value; }
    }
    private int _clrMajorVersion;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"clrMajorVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int clrMajorVersion
    {
      get { return _clrMajorVersion; }
      set { _clrMajorVersion = value; }
    }
    private int _clrMinorVersion;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"clrMinorVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int clrMinorVersion
    {
      get { return _clrMinorVersion; }
      set { _clrMinorVersion = value; }
    }
    /// <summary>
    /// This store is created lazily and holds fields whose tags the class does not declare. A
    /// message with extra fields keeps them when it is serialized again, and createIfMissing =
    /// false returns the current value, which may be null.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlInstanceCountingResponse")]
  internal class ControlInstanceCountingResponse : global::ProtoBuf.IExtensible
  {
    public ControlInstanceCountingResponse() {}
    
    private bool _enabled;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }
    /// <summary>
    /// The "" initialiser must match DefaultValue(""): an empty msg is not written, and a receiver
    /// that sees no field 2 keeps this initialiser, so msg reads back as "" and not null.
    /// </summary>
    private string _msg = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string msg
    {
      get { return _msg; }
      set { _msg = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstanceInfo")]
  internal class InstanceInfo : global::ProtoBuf.IExtensible
  {
    public InstanceInfo() {}
    
    private string _className = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string className
    {
      get { return _className; }
      set { _className = value; }
    }
    /// <summary>
    /// Both counters are ulong varints, and a zero size or count equals the default, so it is left
    /// off the wire.
    /// </summary>
    private ulong _shallowSize;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"shallowSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong shallowSize
    {
      get { return _shallowSize; }
      set { _shallowSize = value; }
    }
    private ulong _count;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong count
    {
      get { return _count; }
      set { _count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstanceCountsArgs")]
  internal class GetInstanceCountsArgs : global::ProtoBuf.IExtensible
  {
    public GetInstanceCountsArgs() {}
    
    private int _processId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int processId
    {
      get { return _processId; }
      set { _processId = value; }
    }
    /// <summary>
    /// X86 is both the initialiser and the DefaultValue, so X86 is never written and an absent
    /// field 2 reads back as X86 (X86 = 0, X64 = 1).
    /// </summary>
    private Architecture _architecture = Architecture.X86;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"architecture", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Architecture.X86)]
    public Architecture architecture
    {
      get { return _architecture; }
      set { _architecture = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstanceCountsResponse")]
  internal class GetInstanceCountsResponse : global::ProtoBuf.IExtensible
  {
    public GetInstanceCountsResponse() {}
    
    /// <summary>
    /// The list is created once and has no setter, so protobuf-net adds decoded items to this
    /// instance. It is never null, and an empty list writes no field 1 entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<InstanceInfo> _instances = new global::System.Collections.Generic.List<InstanceInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"instances", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<InstanceInfo> instances
    {
      get { return _instances; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetConfigLastUpdatedArgs")]
  internal class GetConfigLastUpdatedArgs : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This type has no fields of its own, so it serializes to an empty message apart from any kept
    /// extension data.
    /// </summary>
    public GetConfigLastUpdatedArgs() {}
    

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
    internal enum Architecture
    {
      X86 = 0,
      X64 = 1
    }
  
    /// <summary>
    /// default(CommandStatus) is RESPONSE_FAIL, so a status that was never set reads as a failure,
    /// not as OK.
    /// </summary>
    internal enum CommandStatus
    {
      RESPONSE_FAIL = 0,
      OK = 1,
      ERR = 2
    }
  
    /// <summary>
    /// The values are explicit, so reordering the members keeps their numbers. Any code that
    /// converts a Command to or from an int depends on these numbers staying fixed, and
    /// default(Command) is UNKNOWN.
    /// </summary>
    internal enum Command
    {
      UNKNOWN = 0,
      GET_PROFILER_CONFIGURATION = 1,
      GET_APP_AGENT_CONFIGURATION = 2,
      GET_PERF_COUNTER_VALUES = 3,
      GET_INTERCEPTOR_CONTEXT = 4,
      IS_METHOD_TO_INSTRUMENT = 5,
      REGISTER_ASSEMBLY_PATH = 6,
      REGISTER_NODE = 7,
      REGISTER_PROFILER_SHUTDOWN = 8,
      PREPARE_LOGS_FOR_UPLOAD = 9,
      CONTROL_INSTANCE_COUNTING = 10,
      GET_INSTANCE_COUNTS = 11,
      SEND_DIAGNOSTIC = 12,
      GET_PROFILER_CONFIG_LASTUPDATE = 13
    }
  
}
