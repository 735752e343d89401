/*
 * Holds one reply with six fields and reads and writes it in the protobuf binary wire format: a
 * flag saying whether to instrument, four name strings, and a flag saying whether identity info is
 * available. Parsing enters through Parser or MergeFrom(CodedInputStream), both of which hand off
 * to InternalMergeFrom. Writing goes through WriteTo to InternalWriteTo, and CalculateSize must
 * count exactly the bytes that method writes. Fields left at their default (false or empty string)
 * are skipped on the wire, in hashing and in merging, so an unset field and one set to its default
 * can't be told apart. Tags the switch has no case for are kept in _unknownFields and written back
 * out.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace AlviRel.Agent.Communication.IPC.Proto {

  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ProfilerIdentityResponse : pb::IMessage<ProfilerIdentityResponse>, pb::IBufferMessage {
    /// <summary>
    /// Shared instance built from _parser; it creates an empty message and fills it through
    /// InternalMergeFrom.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ProfilerIdentityResponse> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Takes entry 16 of the message list in the descriptor held by MessagesReflection; that
      // index has to match this type's position there, or reflection-based code such as ToString
      // sees the wrong fields.
      get { return global::AlviRel.Agent.Communication.IPC.Proto.MessagesReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Fields read from the wire that this type has no case for; it stays null until the first one
    /// arrives, which is why each use either checks for null or goes through UnknownFieldSet
    /// helpers.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProfilerIdentityResponse() {
    }

    /// <summary>
    /// Copy constructor behind Clone. Strings are immutable, so sharing the references is enough,
    /// while the unknown field set is cloned so later merges into the copy leave the source alone.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProfilerIdentityResponse(ProfilerIdentityResponse other) : this() {
      shouldInstrument_ = other.shouldInstrument_;
      customerName_ = other.customerName_;
      accountName_ = other.accountName_;
      applicationName_ = other.applicationName_;
      tierName_ = other.tierName_;
      applicationIdentityAvailable_ = other.applicationIdentityAvailable_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProfilerIdentityResponse Clone() {
      return new ProfilerIdentityResponse(this);
    }

    /// <summary>Field number for the "ShouldInstrument" field.</summary>
    public const int ShouldInstrumentFieldNumber = 1;
    private bool shouldInstrument_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool ShouldInstrument {
      get { return shouldInstrument_; }
      set {
        shouldInstrument_ = value;
      }
    }

    /// <summary>Field number for the "CustomerName" field.</summary>
    public const int CustomerNameFieldNumber = 2;
    private string customerName_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string CustomerName {
      get { return customerName_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so the string fields are never null;
        // this is what lets GetHashCode, CalculateSize, MergeFrom and InternalWriteTo call Length
        // without a null check.
        customerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "AccountName" field.</summary>
    public const int AccountNameFieldNumber = 3;
    private string accountName_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AccountName {
      get { return accountName_; }
      set {
        accountName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ApplicationName" field.</summary>
    public const int ApplicationNameFieldNumber = 4;
    private string applicationName_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ApplicationName {
      get { return applicationName_; }
      set {
        applicationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "TierName" field.</summary>
    public const int TierNameFieldNumber = 5;
    private string tierName_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string TierName {
      get { return tierName_; }
      set {
        tierName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ApplicationIdentityAvailable" field.</summary>
    public const int ApplicationIdentityAvailableFieldNumber = 6;
    private bool applicationIdentityAvailable_;
    /// <summary>
    ///let the agent know if identity info is available
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool ApplicationIdentityAvailable {
      get { return applicationIdentityAvailable_; }
      set {
        applicationIdentityAvailable_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload turns that null into
      // false.
      return Equals(other as ProfilerIdentityResponse);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ProfilerIdentityResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field and then the unknown fields, so two messages that differ only in
      // unrecognised tags are not equal.
      if (ShouldInstrument != other.ShouldInstrument) return false;
      if (CustomerName != other.CustomerName) return false;
      if (AccountName != other.AccountName) return false;
      if (ApplicationName != other.ApplicationName) return false;
      if (TierName != other.TierName) return false;
      if (ApplicationIdentityAvailable != other.ApplicationIdentityAvailable) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only non-default fields, which keeps it consistent with Equals; a
      // message with every field at its default and no unknown fields hashes to 1.
      int hash = 1;
      if (ShouldInstrument != false) hash ^= ShouldInstrument.GetHashCode();
      if (CustomerName.Length != 0) hash ^= CustomerName.GetHashCode();
      if (AccountName.Length != 0) hash ^= AccountName.GetHashCode();
      if (ApplicationName.Length != 0) hash ^= ApplicationName.GetHashCode();
      if (TierName.Length != 0) hash ^= TierName.GetHashCode();
      if (ApplicationIdentityAvailable != false) hash ^= ApplicationIdentityAvailable.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text, which is also what the debugger display attribute on the
      // class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each raw tag is the field number shifted left three bits, ORed with the wire type. 8 is
      // field 1 as a varint, 18 is field 2 as length-delimited (2 << 3 | 2), and so on up to 48
      // for field 6 as a varint. Fields go out in number order, and default values are omitted.
      if (ShouldInstrument != false) {
        output.WriteRawTag(8);
        output.WriteBool(ShouldInstrument);
      }
      if (CustomerName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(CustomerName);
      }
      if (AccountName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AccountName);
      }
      if (ApplicationName.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ApplicationName);
      }
      if (TierName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(TierName);
      }
      if (ApplicationIdentityAvailable != false) {
        output.WriteRawTag(48);
        output.WriteBool(ApplicationIdentityAvailable);
      }
      if (_unknownFields != null) {
        // Re-emits tags kept from parsing, so a message passed through this type keeps fields it
        // doesn't recognise.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo. Each tag fits in one byte because the field
      // numbers here are below 16, and a bool adds one more varint byte, hence 1 + 1.
      int size = 0;
      if (ShouldInstrument != false) {
        size += 1 + 1;
      }
      if (CustomerName.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes; for CustomerName "abc"
        // that is 1 + 3, so with the tag byte the field adds 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CustomerName);
      }
      if (AccountName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccountName);
      }
      if (ApplicationName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ApplicationName);
      }
      if (TierName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TierName);
      }
      if (ApplicationIdentityAvailable != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ProfilerIdentityResponse other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset a field to false or empty;
      // assign the property directly for that.
      if (other.ShouldInstrument != false) {
        ShouldInstrument = other.ShouldInstrument;
      }
      if (other.CustomerName.Length != 0) {
        CustomerName = other.CustomerName;
      }
      if (other.AccountName.Length != 0) {
        AccountName = other.AccountName;
      }
      if (other.ApplicationName.Length != 0) {
        ApplicationName = other.ApplicationName;
      }
      if (other.TierName.Length != 0) {
        TierName = other.TierName;
      }
      if (other.ApplicationIdentityAvailable != false) {
        ApplicationIdentityAvailable = other.ApplicationIdentityAvailable;
      }
      // Adds the other message's unknown fields to this one's; the helper copes with either side
      // being null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Fields already set stay unless the input carries them again, in which case the last value
      // read wins.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group; returning here leaves that tag for an enclosing
      // group parser to consume.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags, including a known field number that arrives with a different wire
            // type, are stored rather than dropped, so they survive re-serialization.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // A repeated tag simply overwrites, so the last occurrence in the input wins.
            ShouldInstrument = input.ReadBool();
            break;
          }
          case 18: {
            CustomerName = input.ReadString();
            break;
          }
          case 26: {
            AccountName = input.ReadString();
            break;
          }
          case 34: {
            ApplicationName = input.ReadString();
            break;
          }
          case 42: {
            TierName = input.ReadString();
            break;
          }
          case 48: {
            ApplicationIdentityAvailable = input.ReadBool();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Factory that the parser uses to start every parse from a fresh, all-default message.
    /// </summary>
    private static readonly pb::MessageParser<ProfilerIdentityResponse> _parser = new pb::MessageParser<ProfilerIdentityResponse>(() => new ProfilerIdentityResponse());
  }

  #endregion

}

#endregion Designer generated code
