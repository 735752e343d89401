/*
 * Declares the protobuf-net message contracts for request/response pairs sent over inter-process
 * communication: preparing logs for upload, turning instance counting on or off, and reading
 * instance counts, plus an argument message for asking when configuration last changed that
 * carries no fields. Each class pairs private backing fields with properties whose ProtoMember
 * tags, not their names, set the wire layout, so tag numbers and data formats must match the
 * peer's schema exactly. Each class also implements IExtensible, so fields with unknown tags are
 * kept rather than dropped when a newer peer sends them.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
    #pragma warning disable 1591, 0612
    /// <summary>
    /// Request asking the receiver to prepare logs for upload; both string fields are optional, and
    /// an unset field reads back as an empty string rather than null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PrepareLogsForUploadArgs")]
      internal sealed class PrepareLogsForUploadArgs : global::ProtoBuf.IExtensible
      {
        public PrepareLogsForUploadArgs() {}
        
        /// <summary>
        /// The empty-string initializer matches the DefaultValue attribute, so protobuf-net writes
        /// nothing for this field while it is empty, and a message without tag 1 deserializes back
        /// to "".
        /// </summary>
        private string _nodeName = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"nodeName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string nodeName
        {
          get { return _nodeName; }
          set { _nodeName = value; }
        }
        private string _appAgentIdentity = "";
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"appAgentIdentity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string appAgentIdentity
        {
          get { return _appAgentIdentity; }
          set { _appAgentIdentity = value; }
        }
        /// <summary>
        /// Holds unknown or extension fields for this instance; it stays null until
        /// ProtoBuf.Extensible creates it when asked with createIfMissing set to true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// Reply to PrepareLogsForUploadArgs; an absent tag 1 yields an empty path, so callers cannot
    /// tell a missing value from one that was sent empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PrepareLogsForUploadResponse")]
      internal sealed class PrepareLogsForUploadResponse : global::ProtoBuf.IExtensible
      {
        public PrepareLogsForUploadResponse() {}
        
        private string _pathToZipFile = "";
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"pathToZipFile", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string pathToZipFile
        {
          get { return _pathToZipFile; }
          set { _pathToZipFile = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// Request to enable or disable instance counting for one process; every field is optional, so
    /// an empty message means enable=false, processId=0 and version 0.0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlInstanceCountingArgs")]
      internal sealed class ControlInstanceCountingArgs : global::ProtoBuf.IExtensible
      {
        public ControlInstanceCountingArgs() {}
        
        private bool _enable = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"enable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool enable
        {
          get { return _enable; }
          set { _enable = value; }
        }
        private int _processId = default(int);
        /// <summary>
        /// ZigZag encodes as a protobuf sint32, so the peer must declare this field sint32; for
        /// example, 0 goes on the wire as 0, -1 as 1, 1 as 2 and 1234 as 2468, which keeps small
        /// negative values short.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int processId
        {
          get { return _processId; }
          set { _processId = value; }
        }
        private int _clrMajorVersion = default(int);
        /// <summary>
        /// The major and minor runtime versions are sent as two separate ZigZag integers under tags
        /// 3 and 4; with both fields at 0 nothing is written for either one.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"clrMajorVersion", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int clrMajorVersion
        {
          get { return _clrMajorVersion; }
          set { _clrMajorVersion = value; }
        }
        private int _clrMinorVersion = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"clrMinorVersion", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int clrMinorVersion
        {
          get { return _clrMinorVersion; }
          set { _clrMinorVersion = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// Reply to ControlInstanceCountingArgs that reports the resulting enabled state along with a
    /// text message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ControlInstanceCountingResponse")]
      internal sealed class ControlInstanceCountingResponse : global::ProtoBuf.IExtensible
      {
        public ControlInstanceCountingResponse() {}
        
        private bool _enabled = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool enabled
        {
          get { return _enabled; }
          set { _enabled = value; }
        }
        /// <summary>
        /// Empty by default and then left out of the output, so a reply that only carries the flag
        /// is sent without tag 2.
        /// </summary>
        private string _msg = "";
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string msg
        {
          get { return _msg; }
          set { _msg = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// One row of instance-count data, holding a class name with its shallow size and instance
    /// count as unsigned 64-bit values.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"InstanceInfo")]
      internal sealed class InstanceInfo : global::ProtoBuf.IExtensible
      {
        public InstanceInfo() {}
        
        private string _className = "";
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string className
        {
          get { return _className; }
          set { _className = value; }
        }
        /// <summary>
        /// Unsigned values sent as plain varints (TwosComplement), as the peer's uint64 fields for
        /// tags 2 and 3 are.
        /// </summary>
        private ulong _shallowSize = default(ulong);
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"shallowSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong shallowSize
        {
          get { return _shallowSize; }
          set { _shallowSize = value; }
        }
        private ulong _count = default(ulong);
        /// <summary>
        /// As a plain varint, a count of 300 is written as the two bytes 0xAC 0x02, and a count of
        /// 0 is not written at all because it equals the declared default.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong count
        {
          get { return _count; }
          set { _count = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// Request for instance counts from a given process; the architecture value travels next to the
    /// process id.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstanceCountsArgs")]
      internal sealed class GetInstanceCountsArgs : global::ProtoBuf.IExtensible
      {
        public GetInstanceCountsArgs() {}
        
        private int _processId = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int processId
        {
          get { return _processId; }
          set { _processId = value; }
        }
        private Architecture _architecture = default(Architecture);
        /// <summary>
        /// The enum is written with ZigZag encoding, so the peer must read tag 2 as a signed zigzag
        /// integer, and the default enum value is left out of the output.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"architecture", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(Architecture))]
        public Architecture architecture
        {
          get { return _architecture; }
          set { _architecture = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// Reply carrying the instance rows as a repeated field; an empty list writes no bytes, so an
    /// empty reply and a reply with no matches look the same on the wire.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetInstanceCountsResponse")]
      internal sealed class GetInstanceCountsResponse : global::ProtoBuf.IExtensible
      {
        public GetInstanceCountsResponse() {}
        
        /// <summary>
        /// The list is readonly and created up front, so it is never null; protobuf-net appends
        /// each decoded InstanceInfo to this existing list instead of replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<InstanceInfo> _instances = new global::System.Collections.Generic.List<InstanceInfo>();
        /// <summary>
        /// With no setter, tag 1 is read by adding items to the list, and each entry is written as
        /// its own length-delimited InstanceInfo submessage in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, Name=@"instances", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<InstanceInfo> instances
        {
          get { return _instances; }
        }
  
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
  
    /// <summary>
    /// A request with no fields, so it serializes to zero bytes; any fields a peer does send are
    /// kept only in the extension object.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GetConfigLastUpdatedArgs")]
      internal sealed class GetConfigLastUpdatedArgs : global::ProtoBuf.IExtensible
      {
        public GetConfigLastUpdatedArgs() {}
        
        private ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
      
    #pragma warning restore 1591, 0612
}
