/*
 * Holds a protobuf message that pairs an optional string key with a list of string values, and
 * converts it to and from the protobuf wire format. The key sits in a one-member oneof, so
 * keyOneofCase_ records whether it is set separately from its text. Key, HasKey, ClearKey and
 * ClearKeyOneof read or reset that pair together. Writes pass through WriteTo to InternalWriteTo,
 * reads pass through MergeFrom(CodedInputStream) to InternalMergeFrom, and CalculateSize has to
 * count the same bytes InternalWriteTo emits. Unrecognized fields are kept in _unknownFields and
 * written back unchanged.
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
    internal sealed class ExtendedProperty : IMessage<ExtendedProperty>
    , IDeepCloneable<ExtendedProperty>
    , IBufferMessage {
        /// <summary>
        /// Shared parser; the factory gives every parse a new, empty instance to fill.
        /// </summary>
        private static readonly pb::MessageParser<ExtendedProperty> _parser = new pb::MessageParser<ExtendedProperty>(() => new ExtendedProperty());
        /// <summary>
        /// Null until an unknown tag is parsed or merged in; the writing, sizing and hashing code
        /// checks for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<ExtendedProperty> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            // Index 8 is this type's position among the message types of the
            // NetVizAgentCommunication descriptor and must follow that order.
            get { return global::netvizagent.api.configuration.NetVizAgentCommunication.NetVizAgentCommunicationReflection.Descriptor.MessageTypes[8]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        global::Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        /// <summary>
        /// Tag 18 is field 2 with wire type 2; strings are never packed, so each value gets its own
        /// tag and length prefix.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_values_codec
            = pb::FieldCodec.ForString(18);
        private readonly global::Google.Protobuf.Collections.RepeatedField<string> values_ = new global::Google.Protobuf.Collections.RepeatedField<string>();

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtendedProperty() { }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtendedProperty(ExtendedProperty other) : this() {
            values_ = other.values_.Clone();
            // The key is copied only when the source has it set, so an unset key stays unset
            // instead of becoming "".
            switch (other.KeyOneofCase) {
                case KeyOneofOneofCase.Key:
                    Key = other.Key;
                    break;
            }

            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ExtendedProperty Clone() {
            return new ExtendedProperty(this);
        }

        /// <summary>Field number for the "key" field.</summary>
        public const int KeyFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Key {
            // An unset key reads as "", so callers that must tell "unset" from an empty key have
            // to check HasKey.
            get { return HasKey ? (string) keyOneof_ : ""; }
            set {
                // Null throws ArgumentNullException; any other value, including "", marks the key
                // as set and causes it to be written.
                keyOneof_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
                keyOneofCase_ = KeyOneofOneofCase.Key;
            }
        }
        /// <summary>Gets whether the "key" field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HasKey {
            get { return keyOneofCase_ == KeyOneofOneofCase.Key; }
        }
        /// <summary>Clears the value of the oneof if it's currently set to "key"</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearKey() {
            // Does nothing when the oneof does not hold the key. With a single member, this clears
            // the same state as ClearKeyOneof whenever a key is set.
            if (HasKey) {
                ClearKeyOneof();
            }
        }

        /// <summary>Field number for the "values" field.</summary>
        public const int ValuesFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Google.Protobuf.Collections.RepeatedField<string> Values {
            get { return values_; }
        }

        /// <summary>
        /// Holds the key text as object; it is meaningful only while keyOneofCase_ is Key, and the
        /// Key getter casts it back to string.
        /// </summary>
        private object keyOneof_;
        /// <summary>Enum of possible cases for the "key_oneof" oneof.</summary>
        public enum KeyOneofOneofCase {
            None = 0,
            Key = 1,
        }
        private KeyOneofOneofCase keyOneofCase_ = KeyOneofOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public KeyOneofOneofCase KeyOneofCase {
            get { return keyOneofCase_; }
        }

        /// <summary>Clears the value of the oneof if it's currently set to "key_oneof"</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearKeyOneof() {
            keyOneofCase_ = KeyOneofOneofCase.None;
            keyOneof_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as ExtendedProperty);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(ExtendedProperty other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Comparing Key alone cannot tell an unset key from one set to "", since both read as
            // ""; the KeyOneofCase check two lines down separates them.
            if (Key != other.Key) return false;
            // String lists are compared element by element and in order.
            if(!values_.Equals(other.values_)) return false;
            if (KeyOneofCase != other.KeyOneofCase) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // Mixing in the case value as well keeps hashing in line with Equals, which also
            // treats the case as part of the value.
            if (HasKey) hash ^= Key.GetHashCode();
            hash ^= values_.GetHashCode();
            hash ^= (int) keyOneofCase_;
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
            // The key is written only when set, as tag 10 (field 1, wire type 2) followed by its
            // length-prefixed UTF-8 text, so a key set to "" still costs two bytes.
            if (HasKey) {
                output.WriteRawTag(10);
                output.WriteString(Key);
            }
            values_.WriteTo(ref output, _repeated_values_codec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (HasKey) {
                // One byte for tag 10, plus the length prefix and UTF-8 bytes: Key "abc" gives 1 +
                // 1 + 3 = 5 bytes.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(Key);
            }
            // Counts a tag and length prefix for each value; for example, values "x" and "yz" give
            // 3 + 4 = 7 bytes.
            size += values_.CalculateSize(_repeated_values_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(ExtendedProperty other) {
            if (other == null) {
                return;
            }
            // Values are appended. A key set on other overwrites this one, while an unset key on
            // other leaves this key as it is.
            values_.Add(other.values_);
            switch (other.KeyOneofCase) {
                case KeyOneofOneofCase.Key:
                    Key = other.Key;
                    break;
            }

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
                // Wire type 4 ends a group; returning hands that tag back to the enclosing parser,
                // while a tag of 0 means input is exhausted.
                if ((tag & 7) == 4) {
                    return;
                }
                switch(tag) {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Each tag 10 overwrites the key through the setter, so the last
                        // occurrence wins and HasKey becomes true even for an empty string.
                        Key = input.ReadString();
                        break;
                    }
                    case 18: {
                        // Each tag 18 adds one string value, in the order read.
                        values_.AddEntriesFrom(ref input, _repeated_values_codec);
                        break;
                    }
                }
            }
        }

    }
}
