/*
 * Protobuf-net data contracts describe a tree of machine snapshot messages plus two small test
 * messages, and hold no logic beyond storing fields. A MachineSnapshotDataList holds snapshots,
 * and each snapshot pairs a summary with contents. The contents carry a DotNetMachineSnapshotState
 * either inline or as a compressed byte array, and that state lists processes and application
 * pools, each pool listing its executing requests. Scalar fields marked with a DefaultValue are
 * left off the wire when they hold that value, and repeated fields are getter-only lists that
 * decoding appends to. Each class keeps unrecognized fields in an extension object, so they
 * survive a decode and re-encode.
 */
namespace AlviRel.Shared.Communication.protobuf
{

    /// <summary>
    /// A single optional int. With DefaultValue 0, a zero is treated as the default and may be left
    /// off the wire. A receiver then sees zero, so zero and absent cannot be told apart.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TestMessage")]
    internal class TestMessage : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1 is a varint: 300 goes out as the tag byte 0x08 followed by 0xAC 0x02, three
        /// bytes in all. A negative int is sign-extended to 64 bits and so always takes ten bytes
        /// after the tag.
        /// </summary>
        private int _testField;
        [global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"testField", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int TestField
        {
            get { return _testField; }
            set { _testField = value; }
        }
        /// <summary>
        /// Holds fields the decoder did not recognize, such as a field number this contract does
        /// not declare. It stays null until protobuf-net asks for it with createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// This is an explicit interface implementation, so the extension store is reachable only
        /// through IExtensible and is not a public member of the message.
        /// Extensible.GetExtensionObject creates the store in place through the ref when asked to.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Carries an error text and its details as two optional strings under fields 1 and 2.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"TestErrorMessage")]
    internal class TestErrorMessage : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both strings start as "" and carry DefaultValue(""), so an empty message reads back with
        /// empty strings rather than null.
        /// </summary>
        private string _errorMessage = "";
        /// <summary>
        /// Field 1 is length-prefixed UTF-8. A value equal to the DefaultValue is skipped on write,
        /// so an empty error text puts no bytes on the wire for this field, and a null assigned
        /// here is not written either.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"errorMessage", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// Follows the same rules as the error text, under field 2: a null set here stays null in
        /// this instance, but after a round trip the receiver reads back the initial empty string.
        /// </summary>
        private string _errorDetails = "";
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"errorDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ErrorDetails
        {
            get { return _errorDetails; }
            set { _errorDetails = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Wraps a repeated list of snapshots under field 1. The list is read-only and filled in place
    /// during deserialization. An empty list encodes to an empty message.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MachineSnapshotDataList")]
    internal class MachineSnapshotDataList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The reference is read-only, so the list object itself cannot be replaced. Deserializing
        /// into an instance that already holds snapshots adds to them rather than clearing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.MachineSnapshotData> _machineSnapshotDataList = new global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.MachineSnapshotData>();
        /// <summary>
        /// There is no DefaultValue here: each element is written as its own length-delimited field
        /// 1 entry, so three snapshots produce three tag-prefixed entries.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"machineSnapshotDataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.MachineSnapshotData> Snapshots
        {
            get { return _machineSnapshotDataList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// A snapshot pairs a summary (field 1) with optional contents (field 2). Either reference may
    /// be null after decoding when its field was not sent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MachineSnapshotData")]
    internal class MachineSnapshotData : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Field 1 is a nested message written with a length prefix, and DefaultValue(null) means
        /// only a non-null summary is encoded.
        /// </summary>
        private global::AlviRel.Shared.Communication.protobuf.MachineSnapshotDataSummary _machineSnapshotDataSummary;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"machineSnapshotDataSummary", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::AlviRel.Shared.Communication.protobuf.MachineSnapshotDataSummary Summary
        {
            get { return _machineSnapshotDataSummary; }
            set { _machineSnapshotDataSummary = value; }
        }
        /// <summary>
        /// Field 2 uses the same nested-message encoding, so readers have to handle a snapshot that
        /// has a summary but no contents.
        /// </summary>
        private global::AlviRel.Shared.Communication.protobuf.MachineSnapshotContents _machineSnapshotContents;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"machineSnapshotContents", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public global::AlviRel.Shared.Communication.protobuf.MachineSnapshotContents Contents
        {
            get { return _machineSnapshotContents; }
            set { _machineSnapshotContents = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// When IsCompressed is true, CompressedData holds the packed form and OriginalLength records
    /// the unpacked byte count for sizing the output. For example, 4096 bytes packed to 900 gives
    /// OriginalLength 4096 and a 900-byte array. When false, DotNetMachineSnapshotState carries the
    /// data directly.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MachineSnapshotContents")]
    internal class MachineSnapshotContents : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This is the uncompressed machine state under field 1. The contract itself does not
        /// choose between this and CompressedData; when both are set, both are written.
        /// </summary>
        private global::AlviRel.Shared.Communication.protobuf.DotNetMachineSnapshotState _dotNetMachineSnapshotState;
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"dotNetMachineSnapshotState", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::AlviRel.Shared.Communication.protobuf.DotNetMachineSnapshotState DotNetMachineSnapshotState
        {
            get { return _dotNetMachineSnapshotState; }
            set { _dotNetMachineSnapshotState = value; }
        }
        /// <summary>
        /// False is the default and is skipped on write, so only a true value puts a field 2 byte
        /// pair on the wire: tag 0x10, then value 0x01.
        /// </summary>
        private bool _isCompressed;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"isCompressed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool IsCompressed
        {
            get { return _isCompressed; }
            set { _isCompressed = value; }
        }
        /// <summary>
        /// Written as a varint under field 3 only when nonzero; for example, 4096 becomes 0x80 0x20
        /// after the tag 0x18.
        /// </summary>
        private int _originalLength;
        /// <summary>
        /// Zero is the default and is not distinguishable from an absent length.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"originalLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int OriginalLength
        {
            get { return _originalLength; }
            set { _originalLength = value; }
        }
        /// <summary>
        /// Null by default. A null array writes nothing for field 4.
        /// </summary>
        private byte[] _compressedData;
        /// <summary>
        /// Length-prefixed raw bytes under field 4. A 900-byte array costs the tag 0x22, two length
        /// bytes 0x84 0x07, then the 900 data bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"compressedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public byte[] CompressedData
        {
            get { return _compressedData; }
            set { _compressedData = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Per-machine state: one entry per process and one per application pool. Both lists are
    /// read-only and filled in place. Either may be empty.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DotNetMachineSnapshotState")]
    internal class DotNetMachineSnapshotState : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each process is written as its own field 1 entry in list order, and decoding keeps the
        /// order it was sent in while appending to whatever the list already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetProcessInformation> _processInfo = new global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetProcessInformation>();
        [global::ProtoBuf.ProtoMember(1, Name = @"processInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetProcessInformation> ProcessInfo
        {
            get { return _processInfo; }
        }

        /// <summary>
        /// Pools go under field 2. Even if process and pool entries are interleaved on the wire,
        /// each list receives only its own field's entries, in the order they arrive.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolInformation> _poolInfo = new global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolInformation>();
        [global::ProtoBuf.ProtoMember(2, Name = @"poolInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolInformation> PoolInfo
        {
            get { return _poolInfo; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// One process row: an id, a name, a description and two unsigned usage counters under fields 1
    /// to 5. All are optional, and each is skipped when it holds its default.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DotNetProcessInformation")]
    internal class DotNetProcessInformation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Encoded as a plain varint. Process id 0 matches the default and reads back the same as
        /// absent.
        /// </summary>
        private uint _processId;
        /// <summary>
        /// TwosComplement on a uint writes the value directly as a varint; for example, 4294967295
        /// takes five bytes after the tag.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"processId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint ProcessId
        {
            get { return _processId; }
            set { _processId = value; }
        }
        /// <summary>
        /// Both strings follow the empty-string default: an unnamed process sends nothing for
        /// fields 2 and 3 and decodes back to empty strings.
        /// </summary>
        private string _processName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"processName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ProcessName
        {
            get { return _processName; }
            set { _processName = value; }
        }
        private string _description = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        private ulong _cpuUsage;
        /// <summary>
        /// Unsigned 64-bit values use TwosComplement varint encoding. Values above long.MaxValue
        /// still round-trip as ulong, but take the full ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"cpuUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong CpuUsage
        {
            get { return _cpuUsage; }
            set { _cpuUsage = value; }
        }
        /// <summary>
        /// Uses the same encoding as CpuUsage, under field 5; for example, a value of 1048576 takes
        /// three bytes after the tag.
        /// </summary>
        private ulong _memoryUsage;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"memoryUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong MemoryUsage
        {
            get { return _memoryUsage; }
            set { _memoryUsage = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Summary header for one snapshot. Every numeric field defaults to 0, so a zero value is
    /// indistinguishable from one that was not sent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"MachineSnapshotDataSummary")]
    internal class MachineSnapshotDataSummary : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A signed 64-bit value with TwosComplement rather than ZigZag encoding, so any negative
        /// value costs ten bytes while small positive values stay short. The contract sets no unit
        /// or range for it.
        /// </summary>
        private long _localStartTime;
        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"localStartTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long LocalStartTime
        {
            get { return _localStartTime; }
            set { _localStartTime = value; }
        }
        /// <summary>
        /// Field 2 follows the same signed varint rules; a MachineId of 0 is skipped on write, so
        /// it cannot be sent as a real value.
        /// </summary>
        private long _machineId;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"machineId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long MachineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }
        /// <summary>
        /// This is int here, while the per-process cpuUsage and memoryUsage are ulong. Values
        /// copied between the two need range checks.
        /// </summary>
        private int _cpuUsage;
        /// <summary>
        /// A negative int here is sign-extended and written in ten bytes, the same as the long
        /// fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cpuUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int CpuUsage
        {
            get { return _cpuUsage; }
            set { _cpuUsage = value; }
        }
        private int _memoryUsage;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"memoryUsage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int MemoryUsage
        {
            get { return _memoryUsage; }
            set { _memoryUsage = value; }
        }
        /// <summary>
        /// Field 5 has no DefaultValue attribute, unlike the numeric fields beside it, so this enum
        /// value is always written.
        /// </summary>
        private global::AlviRel.Shared.Communication.protobuf.xx _snapshotType;
        /// <summary>
        /// Written under field 5 as the numeric value of its enum, in varint form. The setter
        /// stores whatever value it is given, without any range check.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"snapshotType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AlviRel.Shared.Communication.protobuf.xx SnapshotType
        {
            get { return _snapshotType; }
            set { _snapshotType = value; }
        }
        /// <summary>
        /// Field 6 likewise has no DefaultValue attribute, so it is always written.
        /// </summary>
        private global::AlviRel.Shared.Communication.protobuf.xo _policyEventType;
        /// <summary>
        /// Field 6 is written as the numeric value of its enum, in the same way as field 5.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"policyEventType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::AlviRel.Shared.Communication.protobuf.xo PolicyEventType
        {
            get { return _policyEventType; }
            set { _policyEventType = value; }
        }
        /// <summary>
        /// Field 7 follows the summary's default rule, so an Id of 0 leaves no trace in the encoded
        /// summary.
        /// </summary>
        private long _id;
        [global::System.ComponentModel.DefaultValue(default(long))]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Field 8 is a signed 64-bit varint, and nothing here ties it to LocalStartTime in unit or
        /// epoch.
        /// </summary>
        private long _controllerTime;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"controllerTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long ControllerTime
        {
            get { return _controllerTime; }
            set { _controllerTime = value; }
        }
        /// <summary>
        /// Field 9 is a bool that is skipped when false, so only archived summaries carry it on the
        /// wire.
        /// </summary>
        private bool _archived;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"archived", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool Archived
        {
            get { return _archived; }
            set { _archived = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Request statistics for one application pool. The three counters are unsigned and default to
    /// 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DotNetAppPoolInformation")]
    internal class DotNetAppPoolInformation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The pool name goes under field 1. An empty name is skipped on write, and the receiver
        /// reads it back as an empty string.
        /// </summary>
        private string _name = "";
        [global::System.ComponentModel.DefaultValue("")]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Field 2 is skipped when it is 0, and because it is unsigned the contract cannot carry a
        /// negative rate.
        /// </summary>
        private ulong _requestsPerSec;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"requestsPerSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong RequestsPerSec
        {
            get { return _requestsPerSec; }
            set { _requestsPerSec = value; }
        }
        /// <summary>
        /// ArrivalRate under field 3 follows the same unsigned, skip-on-zero rule.
        /// </summary>
        private ulong _arrivalRate;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"arrivalRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong ArrivalRate
        {
            get { return _arrivalRate; }
            set { _arrivalRate = value; }
        }
        /// <summary>
        /// Field 4 follows the same unsigned varint rule as the other counters, and the contract
        /// does not fix its time unit.
        /// </summary>
        private ulong _maxQueueItemAge;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"maxQueueItemAge", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong MaxQueueItemAge
        {
            get { return _maxQueueItemAge; }
            set { _maxQueueItemAge = value; }
        }
        /// <summary>
        /// The executing requests for this pool as a repeated field. The list is read-only and
        /// appended to on decode.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolRequest> _executingRequests = new global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolRequest>();
        /// <summary>
        /// Each request is its own length-delimited field 5 entry inside the pool's bytes, so
        /// requests always decode into the pool they were sent with.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"executingRequests", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::AlviRel.Shared.Communication.protobuf.DotNetAppPoolRequest> ExecutingRequests
        {
            get { return _executingRequests; }
        }

        /// <summary>
        /// As in every contract here, pool fields this side does not declare are kept here, so they
        /// survive this side decoding and re-encoding the pool.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

}
