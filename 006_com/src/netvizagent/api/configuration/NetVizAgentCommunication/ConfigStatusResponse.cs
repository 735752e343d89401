/*
 * Holds a protobuf message that carries a list of ConfigStatusMessage entries and a list of 64-bit
 * action ids, and converts it to and from the protobuf wire format. Writing goes through WriteTo,
 * which passes the message to the library's raw writer, and that writer calls InternalWriteTo.
 * Reading goes through MergeFrom(CodedInputStream) into InternalMergeFrom, which appends to both
 * lists. CalculateSize must count exactly the bytes InternalWriteTo emits. Fields the parser does
 * not recognize are kept in _unknownFields and written back out, so data from newer senders
 * survives a pass through this type.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using pb = global::Google.Protobuf;

namespace netvizagent.api.configuration.NetVizAgentCommunication
{
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ConfigStatusResponse : IMessage<ConfigStatusResponse>
    , IDeepCloneable<ConfigStatusResponse>
    , IBufferMessage {
        /// <summary>
        /// Shared parser; each parse starts from a fresh, empty instance built by the factory
        /// lambda.
        /// </summary>
        private static readonly pb::MessageParser<ConfigStatusResponse> _parser = new pb::MessageParser<ConfigStatusResponse>(() => new ConfigStatusResponse());
        /// <summary>
        /// Stays null until parsing meets an unrecognized tag or a merge brings some in; WriteTo,
        /// CalculateSize and GetHashCode check for null before using it.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<ConfigStatusResponse> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Index 7 selects this type by its position among the message types of the
            // NetVizAgentCommunication descriptor, so it stays correct only while that order is
            // unchanged.
            get { return global::netvizagent.api.configuration.NetVizAgentCommunication.NetVizAgentCommunicationReflection.Descriptor.MessageTypes[7]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        /// <summary>
        /// Tag 10 is (1 &lt;&lt; 3) | 2: field 1, length-delimited, so each status entry is written
        /// as its own tagged, length-prefixed submessage.
        /// </summary>
        private static readonly pb::FieldCodec<ConfigStatusMessage> _repeated_configStatus_codec
            = pb::FieldCodec.ForMessage(10, ConfigStatusMessage.Parser);
        // Represents the status of configured actions.
        private readonly global::Google.Protobuf.Collections.RepeatedField<ConfigStatusMessage> configStatus_ = new global::Google.Protobuf.Collections.RepeatedField<ConfigStatusMessage>();

        /// <summary>
        /// Tag 18 is field 2 with wire type 2, so the ids are written packed: one tag, one length,
        /// then the varints. For example, ids 1 and 300 give 18, length 3, then 0x01 and 0xAC 0x02.
        /// </summary>
        private static readonly pb::FieldCodec<ulong> _repeated_expiredConfigActionIds_codec
            = pb::FieldCodec.ForUInt64(18);
        // A list of action Ids for expired configurations.
        private readonly global::Google.Protobuf.Collections.RepeatedField<ulong> expiredConfigActionIds_ = new global::Google.Protobuf.Collections.RepeatedField<ulong>();

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ConfigStatusResponse() { }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ConfigStatusResponse(ConfigStatusResponse other) : this() {
            // RepeatedField.Clone copies the list and deep-clones message elements, so editing a
            // status entry in the copy does not touch the original.
            configStatus_ = other.configStatus_.Clone();
            expiredConfigActionIds_ = other.expiredConfigActionIds_.Clone();
            // UnknownFieldSet.Clone returns null for null, so an absent set stays absent.
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ConfigStatusResponse Clone() {
            return new ConfigStatusResponse(this);
        }

        /// <summary>Field number for the "config_status" field.</summary>
        public const int ConfigStatusFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<ConfigStatusMessage> ConfigStatus {
            // There is no setter; callers change the list in place, and because the field is
            // readonly the same list lives as long as the message.
            get { return configStatus_; }
        }

        /// <summary>Field number for the "expired_config_action_ids" field.</summary>
        public const int ExpiredConfigActionIdsFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<ulong> ExpiredConfigActionIds {
            get { return expiredConfigActionIds_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as ConfigStatusResponse);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ConfigStatusResponse other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // RepeatedField equality compares elements in order, so the same entries in a
            // different order count as unequal.
            if (!configStatus_.Equals(other.configStatus_)) return false;
            if (!expiredConfigActionIds_.Equals(other.expiredConfigActionIds_)) return false;
            // Static object.Equals treats two null sets as equal and a null set as unequal to a
            // non-null one.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            hash ^= configStatus_.GetHashCode();
            hash ^= expiredConfigActionIds_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            configStatus_.WriteTo(ref output, _repeated_configStatus_codec);
            expiredConfigActionIds_.WriteTo(ref output, _repeated_expiredConfigActionIds_codec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // The codec's tag makes this count the packed form for the ids. It must stay in step
            // with InternalWriteTo, or a length prefix written by an enclosing message would be
            // wrong.
            size += configStatus_.CalculateSize(_repeated_configStatus_codec);
            size += expiredConfigActionIds_.CalculateSize(_repeated_expiredConfigActionIds_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ConfigStatusResponse other) {
            if (other == null) {
                return;
            }
            // Merging appends rather than replaces: merging a message with two ids into one with
            // three leaves five.
            configStatus_.Add(other.configStatus_);
            expiredConfigActionIds_.Add(other.expiredConfigActionIds_);
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 is an end-group tag; returning leaves it for the enclosing group
                // parser, while ReadTag returning 0 marks the end of input.
                if ((tag & 7) == 4) {
                    return;
                }
                switch(tag) {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        configStatus_.AddEntriesFrom(ref input, _repeated_configStatus_codec);
                        break;
                    }
                    // Tag 18 is the packed form of field 2 and tag 16 the plain varint form. Both
                    // are accepted so peers writing either form can be read, and AddEntriesFrom
                    // handles each.
                    case 18:
                    case 16: {
                        expiredConfigActionIds_.AddEntriesFrom(ref input, _repeated_expiredConfigActionIds_codec);
                        break;
                    }
                }
            }
        }

    }
}
