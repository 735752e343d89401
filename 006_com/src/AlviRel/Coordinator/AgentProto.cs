/*
 * Defines two protocol-buffer message classes: one describes a single .NET process (id, name,
 * description, CPU and memory figures), and one summarizes a machine's resource usage at a point
 * in time, with snapshot and policy-event classification, an id, a controller timestamp and an
 * archived flag. Each class follows the same path. Parser creates empty instances and fills them
 * through MergeFrom(CodedInputStream), which hands control to InternalMergeFrom to decode tag by
 * tag. WriteTo hands control to InternalWriteTo, and CalculateSize must predict exactly the bytes
 * that method emits. Fields left at their default (zero, empty string, first enum member, false)
 * are never written, never hashed and never copied by MergeFrom(other), while unrecognised tags
 * are kept so they survive a read-write round trip.
 */
namespace AlviRel.Coordinator
{
    using Google.Protobuf;
    using Google.Protobuf.Collections;
    using Google.Protobuf.Reflection;
    using pb = global::Google.Protobuf;
    using pbc = global::Google.Protobuf.Collections;
    using pbr = global::Google.Protobuf.Reflection;
    using scg = global::System.Collections.Generic;

    #region Messages
    /// <summary>
    /// .NET Process Information
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    internal sealed class DotNetProcessInformation : pb::IMessage<DotNetProcessInformation>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser for the type; its factory lambda gives every parse a fresh empty instance,
        /// so parsed messages never share field state.
        /// </summary>
        private static readonly pb::MessageParser<DotNetProcessInformation> _parser = new pb::MessageParser<DotNetProcessInformation>(() => new DotNetProcessInformation());
        /// <summary>
        /// Holds fields read from the wire whose tags matched no known case; it stays null until
        /// the first such field appears, which is why each user checks for null before writing,
        /// sizing or hashing it.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<DotNetProcessInformation> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Looks up the schema entry at index 6 of AgentApiReflection's message list; ToString
            // through JsonFormatter and other reflection use go through this descriptor, so the
            // index has to point at this message's definition.
            get { return global::AlviRel.Coordinator.AgentApiReflection.Descriptor.MessageTypes[6]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DotNetProcessInformation() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DotNetProcessInformation(DotNetProcessInformation other) : this() {
            // Every known field is a value type or an immutable string, so plain assignment gives
            // an independent copy; only the unknown-field set is cloned, so later merges into one
            // message do not show up in the other.
            processId_ = other.processId_;
            processName_ = other.processName_;
            description_ = other.description_;
            cpuUsage_ = other.cpuUsage_;
            memoryUsage_ = other.memoryUsage_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DotNetProcessInformation Clone() {
            return new DotNetProcessInformation(this);
        }

        /// <summary>Field number for the "processId" field.</summary>
        public const int ProcessIdFieldNumber = 1;
        /// <summary>
        /// Zero is both the default and the unset value: a ProcessId of 0 is never serialized and
        /// reads back as 0.
        /// </summary>
        private uint processId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint ProcessId {
            get { return processId_; }
            set {
                processId_ = value;
            }
        }

        /// <summary>Field number for the "processName" field.</summary>
        public const int ProcessNameFieldNumber = 2;
        private string processName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string ProcessName {
            get { return processName_; }
            set {
                // CheckNotNull rejects null with ArgumentNullException, keeping the non-null
                // invariant that the Length checks in hashing, writing, sizing and merging rely
                // on.
                processName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "description" field.</summary>
        public const int DescriptionFieldNumber = 3;
        private string description_ = "";
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Description {
            get { return description_; }
            set {
                description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "cpuUsage" field.</summary>
        public const int CpuUsageFieldNumber = 4;
        /// <summary>
        /// Encoded as an unsigned varint, so values up to 127 take one byte and the largest ulong
        /// takes ten.
        /// </summary>
        private ulong cpuUsage_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong CpuUsage {
            get { return cpuUsage_; }
            set {
                cpuUsage_ = value;
            }
        }

        /// <summary>Field number for the "memoryUsage" field.</summary>
        public const int MemoryUsageFieldNumber = 5;
        private ulong memoryUsage_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong MemoryUsage {
            get { return memoryUsage_; }
            set {
                memoryUsage_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // Any object that is not a DotNetProcessInformation becomes null through the as cast
            // and so compares unequal.
            return Equals(other as DotNetProcessInformation);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DotNetProcessInformation other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Strings compare by value with !=, so two distinct string instances holding the same
            // text count as equal.
            if (ProcessId != other.ProcessId) return false;
            if (ProcessName != other.ProcessName) return false;
            if (Description != other.Description) return false;
            if (CpuUsage != other.CpuUsage) return false;
            if (MemoryUsage != other.MemoryUsage) return false;
            // Unknown fields take part too: two messages with identical known fields differ if
            // only one of them carried an unrecognised tag.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Starts from 1 and XORs in only non-default fields, so a message with every field at
            // its default and no unknown fields hashes to 1, and equal messages produce equal
            // hashes.
            int hash = 1;
            if (ProcessId != 0) hash ^= ProcessId.GetHashCode();
            if (ProcessName.Length != 0) hash ^= ProcessName.GetHashCode();
            if (Description.Length != 0) hash ^= Description.GetHashCode();
            if (CpuUsage != 0) hash ^= CpuUsage.GetHashCode();
            if (MemoryUsage != 0) hash ^= MemoryUsage.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Renders the message as diagnostic JSON through the descriptor; the DebuggerDisplay
            // attribute on the class shows this text.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Delegates to the buffer-based writer, which ends up in InternalWriteTo below.
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Each tag is the field number shifted left three bits plus the wire type: field 1 as a
          // varint gives (1 << 3) | 0 = 8, and field 2 as length-delimited gives (2 << 3) | 2 =
          // 18. Fields are emitted in ascending number and only when non-default.
          if (ProcessId != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(ProcessId);
          }
          if (ProcessName.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(ProcessName);
          }
          if (Description.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Description);
          }
          if (CpuUsage != 0UL) {
            output.WriteRawTag(32);
            output.WriteUInt64(CpuUsage);
          }
          if (MemoryUsage != 0UL) {
            output.WriteRawTag(40);
            output.WriteUInt64(MemoryUsage);
          }
          // Unknown fields are appended after the known ones, so data from fields this class does
          // not define is passed on unchanged.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // Must agree byte for byte with InternalWriteTo, since the library uses it to size
            // buffers and length prefixes. The leading 1 in each term is the tag, which fits one
            // byte because every field number here is below 16.
            int size = 0;
            if (ProcessId != 0) {
                // Example: ProcessId 300 needs a two-byte varint, so the field costs 1 + 2 = 3
                // bytes.
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ProcessId);
            }
            if (ProcessName.Length != 0) {
                // ComputeStringSize includes the length prefix and counts UTF-8 bytes: a
                // five-character ASCII name adds 1 + 1 + 5 = 7 bytes.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ProcessName);
            }
            if (Description.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
            }
            if (CpuUsage != 0UL) {
                // Varint size grows with magnitude, from 1 byte for values below 128 up to 10
                // bytes for values at or above 2^63.
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(CpuUsage);
            }
            if (MemoryUsage != 0UL) {
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MemoryUsage);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DotNetProcessInformation other) {
            // Merging from null is a no-op rather than an error.
            if (other == null) {
                return;
            }
            // Only non-default values overwrite, so MergeFrom can set fields but never reset one
            // back to zero or empty; a field has to be cleared by assigning it directly.
            if (other.ProcessId != 0) {
                ProcessId = other.ProcessId;
            }
            if (other.ProcessName.Length != 0) {
                ProcessName = other.ProcessName;
            }
            if (other.Description.Length != 0) {
                Description = other.Description;
            }
            if (other.CpuUsage != 0UL) {
                CpuUsage = other.CpuUsage;
            }
            if (other.MemoryUsage != 0UL) {
                MemoryUsage = other.MemoryUsage;
            }
            // Unknown fields from both messages accumulate instead of one set replacing the other.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Fields already set stay as they are unless the input carries them again; in that case
          // the later value wins.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop.
          while ((tag = input.ReadTag()) != 0) {
          // Wire type 4 closes a group; returning here hands control back to the reader that
          // opened it.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                // A tag matching no case is stored as an unknown field instead of failing the
                // parse. This includes a known field number sent with another wire type, such as
                // field 2 as a varint, which arrives as tag 16.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                ProcessId = input.ReadUInt32();
                break;
              }
              case 18: {
                // A second occurrence of the same tag simply overwrites the earlier value.
                ProcessName = input.ReadString();
                break;
              }
              case 26: {
                Description = input.ReadString();
                break;
              }
              case 32: {
                CpuUsage = input.ReadUInt64();
                break;
              }
              case 40: {
                MemoryUsage = input.ReadUInt64();
                break;
              }
            }
          }
        }
    }

    /// <summary>
    /// Represents the low level summarized system usage at some point in time.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    internal sealed class MachineSnapshotDataSummary : pb::IMessage<MachineSnapshotDataSummary>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Same pattern as the process message: one static parser that builds an empty instance for
        /// each parse.
        /// </summary>
        private static readonly pb::MessageParser<MachineSnapshotDataSummary> _parser = new pb::MessageParser<MachineSnapshotDataSummary>(() => new MachineSnapshotDataSummary());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<MachineSnapshotDataSummary> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Index 7 in the same reflection list, directly after the process message at index 6.
            get { return global::AlviRel.Coordinator.AgentApiReflection.Descriptor.MessageTypes[7]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MachineSnapshotDataSummary() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MachineSnapshotDataSummary(MachineSnapshotDataSummary other) : this() {
            // Enum and bool fields copy by value like the numeric ones, so the copy is fully
            // independent once the unknown fields are cloned.
            localStartTime_ = other.localStartTime_;
            machineId_ = other.machineId_;
            cpuUsage_ = other.cpuUsage_;
            memoryUsage_ = other.memoryUsage_;
            snapshotType_ = other.snapshotType_;
            policyEventType_ = other.policyEventType_;
            id_ = other.id_;
            controllerTime_ = other.controllerTime_;
            archived_ = other.archived_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MachineSnapshotDataSummary Clone() {
            return new MachineSnapshotDataSummary(this);
        }

        /// <summary>Field number for the "localStartTime" field.</summary>
        public const int LocalStartTimeFieldNumber = 1;
        /// <summary>
        /// Signed int64 varint: a negative value is sign-extended and always takes ten bytes on the
        /// wire.
        /// </summary>
        private long localStartTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long LocalStartTime {
            get { return localStartTime_; }
            set {
                localStartTime_ = value;
            }
        }

        /// <summary>Field number for the "machineId" field.</summary>
        public const int MachineIdFieldNumber = 2;
        private long machineId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long MachineId {
            get { return machineId_; }
            set {
                machineId_ = value;
            }
        }

        /// <summary>Field number for the "cpuUsage" field.</summary>
        public const int CpuUsageFieldNumber = 3;
        /// <summary>
        /// An int32 is written as the varint of its 64-bit sign extension, so a CpuUsage of -1
        /// costs 1 + 10 = 11 bytes, while values from 0 to 127 cost 1 + 1.
        /// </summary>
        private int cpuUsage_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CpuUsage {
            get { return cpuUsage_; }
            set {
                cpuUsage_ = value;
            }
        }

        /// <summary>Field number for the "memoryUsage" field.</summary>
        public const int MemoryUsageFieldNumber = 4;
        private int memoryUsage_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int MemoryUsage {
            get { return memoryUsage_; }
            set {
                memoryUsage_ = value;
            }
        }

        /// <summary>Field number for the "snapshotType" field.</summary>
        public const int SnapshotTypeFieldNumber = 5;
        /// <summary>
        /// Starts at MACHINE_SNAPSHOT_TYPE_UNKNOWN, which the methods below treat as unset, so it
        /// is never written or copied by a merge.
        /// </summary>
        private global::AlviRel.Coordinator.MachineSnapshotType snapshotType_ = global::AlviRel.Coordinator.MachineSnapshotType.MACHINE_SNAPSHOT_TYPE_UNKNOWN;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::AlviRel.Coordinator.MachineSnapshotType SnapshotType {
            get { return snapshotType_; }
            set {
                snapshotType_ = value;
            }
        }

        /// <summary>Field number for the "policyEventType" field.</summary>
        public const int PolicyEventTypeFieldNumber = 6;
        /// <summary>
        /// MO_NONE plays the same unset role for the policy-event field.
        /// </summary>
        private global::AlviRel.Coordinator.MachineSnapshotPolicyEventType policyEventType_ = global::AlviRel.Coordinator.MachineSnapshotPolicyEventType.MO_NONE;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::AlviRel.Coordinator.MachineSnapshotPolicyEventType PolicyEventType {
            get { return policyEventType_; }
            set {
                policyEventType_ = value;
            }
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 7;
        private long id_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Id {
            get { return id_; }
            set {
                id_ = value;
            }
        }

        /// <summary>Field number for the "controllerTime" field.</summary>
        public const int ControllerTimeFieldNumber = 8;
        private long controllerTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long ControllerTime {
            get { return controllerTime_; }
            set {
                controllerTime_ = value;
            }
        }

        /// <summary>Field number for the "archived" field.</summary>
        public const int ArchivedFieldNumber = 9;
        /// <summary>
        /// false is the unset value; true is written as tag 72 followed by a single byte.
        /// </summary>
        private bool archived_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Archived {
            get { return archived_; }
            set {
                archived_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as MachineSnapshotDataSummary);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(MachineSnapshotDataSummary other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (LocalStartTime != other.LocalStartTime) return false;
            if (MachineId != other.MachineId) return false;
            if (CpuUsage != other.CpuUsage) return false;
            if (MemoryUsage != other.MemoryUsage) return false;
            // Enums compare by numeric value, including values outside the declared members.
            if (SnapshotType != other.SnapshotType) return false;
            if (PolicyEventType != other.PolicyEventType) return false;
            if (Id != other.Id) return false;
            if (ControllerTime != other.ControllerTime) return false;
            if (Archived != other.Archived) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (LocalStartTime != 0L) hash ^= LocalStartTime.GetHashCode();
            if (MachineId != 0L) hash ^= MachineId.GetHashCode();
            if (CpuUsage != 0) hash ^= CpuUsage.GetHashCode();
            if (MemoryUsage != 0) hash ^= MemoryUsage.GetHashCode();
            // Enum fields enter the hash only when they differ from their unset member.
            if (SnapshotType != global::AlviRel.Coordinator.MachineSnapshotType.MACHINE_SNAPSHOT_TYPE_UNKNOWN) hash ^= SnapshotType.GetHashCode();
            if (PolicyEventType != global::AlviRel.Coordinator.MachineSnapshotPolicyEventType.MO_NONE) hash ^= PolicyEventType.GetHashCode();
            if (Id != 0L) hash ^= Id.GetHashCode();
            if (ControllerTime != 0L) hash ^= ControllerTime.GetHashCode();
            if (Archived != false) hash ^= Archived.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tags run 8, 16, 24 and so on up to 72: field numbers 1 to 9, each shifted by three
          // with wire type 0, because every field in this message is a varint.
          if (LocalStartTime != 0L) {
            output.WriteRawTag(8);
            output.WriteInt64(LocalStartTime);
          }
          if (MachineId != 0L) {
            output.WriteRawTag(16);
            output.WriteInt64(MachineId);
          }
          if (CpuUsage != 0) {
            output.WriteRawTag(24);
            output.WriteInt32(CpuUsage);
          }
          if (MemoryUsage != 0) {
            output.WriteRawTag(32);
            output.WriteInt32(MemoryUsage);
          }
          if (SnapshotType != global::AlviRel.Coordinator.MachineSnapshotType.MACHINE_SNAPSHOT_TYPE_UNKNOWN) {
            output.WriteRawTag(40);
            // The enum is written through its int value, so an undeclared number held in the field
            // round-trips unchanged.
            output.WriteEnum((int) SnapshotType);
          }
          if (PolicyEventType != global::AlviRel.Coordinator.MachineSnapshotPolicyEventType.MO_NONE) {
            output.WriteRawTag(48);
            output.WriteEnum((int) PolicyEventType);
          }
          if (Id != 0L) {
            output.WriteRawTag(56);
            output.WriteInt64(Id);
          }
          if (ControllerTime != 0L) {
            output.WriteRawTag(64);
            output.WriteInt64(ControllerTime);
          }
          if (Archived != false) {
            output.WriteRawTag(72);
            output.WriteBool(Archived);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // Mirrors InternalWriteTo. A message with only Archived set sizes to 2 bytes, and one
            // with all defaults and no unknown fields sizes to 0, giving an empty payload.
            int size = 0;
            if (LocalStartTime != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(LocalStartTime);
            }
            if (MachineId != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(MachineId);
            }
            if (CpuUsage != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(CpuUsage);
            }
            if (MemoryUsage != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(MemoryUsage);
            }
            if (SnapshotType != global::AlviRel.Coordinator.MachineSnapshotType.MACHINE_SNAPSHOT_TYPE_UNKNOWN) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SnapshotType);
            }
            if (PolicyEventType != global::AlviRel.Coordinator.MachineSnapshotPolicyEventType.MO_NONE) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PolicyEventType);
            }
            if (Id != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(Id);
            }
            if (ControllerTime != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(ControllerTime);
            }
            if (Archived != false) {
                // One tag byte plus one byte for the bool varint.
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(MachineSnapshotDataSummary other) {
            if (other == null) {
                return;
            }
            // As in the process message, only non-default values are copied, so merging in a
            // summary whose Archived is false cannot clear an Archived of true that is already
            // set.
            if (other.LocalStartTime != 0L) {
                LocalStartTime = other.LocalStartTime;
            }
            if (other.MachineId != 0L) {
                MachineId = other.MachineId;
            }
            if (other.CpuUsage != 0) {
                CpuUsage = other.CpuUsage;
            }
            if (other.MemoryUsage != 0) {
                MemoryUsage = other.MemoryUsage;
            }
            if (other.SnapshotType != global::AlviRel.Coordinator.MachineSnapshotType.MACHINE_SNAPSHOT_TYPE_UNKNOWN) {
                SnapshotType = other.SnapshotType;
            }
            if (other.PolicyEventType != global::AlviRel.Coordinator.MachineSnapshotPolicyEventType.MO_NONE) {
                PolicyEventType = other.PolicyEventType;
            }
            if (other.Id != 0L) {
                Id = other.Id;
            }
            if (other.ControllerTime != 0L) {
                ControllerTime = other.ControllerTime;
            }
            if (other.Archived != false) {
                Archived = other.Archived;
            }
            // Unknown fields from both sides accumulate.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Same delegation as in the process message, ending in InternalMergeFrom below.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          // The switch matches the exact tag value, so both field number and wire type must agree
          // for a known field to be decoded; fields may arrive in any order.
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                LocalStartTime = input.ReadInt64();
                break;
              }
              case 16: {
                MachineId = input.ReadInt64();
                break;
              }
              case 24: {
                CpuUsage = input.ReadInt32();
                break;
              }
              case 32: {
                MemoryUsage = input.ReadInt32();
                break;
              }
              case 40: {
                // ReadEnum yields a raw int that is cast without a range check, so an undeclared
                // number is kept in the field rather than moved to the unknown fields.
                SnapshotType = (global::AlviRel.Coordinator.MachineSnapshotType) input.ReadEnum();
                break;
              }
              case 48: {
                PolicyEventType = (global::AlviRel.Coordinator.MachineSnapshotPolicyEventType) input.ReadEnum();
                break;
              }
              case 56: {
                Id = input.ReadInt64();
                break;
              }
              case 64: {
                ControllerTime = input.ReadInt64();
                break;
              }
              case 72: {
                // ReadBool treats any non-zero varint as true.
                Archived = input.ReadBool();
                break;
              }
            }
          }
        }
    }

    #endregion

}
