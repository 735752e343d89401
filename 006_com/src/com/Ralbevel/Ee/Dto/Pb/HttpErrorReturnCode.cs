/*
 * Defines a Protocol Buffers message that holds an optional parent object, a name, two int bounds
 * and a disable flag, with copying, equality, hashing, sizing, binary writing and parsing. Parsing
 * enters through Parser or MergeFrom(CodedInputStream) and runs in InternalMergeFrom. Writing
 * enters through WriteTo and runs in InternalWriteTo, whose output CalculateSize must measure
 * exactly. A field at its default (null parent, empty name, zero bound, false flag) adds no bytes
 * and no hash contribution, so a bound of 0 cannot be told apart from an unset one. Unrecognised
 * tags are carried in _unknownFields through parsing, merging and writing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class HttpErrorReturnCode : pb::IMessage<HttpErrorReturnCode>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser serves all reads; its factory makes the empty instance that incoming bytes are
    /// merged into.
    /// </summary>
    private static readonly pb::MessageParser<HttpErrorReturnCode> _parser = new pb::MessageParser<HttpErrorReturnCode>(() => new HttpErrorReturnCode());
    /// <summary>
    /// Null until an unknown tag arrives by parsing or merging; every consumer checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<HttpErrorReturnCode> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 5 selects this message from the ErrorMonitor file descriptor's message list, so the
      // position must match the order of declarations there.
      get { return ErrorMonitorReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HttpErrorReturnCode() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HttpErrorReturnCode(HttpErrorReturnCode other) : this() {
      // Only the parent needs Clone, to avoid sharing a mutable sub-message; the string, ints and
      // bool are immutable or copied by value.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      name_ = other.name_;
      lowerBound_ = other.lowerBound_;
      upperBound_ = other.upperBound_;
      disable_ = other.disable_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HttpErrorReturnCode Clone() {
      return new HttpErrorReturnCode(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    /// <summary>
    /// Null means absent; assigning null clears the field and suppresses tag 10 on output.
    /// </summary>
    private Com.Ralbevel.Ee.Dto.Pb.APersistentObject parent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Com.Ralbevel.Ee.Dto.Pb.APersistentObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    /// <summary>Field number for the "name" field.</summary>
    public const int NameFieldNumber = 2;
    /// <summary>
    /// Defaults to "" and the setter refuses null through CheckNotNull, which keeps Name.Length
    /// calls safe from null.
    /// </summary>
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "lowerBound" field.</summary>
    public const int LowerBoundFieldNumber = 3;
    /// <summary>
    /// Default 0. The setter stores any int as given, and a value of 0 is treated as unset by the
    /// writer, the size count, the hash and MergeFrom.
    /// </summary>
    private int lowerBound_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int LowerBound {
      get { return lowerBound_; }
      set {
        lowerBound_ = value;
      }
    }

    /// <summary>Field number for the "upperBound" field.</summary>
    public const int UpperBoundFieldNumber = 4;
    private int upperBound_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int UpperBound {
      get { return upperBound_; }
      set {
        upperBound_ = value;
      }
    }

    /// <summary>Field number for the "disable" field.</summary>
    public const int DisableFieldNumber = 5;
    private bool disable_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Disable {
      get { return disable_; }
      set {
        disable_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as HttpErrorReturnCode);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(HttpErrorReturnCode other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Parent is compared by value through object.Equals, which also treats two null parents as
      // equal; the remaining fields are compared directly.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (Name != other.Name) return false;
      if (LowerBound != other.LowerBound) return false;
      if (UpperBound != other.UpperBound) return false;
      if (Disable != other.Disable) return false;
      // Unknown fields count too, so otherwise identical messages with different unrecognised tags
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Seeded with 1 and XOR-combined over non-default fields only, so fields at their default
      // leave the hash unchanged, just as they leave the encoding unchanged.
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (LowerBound != 0) hash ^= LowerBound.GetHashCode();
      if (UpperBound != 0) hash ^= UpperBound.GetHashCode();
      if (Disable != false) hash ^= Disable.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Emits fields in number order with tags (number << 3) | wire type: 1<<3|2 = 10, 2<<3|2 =
      // 18, then varint fields 3<<3|0 = 24, 4<<3|0 = 32 and 5<<3|0 = 40.
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (LowerBound != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(LowerBound);
      }
      if (UpperBound != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(UpperBound);
      }
      if (Disable != false) {
        output.WriteRawTag(40);
        output.WriteBool(Disable);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Each field costs one tag byte, because numbers below 16 encode in a single tag byte, plus
      // its payload; message and string sizes include their length prefix.
      if (parent_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (LowerBound != 0) {
        // An int32 is written as a varint: for example, 400 needs 2 bytes (128 ≤ 400 < 16384), so
        // this adds 1 + 2 = 3. A negative value is sign-extended to 64 bits and takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LowerBound);
      }
      if (UpperBound != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(UpperBound);
      }
      if (Disable != false) {
        // A true bool is the one-byte varint 1, after its one-byte tag.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(HttpErrorReturnCode other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // The parent is merged recursively into any existing parent, creating one first if needed,
      // so nested fields already set here are kept.
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      // Only non-zero bounds are copied: merging a source whose LowerBound is 0 leaves this
      // instance's LowerBound as it was, even if that value is, say, 500.
      if (other.LowerBound != 0) {
        LowerBound = other.LowerBound;
      }
      if (other.UpperBound != 0) {
        UpperBound = other.UpperBound;
      }
      if (other.Disable != false) {
        Disable = other.Disable;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // A zero tag marks the end of the input or of the enclosing length-limited message.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group; returning hands control back to the reader that started the
      // group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags, including a known number with the wrong wire type, are preserved as
            // unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated occurrences of field 1 merge into one parent instead of replacing it.
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 24: {
            // A repeated scalar tag overwrites the earlier value, so the last one read wins.
            LowerBound = input.ReadInt32();
            break;
          }
          case 32: {
            UpperBound = input.ReadInt32();
            break;
          }
          case 40: {
            Disable = input.ReadBool();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
