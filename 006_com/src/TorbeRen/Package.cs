/*
 * Defines a protobuf message with one string field (`JarPath`) and two repeated string fields
 * (`ManifestList`, `PomList`), built on the Google.Protobuf buffer APIs. Writing runs `WriteTo` →
 * `CodedOutputStream.WriteRawMessage` → `InternalWriteTo`. Reading runs
 * `MergeFrom(CodedInputStream)` → `ReadRawMessage` → `InternalMergeFrom`, and `Parser` supplies
 * empty instances for the library to fill. `CalculateSize` must count exactly the bytes
 * `InternalWriteTo` emits, field for field, because the library sizes output from it. Fields with
 * unrecognized tags are kept in `_unknownFields` and written back out, so they survive a
 * parse-and-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TorbeRen
{
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    internal sealed class Package : pb::IMessage<Package>, pb::IBufferMessage
    {
        /// <summary>Field number for the "jar_path" field.</summary>
        public const int JarPathFieldNumber = 1;
        /// <summary>
        /// Starts as the proto3 default of empty, and the setter rejects null, so `JarPath.Length`
        /// can be read below without a null test.
        /// </summary>
        private string jarPath_ = "";
        /// <summary>Field number for the "manifest_list" field.</summary>
        public const int ManifestListFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 with wire type 2 (length-delimited): (2 &lt;&lt; 3) | 2 = 18. Each
        /// list element is written as its own tagged string.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_manifestList_codec
            = pb::FieldCodec.ForString(18);
        /// <summary>
        /// Readonly and exposed only through a getter, so callers change its contents in place;
        /// `MergeFrom` appends to it rather than replacing it.
        /// </summary>
        private readonly pbc::RepeatedField<string> manifestList_ = new pbc::RepeatedField<string>();
        /// <summary>Field number for the "pom_list" field.</summary>
        public const int PomListFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3, length-delimited: (3 &lt;&lt; 3) | 2 = 26.
        /// </summary>
        private static readonly pb::FieldCodec<string> _repeated_pomList_codec
            = pb::FieldCodec.ForString(26);
        private readonly pbc::RepeatedField<string> pomList_ = new pbc::RepeatedField<string>();
        /// <summary>
        /// Holds fields read from the wire whose tag matches no case in `InternalMergeFrom`; it
        /// stays null until one arrives, which is why each use checks for null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Package()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Package(Package other) : this()
        {
            // Strings are immutable, so sharing the path is harmless. The lists and unknown fields
            // are cloned so that edits to the copy do not show up in the source message.
            jarPath_ = other.jarPath_;
            manifestList_ = other.manifestList_.Clone();
            pomList_ = other.pomList_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Package Clone()
        {
            return new Package(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string JarPath
        {
            get { return jarPath_; }
            set
            {
                // Null throws `ArgumentNullException`; to clear the field, assign an empty string,
                // which also keeps it off the wire.
                jarPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> ManifestList
        {
            // No setter exists; callers add to or clear the returned list itself.
            get { return manifestList_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> PomList
        {
            get { return pomList_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Package);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Package other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The path is compared as a string, the lists element by element in order, and the
            // unknown fields through static `Equals`, so two null sets count as equal.
            if (JarPath != other.JarPath) return false;
            if (!manifestList_.Equals(other.manifestList_)) return false;
            if (!pomList_.Equals(other.pomList_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // An empty path adds nothing to the hash, matching how an empty path is left out of
            // the serialized form.
            if (JarPath.Length != 0) hash ^= JarPath.GetHashCode();
            hash ^= manifestList_.GetHashCode();
            hash ^= pomList_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces a JSON rendering for diagnostics; the `DebuggerDisplay` attribute on the
            // class shows this same string.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // The stream calls back into `InternalWriteTo` through its write context.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Proto3 leaves out a scalar holding its default, so an empty path writes no bytes.
            // Tag 10 is (1 << 3) | 2.
            if (JarPath.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(JarPath);
            }
            // Fields go out in number order, 1, 2, 3, and then any unknown fields, so that parsed
            // input is reproduced.
            manifestList_.WriteTo(ref output, _repeated_manifestList_codec);
            pomList_.WriteTo(ref output, _repeated_pomList_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (JarPath.Length != 0)
            {
                // One byte for tag 10 plus the length prefix and the UTF-8 bytes; for "a.jar" that
                // is 1 + 1 + 5 = 7.
                size += 1 + pb::CodedOutputStream.ComputeStringSize(JarPath);
            }
            // The codec counts one tag byte plus a length-prefixed string for every element; an
            // empty list adds 0.
            size += ManifestList.CalculateSize(_repeated_manifestList_codec);
            size += PomList.CalculateSize(_repeated_pomList_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Package other)
        {
            if (other == null)
            {
                return;
            }
            // Only a non-empty path overwrites, so merging a message without a path keeps the
            // current one. Lists are appended, so merging ["b"] into ["a"] gives ["a", "b"].
            if (other.JarPath.Length != 0)
            {
                JarPath = other.JarPath;
            }
            manifestList_.Add(other.manifestList_);
            pomList_.Add(other.pomList_);
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // `ReadTag` returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks a group's end; returning here hands control back to the caller
                // that opened the group.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Any tag not matched below lands here, including a known field number
                        // sent with an unexpected wire type.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        {
                            // If field 1 appears more than once, each read overwrites the last, so
                            // the final value wins.
                            JarPath = input.ReadString();
                            break;
                        }
                    case 18:
                        {
                            // Each occurrence of tag 18 adds its entries to the list rather than
                            // replacing it.
                            manifestList_.AddEntriesFrom(ref input, _repeated_manifestList_codec);
                            break;
                        }
                    case 26:
                        {
                            pomList_.AddEntriesFrom(ref input, _repeated_pomList_codec);
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// The factory gives the parser an empty `Package`, which parsing then fills through
        /// `MergeFrom`.
        /// </summary>
        private static readonly pb::MessageParser<Package> _parser = new pb::MessageParser<Package>(() => new Package());

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Package> Parser
        {
            get { return _parser; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 0 matches `Package` being the first entry registered in `SecAppReflection`;
            // reordering that list without the descriptor data would break this link.
            get { return global::TorbeRen.SecAppReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }
    }
}

#endregion Designer generated code
