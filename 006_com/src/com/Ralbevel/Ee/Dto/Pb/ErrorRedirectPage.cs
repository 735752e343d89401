/*
 * Defines a Protocol Buffers message that holds an optional parent object, a name, an optional
 * string-match rule and a disable flag, and can copy, compare, hash, size, write and parse itself.
 * Reading goes through Parser or MergeFrom(CodedInputStream), which hand control to
 * InternalMergeFrom. Writing goes through WriteTo, which ends in InternalWriteTo, and
 * CalculateSize must count exactly the bytes that method emits. Fields at their defaults (null
 * message, empty name, false flag) are skipped by the writer, the size count and the hash, so a
 * fresh instance encodes to zero bytes. Tags the parser does not recognise are kept in
 * _unknownFields and written back out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ErrorRedirectPage : pb::IMessage<ErrorRedirectPage>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by every parse: the factory yields an empty instance, which the parser then fills by
    /// merging input into it.
    /// </summary>
    private static readonly pb::MessageParser<ErrorRedirectPage> _parser = new pb::MessageParser<ErrorRedirectPage>(() => new ErrorRedirectPage());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; the writer, the size count and
    /// the hash all test for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ErrorRedirectPage> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 picks this message from the message list of the ErrorMonitor file descriptor, so
      // it depends on the order of messages declared there.
      get { return ErrorMonitorReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ErrorRedirectPage() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ErrorRedirectPage(ErrorRedirectPage other) : this() {
      // Nested messages are cloned so the copy and the source never share a mutable sub-message;
      // the string is immutable and the bool is a value, so both are assigned directly.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      name_ = other.name_;
      match_ = other.match_ != null ? other.match_.Clone() : null;
      disable_ = other.disable_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ErrorRedirectPage Clone() {
      return new ErrorRedirectPage(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    /// <summary>
    /// Null means the field is absent. The setter accepts null, which clears the field, and then
    /// nothing is written for tag 10.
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
    /// Starts as "" rather than null, and the setter rejects null through CheckNotNull, so the
    /// Name.Length tests elsewhere never meet a null string.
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

    /// <summary>Field number for the "match" field.</summary>
    public const int MatchFieldNumber = 3;
    private Com.Ralbevel.Ee.Dto.Pb.StringMatch match_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Com.Ralbevel.Ee.Dto.Pb.StringMatch Match {
      get { return match_; }
      set {
        match_ = value;
      }
    }

    /// <summary>Field number for the "disable" field.</summary>
    public const int DisableFieldNumber = 4;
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
      return Equals(other as ErrorRedirectPage);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ErrorRedirectPage other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise uses the sub-message's own value
      // equality, not reference identity.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (Name != other.Name) return false;
      if (!object.Equals(Match, other.Match)) return false;
      if (Disable != other.Disable) return false;
      // Unknown fields take part, so two messages whose known fields match but which carry
      // different unrecognised tags are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field only, so a field left at its
      // default adds nothing, just as it adds no bytes to the encoding.
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (match_ != null) hash ^= Match.GetHashCode();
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
    /// <summary>
    /// Writes fields in field-number order. Each tag is (field number &lt;&lt; 3) | wire type:
    /// parent 1&lt;&lt;3|2 = 10, name 2&lt;&lt;3|2 = 18, match 3&lt;&lt;3|2 = 26, disable
    /// 4&lt;&lt;3|0 = 32.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (match_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Match);
      }
      if (Disable != false) {
        output.WriteRawTag(32);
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
      if (parent_ != null) {
        // The leading 1 is the tag byte, since field numbers below 16 fit in a one-byte varint
        // tag; ComputeMessageSize already includes the length prefix of the nested message.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (match_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Match);
      }
      if (Disable != false) {
        // One tag byte plus one byte for the bool, which is encoded as the varint 1.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ErrorRedirectPage other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // An embedded message is merged field by field into the existing one rather than replacing
      // it, so sub-fields that are set here but unset in other survive.
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      // Scalars are copied only when other holds a non-default value, so a merge can never reset
      // Name to "" or Disable to false.
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.match_ != null) {
        if (match_ == null) {
          Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
        }
        Match.MergeFrom(other.Match);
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
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type; 4 closes a group, so control returns to the
      // caller that opened it.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below, including a known field number sent with an unexpected
            // wire type, is kept as an unknown field instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, later copies merge into the same object, as
            // embedded messages do in Protocol Buffers.
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            // For scalars the last occurrence wins; a string field sent twice keeps only the
            // second value.
            Name = input.ReadString();
            break;
          }
          case 26: {
            if (match_ == null) {
              Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
            }
            input.ReadMessage(Match);
            break;
          }
          case 32: {
            Disable = input.ReadBool();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
