/*
 * Defines two protocol-buffer messages for the IPC channel. One carries a list of
 * PerfCounterMetricDefinition entries; the other carries a process id, a 64-bit node id and a
 * flag. WriteTo, MergeFrom(CodedInputStream) and CalculateSize go through the Google.Protobuf
 * stream helpers, which hand off to each type's InternalWriteTo and InternalMergeFrom. A field at
 * its default value is skipped on write and does not overwrite on merge, so a message with every
 * field at default serializes to zero bytes. Tags the parser has no case for are kept in
 * _unknownFields and written back out, so a round trip preserves them.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace AlviRel.Agent.Communication.IPC.Proto
{
    /// <summary>
    /// Wraps a single repeated field; its schema entry sits at index 6 of the message types in
    /// MessagesReflection's descriptor.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    internal sealed class PerfCounterValuesArgs : IMessage<PerfCounterValuesArgs>, IMessage, IEquatable<PerfCounterValuesArgs>, IDeepCloneable<PerfCounterValuesArgs>, IBufferMessage
    {
        /// <summary>
        /// The factory makes a fresh empty instance for each parse, and the input is merged into
        /// it.
        /// </summary>
        private static readonly MessageParser<PerfCounterValuesArgs> _parser = new MessageParser<PerfCounterValuesArgs>(() => new PerfCounterValuesArgs());

        /// <summary>
        /// Holds wire fields this type has no case for; it stays null until one arrives, which is
        /// why every use is null-checked.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public const int DefinitionsFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2), the length-delimited form each
        /// nested definition uses; this one codec drives writing, sizing and reading.
        /// </summary>
        private static readonly FieldCodec<PerfCounterMetricDefinition> _repeated_definitions_codec = FieldCodec.ForMessage(10, PerfCounterMetricDefinition.Parser);
        /// <summary>
        /// Readonly and never null, so callers add to Definitions instead of replacing the list; an
        /// empty list writes nothing.
        /// </summary>
        private readonly RepeatedField<PerfCounterMetricDefinition> definitions_ = new RepeatedField<PerfCounterMetricDefinition>();

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<PerfCounterValuesArgs> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MessagesReflection.Descriptor.MessageTypes[6]; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public PerfCounterValuesArgs()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public PerfCounterValuesArgs(PerfCounterValuesArgs other) : this()
        {
            // Cloning the repeated field gives the copy its own list, so adding to one instance's
            // Definitions leaves the other unchanged.
            definitions_ = other.definitions_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public PerfCounterValuesArgs Clone()
        {
            return new PerfCounterValuesArgs(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public RepeatedField<PerfCounterMetricDefinition> Definitions
        {
            get { return definitions_; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as PerfCounterValuesArgs);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(PerfCounterValuesArgs other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Lists compare element by element in order, so the same definitions in a different
            // order make the messages unequal.
            if (!definitions_.Equals(other.definitions_)) return false;
            // The static object.Equals treats two null unknown-field sets as equal, so two
            // messages without unknown fields compare on Definitions alone.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the list hash and, when present, the unknown-field hash, so
            // messages equal under Equals get equal hashes.
            int hash = 1;
            hash ^= definitions_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Each definition is written as tag 10, a length prefix and the nested bytes; unknown
            // fields follow the known ones.
            definitions_.WriteTo(ref output, _repeated_definitions_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Must agree byte for byte with InternalWriteTo, because the size is used as the
            // length prefix when this message is nested or written delimited.
            size += definitions_.CalculateSize(_repeated_definitions_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(PerfCounterValuesArgs other)
        {
            if (other == null)
            {
                return;
            }
            // Appends rather than replaces: merging a message with two definitions into one that
            // already has two leaves four, duplicates included.
            definitions_.Add((IEnumerable<PerfCounterMetricDefinition>)other.definitions_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 is an end-group marker; returning here stops reading when this
                // message was parsed as a group inside an enclosing one.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        // Each tag-10 entry reads one length-delimited definition and appends it,
                        // so repeated occurrences on the wire accumulate in arrival order.
                        definitions_.AddEntriesFrom(ref input, _repeated_definitions_codec);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Three scalar fields numbered 1 to 3; the schema entry is at index 8 of MessagesReflection's
    /// message types.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    internal sealed class RegisterNodeArgs : IMessage<RegisterNodeArgs>, IMessage, IEquatable<RegisterNodeArgs>, IDeepCloneable<RegisterNodeArgs>, IBufferMessage
    {
        private static readonly MessageParser<RegisterNodeArgs> _parser = new MessageParser<RegisterNodeArgs>(() => new RegisterNodeArgs());

        private UnknownFieldSet _unknownFields;

        public const int ProcessIdFieldNumber = 1;
        private int processId_;

        public const int NodeIdFieldNumber = 2;
        private long nodeId_;

        public const int MarkHistoricalFieldNumber = 3;
        private bool markHistorical_;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<RegisterNodeArgs> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MessagesReflection.Descriptor.MessageTypes[8]; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public RegisterNodeArgs()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public RegisterNodeArgs(RegisterNodeArgs other) : this()
        {
            // All three fields are value types, so once the unknown fields are cloned the copy
            // shares nothing with the source.
            processId_ = other.processId_;
            nodeId_ = other.nodeId_;
            markHistorical_ = other.markHistorical_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public RegisterNodeArgs Clone()
        {
            return new RegisterNodeArgs(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int ProcessId
        {
            get { return processId_; }
            set { processId_ = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public long NodeId
        {
            get { return nodeId_; }
            set { nodeId_ = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool MarkHistorical
        {
            get { return markHistorical_; }
            set { markHistorical_ = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as RegisterNodeArgs);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(RegisterNodeArgs other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (ProcessId != other.ProcessId) return false;
            if (NodeId != other.NodeId) return false;
            if (MarkHistorical != other.MarkHistorical) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Default values (0, 0L, false) are left out of the hash, matching how they are left
            // out of the wire format.
            if (ProcessId != 0) hash ^= ProcessId.GetHashCode();
            if (NodeId != 0L) hash ^= NodeId.GetHashCode();
            if (MarkHistorical) hash ^= MarkHistorical.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Tag 8 is field 1 as a varint (1 << 3 | 0), and tags 16 and 24 below are fields 2 and
            // 3 in the same form. Zero is skipped, so a receiver cannot tell an explicit 0 from an
            // unset field.
            if (ProcessId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ProcessId);
            }
            if (NodeId != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(NodeId);
            }
            if (MarkHistorical)
            {
                output.WriteRawTag(24);
                output.WriteBool(MarkHistorical);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (ProcessId != 0)
            {
                // One byte for the tag plus the varint length. ProcessId 300 takes 2 bytes (0xAC
                // 0x02), giving 3; a negative ProcessId is sign-extended to 10 bytes, giving 11.
                size += 1 + CodedOutputStream.ComputeInt32Size(ProcessId);
            }
            if (NodeId != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(NodeId);
            }
            if (MarkHistorical)
            {
                // A true bool costs one tag byte plus one value byte; with ProcessId 300, NodeId 0
                // and MarkHistorical true the total is 3 + 0 + 2 = 5.
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(RegisterNodeArgs other)
        {
            if (other == null)
            {
                return;
            }
            // A zero or false in other never overwrites this instance, so a merge cannot clear
            // MarkHistorical back to false or reset an id to 0.
            if (other.ProcessId != 0)
            {
                ProcessId = other.ProcessId;
            }
            if (other.NodeId != 0L)
            {
                NodeId = other.NodeId;
            }
            if (other.MarkHistorical)
            {
                MarkHistorical = other.MarkHistorical;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    // If a tag appears more than once in the input, the last value read wins.
                    case 8:
                        ProcessId = input.ReadInt32();
                        break;
                    case 16:
                        NodeId = input.ReadInt64();
                        break;
                    case 24:
                        MarkHistorical = input.ReadBool();
                        break;
                }
            }
        }
    }
}
