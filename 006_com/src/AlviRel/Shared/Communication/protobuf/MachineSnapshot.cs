/*
 * Protocol buffer message contracts, mapped with protobuf-net attributes, that describe machine
 * snapshots. A MachineSnapshotDataList holds MachineSnapshotData entries. Each entry pairs a
 * MachineSnapshotDataSummary (times, machine and record ids, CPU and memory figures, snapshot
 * kind, archive flag) with a MachineSnapshotContents. The contents carry a
 * DotNetMachineSnapshotState of per-process and per-application-pool entries, where pools list
 * their executing requests, next to a compression flag, a length and a byte array.
 * TestErrorMessage stands apart as a two-string message, and every class holds data only, leaving
 * all encoding and decoding to protobuf-net reading these attributes.
 */
namespace AlviRel.Shared.Communication.protobuf {

  /// <summary>
  /// The ProtoContract name is the message name protobuf-net uses when it emits a schema, but the
  /// wire format identifies members only by their ProtoMember numbers, so those numbers must stay
  /// fixed for existing peers to keep reading each other's messages.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TestErrorMessage")]
  internal class TestErrorMessage : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Starts empty rather than null to match the DefaultValue attribute, because protobuf-net
    /// skips writing a non-required member whose value equals its DefaultValue. An empty message is
    /// therefore not sent, and a reader that finds no field 1 keeps this initializer and reads back
    /// the same empty string.
    /// </summary>
    private string _errorMessage = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"errorMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string errorMessage {
      get { return _errorMessage; }
      set { _errorMessage = value; }
    }
    private string _errorDetails = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"errorDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string errorDetails {
      get { return _errorDetails; }
      set { _errorDetails = value; }
    }
    /// <summary>
    /// Holds fields whose numbers this class does not map, which protobuf-net keeps while reading
    /// so they can be written back out. GetExtensionObject creates the store only when
    /// createIfMissing is true, so a message without unknown fields never allocates one.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MachineSnapshotDataList")]
  internal class MachineSnapshotDataList : global::ProtoBuf.IExtensible {
    /// <summary>
    /// The list is readonly and has no setter, so protobuf-net fills it by appending each decoded
    /// repeated element to this instance. An empty list writes nothing, and a reader of such a
    /// message sees an empty list, never null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MachineSnapshotData> _machineSnapshotDataList = new global::System.Collections.Generic.List<MachineSnapshotData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"machineSnapshotDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MachineSnapshotData> machineSnapshotDataList {
      get { return _machineSnapshotDataList; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MachineSnapshotData")]
  internal class MachineSnapshotData : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Null by default, and a null nested message is not written, so a reader may find the summary
    /// (field 1) or the contents (field 2) still null and must check before use.
    /// </summary>
    private MachineSnapshotDataSummary _machineSnapshotDataSummary = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"machineSnapshotDataSummary", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MachineSnapshotDataSummary machineSnapshotDataSummary {
      get { return _machineSnapshotDataSummary; }
      set { _machineSnapshotDataSummary = value; }
    }
    private MachineSnapshotContents _machineSnapshotContents = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"machineSnapshotContents", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MachineSnapshotContents machineSnapshotContents {
      get { return _machineSnapshotContents; }
      set { _machineSnapshotContents = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MachineSnapshotContents")]
  internal class MachineSnapshotContents : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Written as a nested message under field 1. Nothing in this class ties it to isCompressed,
    /// originalLength and compressedData, so which of these members are filled is left to the code
    /// that builds the message.
    /// </summary>
    private DotNetMachineSnapshotState _dotNetMachineSnapshotState = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dotNetMachineSnapshotState", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public DotNetMachineSnapshotState dotNetMachineSnapshotState {
      get { return _dotNetMachineSnapshotState; }
      set { _dotNetMachineSnapshotState = value; }
    }
    private bool _isCompressed = default(bool);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isCompressed", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isCompressed {
      get { return _isCompressed; }
      set { _isCompressed = value; }
    }
    private int _originalLength = default(int);
    /// <summary>
    /// TwosComplement encodes the int as a plain varint. A length of 300 takes two bytes, while any
    /// negative value is sign-extended to 64 bits and takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"originalLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int originalLength {
      get { return _originalLength; }
      set { _originalLength = value; }
    }
    /// <summary>
    /// Stays null unless set, and a null array is omitted on the wire, so a reader gets null rather
    /// than an empty array when no bytes were sent.
    /// </summary>
    private byte[] _compressedData = null;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"compressedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] compressedData {
      get { return _compressedData; }
      set { _compressedData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetMachineSnapshotState")]
  internal class DotNetMachineSnapshotState : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Field 1 repeats once per process entry and field 2 once per pool entry. Both lists are
    /// appended to in wire order, so after decoding their order follows the order in which the
    /// sender added the entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DotNetProcessInformation> _processInfo = new global::System.Collections.Generic.List<DotNetProcessInformation>();
    [global::ProtoBuf.ProtoMember(1, Name=@"processInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DotNetProcessInformation> processInfo {
      get { return _processInfo; }
    }
  
    private readonly global::System.Collections.Generic.List<DotNetAppPoolInformation> _poolInfo = new global::System.Collections.Generic.List<DotNetAppPoolInformation>();
    [global::ProtoBuf.ProtoMember(2, Name=@"poolInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DotNetAppPoolInformation> poolInfo {
      get { return _poolInfo; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetProcessInformation")]
  internal class DotNetProcessInformation : global::ProtoBuf.IExtensible {
    /// <summary>
    /// A uint with TwosComplement maps to the protobuf uint32 varint, so every id from 0 to
    /// uint.MaxValue round-trips, with 0 itself omitted as the default.
    /// </summary>
    private uint _processId = default(uint);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint processId {
      get { return _processId; }
      set { _processId = value; }
    }
    private string _processName = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"processName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string processName {
      get { return _processName; }
      set { _processName = value; }
    }
    private string _description = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string description {
      get { return _description; }
      set { _description = value; }
    }
    /// <summary>
    /// ulong members use the uint64 varint form, in which a value below 128 takes one byte and
    /// ulong.MaxValue takes ten.
    /// </summary>
    private ulong _cpuUsage = default(ulong);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"cpuUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong cpuUsage {
      get { return _cpuUsage; }
      set { _cpuUsage = value; }
    }
    private ulong _memoryUsage = default(ulong);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"memoryUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong memoryUsage {
      get { return _memoryUsage; }
      set { _memoryUsage = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MachineSnapshotDataSummary")]
  internal class MachineSnapshotDataSummary : global::ProtoBuf.IExtensible {
    /// <summary>
    /// localStartTime, machineId, id and controllerTime are signed 64-bit varints. A value of 0
    /// equals the default and is not written, so a reader cannot tell an explicit 0 from a missing
    /// value.
    /// </summary>
    private long _localStartTime = default(long);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"localStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long localStartTime {
      get { return _localStartTime; }
      set { _localStartTime = value; }
    }
    private long _machineId = default(long);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"machineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long machineId {
      get { return _machineId; }
      set { _machineId = value; }
    }
    /// <summary>
    /// cpuUsage and memoryUsage are int here, unlike the ulong members of the same names on
    /// DotNetProcessInformation, so a process figure above int.MaxValue does not fit into a summary
    /// without narrowing.
    /// </summary>
    private int _cpuUsage = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cpuUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int cpuUsage {
      get { return _cpuUsage; }
      set { _cpuUsage = value; }
    }
    private int _memoryUsage = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"memoryUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int memoryUsage {
      get { return _memoryUsage; }
      set { _memoryUsage = value; }
    }
    /// <summary>
    /// Written as the enum's integer value. The initializer and DefaultValue must name the same
    /// member, because PERIODIC (0) is skipped when writing and restored from this initializer when
    /// reading. If the two differed, a PERIODIC snapshot would read back as whatever member the
    /// initializer names.
    /// </summary>
    private MachineSnapshotType _snapshotType = MachineSnapshotType.PERIODIC;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"snapshotType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(MachineSnapshotType.PERIODIC)]
    public MachineSnapshotType snapshotType {
      get { return _snapshotType; }
      set { _snapshotType = value; }
    }
    /// <summary>
    /// CPU is the default and is never sent, so a summary whose sender left this member alone reads
    /// back as CPU, the same as one set to CPU explicitly.
    /// </summary>
    private MachineSnapshotPolicyEventType _policyEventType = MachineSnapshotPolicyEventType.CPU;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"policyEventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(MachineSnapshotPolicyEventType.CPU)]
    public MachineSnapshotPolicyEventType policyEventType {
      get { return _policyEventType; }
      set { _policyEventType = value; }
    }
    private long _id = default(long);
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long id {
      get { return _id; }
      set { _id = value; }
    }
    private long _controllerTime = default(long);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"controllerTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long controllerTime {
      get { return _controllerTime; }
      set { _controllerTime = value; }
    }
    /// <summary>
    /// false is the default, so only summaries with archived set to true carry field 9.
    /// </summary>
    private bool _archived = default(bool);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool archived {
      get { return _archived; }
      set { _archived = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAppPoolInformation")]
  internal class DotNetAppPoolInformation : global::ProtoBuf.IExtensible {
    private string _name = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name {
      get { return _name; }
      set { _name = value; }
    }
    private ulong _requestsPerSec = default(ulong);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"requestsPerSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong requestsPerSec {
      get { return _requestsPerSec; }
      set { _requestsPerSec = value; }
    }
    private ulong _arrivalRate = default(ulong);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"arrivalRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong arrivalRate {
      get { return _arrivalRate; }
      set { _arrivalRate = value; }
    }
    private ulong _maxQueueItemAge = default(ulong);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"maxQueueItemAge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong maxQueueItemAge {
      get { return _maxQueueItemAge; }
      set { _maxQueueItemAge = value; }
    }
    /// <summary>
    /// Each executing request becomes a nested DotNetAppPoolRequest message under repeated field 5,
    /// and the list is appended to while reading, like the other repeated members.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DotNetAppPoolRequest> _executingRequests = new global::System.Collections.Generic.List<DotNetAppPoolRequest>();
    [global::ProtoBuf.ProtoMember(5, Name=@"executingRequests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DotNetAppPoolRequest> executingRequests {
      get { return _executingRequests; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAppPoolRequest")]
  internal class DotNetAppPoolRequest : global::ProtoBuf.IExtensible {
    private string _url = "";
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"url", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string url {
      get { return _url; }
      set { _url = value; }
    }
    private string _verb = "";
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"verb", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string verb {
      get { return _verb; }
      set { _verb = value; }
    }
    /// <summary>
    /// A signed int varint, so a negative elapsed value would take ten bytes on the wire.
    /// </summary>
    private int _timeElapsed = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timeElapsed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int timeElapsed {
      get { return _timeElapsed; }
      set { _timeElapsed = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Enum members travel as their numbers, so existing numbers must not change. PERIODIC is 0,
  /// which is what an unset snapshotType reads as.
  /// </summary>
  internal enum MachineSnapshotType {
    
    PERIODIC = 0,
    POLICY_VIOLATION = 1
  }
  
  /// <summary>
  /// CPU is 0 and so is the value an unset policyEventType reads as.
  /// </summary>
  internal enum MachineSnapshotPolicyEventType {
    
    CPU = 0,
    MEMORY = 1
  }
  
}
