/*
 * Describes an overage event type as a protobuf message with an optional parent config object and
 * two text fields, summary and application type, numbered 3 and 4. No member uses field 2, so data
 * under that number is kept in _unknownFields. Strings use the empty string as their unset value:
 * the setters refuse null, and empty strings are not written, hashed or merged. Writing, size
 * calculation and parsing use the same tags and order, so InternalWriteTo and CalculateSize must
 * be changed together.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages
namespace Com.Ralbevel.Ee.Dto.Pb {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  internal sealed class OverageEventType : pb::IMessage<OverageEventType>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<OverageEventType> _parser = new pb::MessageParser<OverageEventType>(() => new OverageEventType());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<OverageEventType> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[18]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public OverageEventType() {
    }

    /// <summary>
    /// Only the parent is deep-copied; strings are immutable, so sharing them is enough.
    /// </summary>
    public OverageEventType(OverageEventType other) : this() {
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      summary_ = other.summary_;
      applicationType_ = other.applicationType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public OverageEventType Clone() {
      return new OverageEventType(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject parent_;
    public global::Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    /// <summary>Field number for the "summary" field.</summary>
    public const int SummaryFieldNumber = 3;
    /// <summary>
    /// The empty string means unset. The setter throws ArgumentNullException on null, so this field
    /// never holds null.
    /// </summary>
    private string summary_ = "";
    public string Summary {
      get { return summary_; }
      set {
        summary_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "applicationType" field.</summary>
    public const int ApplicationTypeFieldNumber = 4;
    private string applicationType_ = "";
    public string ApplicationType {
      get { return applicationType_; }
      set {
        applicationType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as OverageEventType);
    }

    /// <summary>
    /// Strings are compared by ordinal value, so summaries that differ only in letter case are
    /// unequal.
    /// </summary>
    public bool Equals(OverageEventType other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Parent, other.Parent)) return false;
      if (Summary != other.Summary) return false;
      if (ApplicationType != other.ApplicationType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Empty strings are skipped, as in InternalWriteTo, so an empty field hashes the same as an
    /// absent one.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (Summary.Length != 0) hash ^= Summary.GetHashCode();
      if (ApplicationType.Length != 0) hash ^= ApplicationType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Tags 26 = (3 &lt;&lt; 3) | 2 and 34 = (4 &lt;&lt; 3) | 2 mark length-delimited strings. Each
    /// string is written as a length followed by its UTF-8 bytes, and only when it is non-empty.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (Summary.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Summary);
      }
      if (ApplicationType.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ApplicationType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// For example, a 5-character ASCII summary adds 1 tag byte, 1 length byte and 5 data bytes,
    /// which is 7.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (Summary.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Summary);
      }
      if (ApplicationType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ApplicationType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Non-empty strings in other overwrite ours, while an empty one leaves ours unchanged, so
    /// merging cannot blank a field. The parent merges field by field into an existing or newly
    /// created instance. A null other does nothing.
    /// </summary>
    public void MergeFrom(OverageEventType other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.Summary.Length != 0) {
        Summary = other.Summary;
      }
      if (other.ApplicationType.Length != 0) {
        ApplicationType = other.ApplicationType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads until ReadTag yields 0 or an end-group tag. A later occurrence of tag 26 or 34
    /// overwrites the earlier value, while a repeated parent merges into the one already read.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
          default:
            // Unhandled tags, including any for field 2, are preserved for re-serialisation.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppConfigObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 26: {
            Summary = input.ReadString();
            break;
          }
          case 34: {
            ApplicationType = input.ReadString();
            break;
          }
        }
      }
    }
  #region Nested types

  #endregion

  }

}

#endregion Messages
#endregion Designer generated code
