/*
 * Defines one protocol-buffer message that describes a process: a numeric id, four text fields and
 * a CoreClr flag, numbered 1 to 6. Writing goes through InternalWriteTo and reading through
 * InternalMergeFrom, and CalculateSize mirrors the writer's choices field by field. A zero
 * ProcessId, an empty string or a false CoreClr is neither written nor copied during a merge.
 * Unrecognised tags are kept in _unknownFields and written back after the known fields.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace AlviRel.Agent.Communication.IPC.Proto
{
    /// <summary>
    /// The schema entry is at index 4 of MessagesReflection's message types.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ProfilerIdentityRequest : IMessage<ProfilerIdentityRequest>, IMessage, IEquatable<ProfilerIdentityRequest>, IDeepCloneable<ProfilerIdentityRequest>, IBufferMessage
    {
        private static readonly MessageParser<ProfilerIdentityRequest> _parser = new MessageParser<ProfilerIdentityRequest>(() => new ProfilerIdentityRequest());

        private UnknownFieldSet _unknownFields;

        public const int ProcessIdFieldNumber = 1;
        private int processId_;

        public const int ProcessNameFieldNumber = 2;
        /// <summary>
        /// String fields start as "" rather than null and the setters reject null, so the Length
        /// checks below never meet a null reference.
        /// </summary>
        private string processName_ = "";

        public const int AppPoolIdFieldNumber = 3;
        private string appPoolId_ = "";

        public const int CommandLineFieldNumber = 4;
        private string commandLine_ = "";

        public const int NodeNameEnvVarFieldNumber = 5;
        private string nodeNameEnvVar_ = "";

        public const int CoreClrFieldNumber = 6;
        private bool coreClr_;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<ProfilerIdentityRequest> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // The index must match this message's position in the descriptor's message list, or
            // reflection and JSON formatting would describe the wrong type.
            get { return MessagesReflection.Descriptor.MessageTypes[4]; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public ProfilerIdentityRequest()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public ProfilerIdentityRequest(ProfilerIdentityRequest other) : this()
        {
            processId_ = other.processId_;
            // Strings are immutable, so sharing the references still leaves the copy and the
            // source independent.
            processName_ = other.processName_;
            appPoolId_ = other.appPoolId_;
            commandLine_ = other.commandLine_;
            nodeNameEnvVar_ = other.nodeNameEnvVar_;
            coreClr_ = other.coreClr_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public ProfilerIdentityRequest Clone()
        {
            return new ProfilerIdentityRequest(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int ProcessId
        {
            get { return processId_; }
            set { processId_ = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string ProcessName
        {
            get { return processName_; }
            // ProtoPreconditions.CheckNotNull throws ArgumentNullException on null; to clear the
            // field, assign "".
            set { processName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string AppPoolId
        {
            get { return appPoolId_; }
            set { appPoolId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string CommandLine
        {
            get { return commandLine_; }
            set { commandLine_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string NodeNameEnvVar
        {
            get { return nodeNameEnvVar_; }
            set { nodeNameEnvVar_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool CoreClr
        {
            get { return coreClr_; }
            set { coreClr_ = value; }
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ProfilerIdentityRequest);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(ProfilerIdentityRequest other)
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
            // String != compares values ordinally, so names that differ only in case make the
            // messages unequal.
            if (ProcessName != other.ProcessName) return false;
            if (AppPoolId != other.AppPoolId) return false;
            if (CommandLine != other.CommandLine) return false;
            if (NodeNameEnvVar != other.NodeNameEnvVar) return false;
            if (CoreClr != other.CoreClr) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (ProcessId != 0) hash ^= ProcessId.GetHashCode();
            // Empty strings are left out of the hash, matching their absence from the wire.
            if (ProcessName.Length != 0) hash ^= ProcessName.GetHashCode();
            if (AppPoolId.Length != 0) hash ^= AppPoolId.GetHashCode();
            if (CommandLine.Length != 0) hash ^= CommandLine.GetHashCode();
            if (NodeNameEnvVar.Length != 0) hash ^= NodeNameEnvVar.GetHashCode();
            if (CoreClr) hash ^= CoreClr.GetHashCode();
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
            // WriteRawMessage calls back into InternalWriteTo, so changes to the wire layout
            // belong there.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (ProcessId != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ProcessId);
            }
            if (ProcessName.Length != 0)
            {
                // Tag 18 is field 2 with wire type 2 (2 << 3 | 2). Tags 26, 34 and 42 are fields 3
                // to 5 in the same form, and 48 is field 6 as a varint (6 << 3 | 0).
                output.WriteRawTag(18);
                output.WriteString(ProcessName);
            }
            if (AppPoolId.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(AppPoolId);
            }
            if (CommandLine.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(CommandLine);
            }
            if (NodeNameEnvVar.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(NodeNameEnvVar);
            }
            if (CoreClr)
            {
                output.WriteRawTag(48);
                output.WriteBool(CoreClr);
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
                size += 1 + CodedOutputStream.ComputeInt32Size(ProcessId);
            }
            if (ProcessName.Length != 0)
            {
                // ComputeStringSize counts the length prefix and the UTF-8 bytes: ProcessName
                // "abc" gives 1 + 3 = 4, and the tag byte makes 5. Characters outside ASCII take
                // more than one byte, so the count can exceed Length.
                size += 1 + CodedOutputStream.ComputeStringSize(ProcessName);
            }
            if (AppPoolId.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(AppPoolId);
            }
            if (CommandLine.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(CommandLine);
            }
            if (NodeNameEnvVar.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(NodeNameEnvVar);
            }
            if (CoreClr)
            {
                // A true bool is one tag byte and one value byte.
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(ProfilerIdentityRequest other)
        {
            if (other == null)
            {
                return;
            }
            // Only non-default values in other are taken, so a merge can fill fields in but never
            // reset one to 0, "" or false.
            if (other.ProcessId != 0)
            {
                ProcessId = other.ProcessId;
            }
            if (other.ProcessName.Length != 0)
            {
                ProcessName = other.ProcessName;
            }
            if (other.AppPoolId.Length != 0)
            {
                AppPoolId = other.AppPoolId;
            }
            if (other.CommandLine.Length != 0)
            {
                CommandLine = other.CommandLine;
            }
            if (other.NodeNameEnvVar.Length != 0)
            {
                NodeNameEnvVar = other.NodeNameEnvVar;
            }
            if (other.CoreClr)
            {
                CoreClr = other.CoreClr;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            // ReadRawMessage calls back into InternalMergeFrom; reading into an instance that
            // already has values overwrites only the fields present in the input.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group; returning stops this message's parse at
                // that point.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    // Anything not matched below goes to the unknown-field set instead of being
                    // read, including a known field number sent with a different wire type.
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        ProcessId = input.ReadInt32();
                        break;
                    case 18:
                        // ReadString decodes the length-prefixed bytes as UTF-8; if the tag
                        // repeats, the later value replaces the earlier one.
                        ProcessName = input.ReadString();
                        break;
                    case 26:
                        AppPoolId = input.ReadString();
                        break;
                    case 34:
                        CommandLine = input.ReadString();
                        break;
                    case 42:
                        NodeNameEnvVar = input.ReadString();
                        break;
                    case 48:
                        CoreClr = input.ReadBool();
                        break;
                }
            }
        }
    }
}
