/*
 * Two message types carry transaction-monitoring configuration in Protocol Buffers wire format.
 * BTRequestThresholds groups a parent record, four RequestThreshold values, a stall configuration
 * and a percentile configuration; BackendDiscoveryCondition pairs a parent record with an identity
 * name and a StringMatch. Each type writes through WriteTo into InternalWriteTo, reads through
 * MergeFrom(CodedInputStream) into InternalMergeFrom, and reports its encoded length through
 * CalculateSize, so the tags and presence checks in those three methods must stay in step. Tags
 * that neither type recognises are kept in _unknownFields and written back out, so they survive a
 * read-then-write round trip. The descriptors come from positions 34 and 35 of
 * TransactionMonitorReflection's message list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using Google.Protobuf;
using Com.Ralbevel.Ee.Dto.Pb;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace Com.Ralbevel.Ee.Dto.Pb {
  /// <summary>
  /// Represents a BTRequestThresholds object
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class BTRequestThresholds : pb::IMessage<BTRequestThresholds>, pb::IBufferMessage {
    /// <summary>
    /// One parser is shared by all callers; its factory makes an empty message, which parsing then
    /// fills through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<BTRequestThresholds> _parser = new pb::MessageParser<BTRequestThresholds>(() => new BTRequestThresholds());
    /// <summary>
    /// Holds the fields that have no case in InternalMergeFrom. It stays null until such a field is
    /// read or merged, and each method that uses it checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<BTRequestThresholds> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index 34 must match this message's position in the file descriptor. A wrong index
      // would give reflection and JSON formatting the shape of a different message.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[34]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BTRequestThresholds() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BTRequestThresholds(BTRequestThresholds other) : this() {
      // Each submessage is cloned, so the copy and the original never share a mutable child. A
      // null child stays null, which means the field is absent.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      startingNodeSlowThreshold_ = other.startingNodeSlowThreshold_ != null ? other.startingNodeSlowThreshold_.Clone() : null;
      startingNodeExtremelySlowThreshold_ = other.startingNodeExtremelySlowThreshold_ != null ? other.startingNodeExtremelySlowThreshold_.Clone() : null;
      exitCallSlowThreshold_ = other.exitCallSlowThreshold_ != null ? other.exitCallSlowThreshold_.Clone() : null;
      continuingSegmentSlowThreshold_ = other.continuingSegmentSlowThreshold_ != null ? other.continuingSegmentSlowThreshold_.Clone() : null;
      stallConfig_ = other.stallConfig_ != null ? other.stallConfig_.Clone() : null;
      percentileConfig_ = other.percentileConfig_ != null ? other.percentileConfig_.Clone() : null;
      // Unknown fields are cloned as well, so the copy serialises to the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BTRequestThresholds Clone() {
      return new BTRequestThresholds(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    /// <summary>
    /// Null means the field is not set. An unset field is left out of the output entirely rather
    /// than written as an empty message.
    /// </summary>
    private global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject parent_;

    /// <summary>Field number for the "startingNodeSlowThreshold" field.</summary>
    public const int StartingNodeSlowThresholdFieldNumber = 2;
    /// <summary>
    /// Four fields share the RequestThreshold type and differ only in field number, so swapping two
    /// of their tags would silently move values between them on the wire.
    /// </summary>
    private global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold startingNodeSlowThreshold_;

    /// <summary>Field number for the "startingNodeExtremelySlowThreshold" field.</summary>
    public const int StartingNodeExtremelySlowThresholdFieldNumber = 3;
    private global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold startingNodeExtremelySlowThreshold_;

    /// <summary>Field number for the "exitCallSlowThreshold" field.</summary>
    public const int ExitCallSlowThresholdFieldNumber = 4;
    private global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold exitCallSlowThreshold_;

    /// <summary>Field number for the "continuingSegmentSlowThreshold" field.</summary>
    public const int ContinuingSegmentSlowThresholdFieldNumber = 5;
    private global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold continuingSegmentSlowThreshold_;

    /// <summary>Field number for the "stallConfig" field.</summary>
    public const int StallConfigFieldNumber = 6;
    private global::Com.Ralbevel.Ee.Dto.Pb.StallConfiguration stallConfig_;

    /// <summary>Field number for the "percentileConfig" field.</summary>
    public const int PercentileConfigFieldNumber = 7;
    private global::Com.Ralbevel.Ee.Dto.Pb.PercentileConfiguration percentileConfig_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public APersistentObject Parent {
      get { return parent_; }
      set {
        // The setter accepts null, which clears the field. No copy is made, so the caller and this
        // message share the assigned object.
        parent_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RequestThreshold StartingNodeSlowThreshold {
      get { return startingNodeSlowThreshold_; }
      set {
        startingNodeSlowThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RequestThreshold StartingNodeExtremelySlowThreshold {
      get { return startingNodeExtremelySlowThreshold_; }
      set {
        startingNodeExtremelySlowThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RequestThreshold ExitCallSlowThreshold {
      get { return exitCallSlowThreshold_; }
      set {
        exitCallSlowThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RequestThreshold ContinuingSegmentSlowThreshold {
      get { return continuingSegmentSlowThreshold_; }
      set {
        continuingSegmentSlowThreshold_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public StallConfiguration StallConfig {
      get { return stallConfig_; }
      set {
        stallConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public PercentileConfiguration PercentileConfig {
      get { return percentileConfig_; }
      set {
        percentileConfig_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a BTRequestThresholds becomes null through the as cast, and the
      // typed overload then returns false.
      return Equals(other as BTRequestThresholds);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(BTRequestThresholds other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The identity check lets a message compare equal to itself without walking its children.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise calls the child's own Equals.
      // Comparison therefore goes by value down the whole tree, not by reference.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (!object.Equals(StartingNodeSlowThreshold, other.StartingNodeSlowThreshold)) return false;
      if (!object.Equals(StartingNodeExtremelySlowThreshold, other.StartingNodeExtremelySlowThreshold)) return false;
      if (!object.Equals(ExitCallSlowThreshold, other.ExitCallSlowThreshold)) return false;
      if (!object.Equals(ContinuingSegmentSlowThreshold, other.ContinuingSegmentSlowThreshold)) return false;
      if (!object.Equals(StallConfig, other.StallConfig)) return false;
      if (!object.Equals(PercentileConfig, other.PercentileConfig)) return false;
      // Unknown fields take part in equality. Two messages with the same known fields but
      // different unrecognised data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Each set field is folded in by XOR, and unset fields add nothing, so a message with no
      // fields and no unknown data hashes to 1. Equal messages hash alike because the same fields
      // feed both this method and Equals.
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (startingNodeSlowThreshold_ != null) hash ^= StartingNodeSlowThreshold.GetHashCode();
      if (startingNodeExtremelySlowThreshold_ != null) hash ^= StartingNodeExtremelySlowThreshold.GetHashCode();
      if (exitCallSlowThreshold_ != null) hash ^= ExitCallSlowThreshold.GetHashCode();
      if (continuingSegmentSlowThreshold_ != null) hash ^= ContinuingSegmentSlowThreshold.GetHashCode();
      if (stallConfig_ != null) hash ^= StallConfig.GetHashCode();
      if (percentileConfig_ != null) hash ^= PercentileConfig.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for debugging. The DebuggerDisplay attribute on the class
      // shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes the stream to the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        // A tag is the field number shifted left three bits, combined with the wire type. Field 1
        // with wire type 2 (length-delimited) gives 1*8+2 = 10, and fields 2 to 7 give 18, 26, 34,
        // 42, 50 and 58 in the same way.
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (startingNodeSlowThreshold_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(StartingNodeSlowThreshold);
      }
      if (startingNodeExtremelySlowThreshold_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(StartingNodeExtremelySlowThreshold);
      }
      if (exitCallSlowThreshold_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ExitCallSlowThreshold);
      }
      if (continuingSegmentSlowThreshold_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ContinuingSegmentSlowThreshold);
      }
      if (stallConfig_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(StallConfig);
      }
      if (percentileConfig_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(PercentileConfig);
      }
      // Unknown fields are written last, after the known fields in field-number order.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        // The 1 counts the tag byte: every tag here is below 128, so it fits in a single varint
        // byte. ComputeMessageSize adds the child's length prefix and body; a child whose body is
        // 5 bytes adds 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (startingNodeSlowThreshold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartingNodeSlowThreshold);
      }
      if (startingNodeExtremelySlowThreshold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartingNodeExtremelySlowThreshold);
      }
      if (exitCallSlowThreshold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExitCallSlowThreshold);
      }
      if (continuingSegmentSlowThreshold_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ContinuingSegmentSlowThreshold);
      }
      if (stallConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StallConfig);
      }
      if (percentileConfig_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PercentileConfig);
      }
      if (_unknownFields != null) {
        // This total must equal what InternalWriteTo emits. When this message is nested in
        // another, the total becomes its length prefix, and a mismatch would corrupt the enclosing
        // data.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(BTRequestThresholds other) {
      // A null source does nothing rather than throw.
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          // The child is created through the property only when it is missing, so an existing
          // child keeps its identity and its current values.
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
        }
        // A set child in other is merged into this message's child rather than replacing it.
        // Fields of that child that the source leaves unset keep their current values.
        Parent.MergeFrom(other.Parent);
      }
      if (other.startingNodeSlowThreshold_ != null) {
        if (startingNodeSlowThreshold_ == null) {
          StartingNodeSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
        }
        StartingNodeSlowThreshold.MergeFrom(other.StartingNodeSlowThreshold);
      }
      if (other.startingNodeExtremelySlowThreshold_ != null) {
        if (startingNodeExtremelySlowThreshold_ == null) {
          StartingNodeExtremelySlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
        }
        StartingNodeExtremelySlowThreshold.MergeFrom(other.StartingNodeExtremelySlowThreshold);
      }
      if (other.exitCallSlowThreshold_ != null) {
        if (exitCallSlowThreshold_ == null) {
          ExitCallSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
        }
        ExitCallSlowThreshold.MergeFrom(other.ExitCallSlowThreshold);
      }
      if (other.continuingSegmentSlowThreshold_ != null) {
        if (continuingSegmentSlowThreshold_ == null) {
          ContinuingSegmentSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
        }
        ContinuingSegmentSlowThreshold.MergeFrom(other.ContinuingSegmentSlowThreshold);
      }
      if (other.stallConfig_ != null) {
        if (stallConfig_ == null) {
          StallConfig = new global::Com.Ralbevel.Ee.Dto.Pb.StallConfiguration();
        }
        StallConfig.MergeFrom(other.StallConfig);
      }
      if (other.percentileConfig_ != null) {
        if (percentileConfig_ == null) {
          PercentileConfig = new global::Com.Ralbevel.Ee.Dto.Pb.PercentileConfiguration();
        }
        PercentileConfig.MergeFrom(other.PercentileConfig);
      }
      // Unknown fields from both sides are combined, and the helper handles either side being
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading adds to whatever is already set, so parsing into a non-empty message merges with
      // its contents rather than resetting them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input or the current length limit is used up, and that ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type, and 4 is the end-group marker; hitting it
      // ends this message without consuming more input.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case is stored unchanged in _unknownFields instead of causing a
            // failure. This includes a known field number sent with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When the same field appears more than once, each later occurrence is read into the
            // existing child, so the contents of all occurrences merge.
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            if (startingNodeSlowThreshold_ == null) {
              StartingNodeSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
            }
            input.ReadMessage(StartingNodeSlowThreshold);
            break;
          }
          case 26: {
            if (startingNodeExtremelySlowThreshold_ == null) {
              StartingNodeExtremelySlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
            }
            input.ReadMessage(StartingNodeExtremelySlowThreshold);
            break;
          }
          case 34: {
            if (exitCallSlowThreshold_ == null) {
              ExitCallSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
            }
            input.ReadMessage(ExitCallSlowThreshold);
            break;
          }
          case 42: {
            if (continuingSegmentSlowThreshold_ == null) {
              ContinuingSegmentSlowThreshold = new global::Com.Ralbevel.Ee.Dto.Pb.RequestThreshold();
            }
            input.ReadMessage(ContinuingSegmentSlowThreshold);
            break;
          }
          case 50: {
            if (stallConfig_ == null) {
              StallConfig = new global::Com.Ralbevel.Ee.Dto.Pb.StallConfiguration();
            }
            input.ReadMessage(StallConfig);
            break;
          }
          case 58: {
            if (percentileConfig_ == null) {
              PercentileConfig = new global::Com.Ralbevel.Ee.Dto.Pb.PercentileConfiguration();
            }
            input.ReadMessage(PercentileConfig);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// This object defines the met-conditions to discovery a backend
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class BackendDiscoveryCondition : pb::IMessage<BackendDiscoveryCondition>, pb::IBufferMessage {
    /// <summary>
    /// Same single shared parser as above, producing empty BackendDiscoveryCondition instances to
    /// fill.
    /// </summary>
    private static readonly pb::MessageParser<BackendDiscoveryCondition> _parser = new pb::MessageParser<BackendDiscoveryCondition>(() => new BackendDiscoveryCondition());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<BackendDiscoveryCondition> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 35 in the descriptor list must belong to this message, for the same reason as in
      // the type above.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[35]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BackendDiscoveryCondition() {
      // The name starts as an empty string rather than null, so every other method can read
      // IdentityName.Length without a null check.
      identityName_ = "";
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BackendDiscoveryCondition(BackendDiscoveryCondition other) : this() {
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      // Strings are immutable, so sharing the reference gives an independent copy.
      identityName_ = other.identityName_;
      match_ = other.match_ != null ? other.match_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public BackendDiscoveryCondition Clone() {
      return new BackendDiscoveryCondition(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject parent_;

    /// <summary>Field number for the "identityName" field.</summary>
    public const int IdentityNameFieldNumber = 2;
    /// <summary>
    /// This field is never null. The constructor, the copy constructor and the checked setter each
    /// keep it that way.
    /// </summary>
    private string identityName_;

    /// <summary>Field number for the "match" field.</summary>
    public const int MatchFieldNumber = 3;
    private global::Com.Ralbevel.Ee.Dto.Pb.StringMatch match_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public APersistentObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string IdentityName {
      get { return identityName_; }
      set {
        // Null is rejected with an ArgumentNullException. To unset the field, assign an empty
        // string, which is the value that counts as absent.
        identityName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public StringMatch Match {
      get { return match_; }
      set {
        match_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BackendDiscoveryCondition);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(BackendDiscoveryCondition other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Parent, other.Parent)) return false;
      // Uses ordinal string comparison, so two empty names are equal.
      if (IdentityName != other.IdentityName) return false;
      if (!object.Equals(Match, other.Match)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      // An empty name adds nothing to the hash, just like an unset submessage.
      if (IdentityName.Length != 0) hash ^= IdentityName.GetHashCode();
      if (match_ != null) hash ^= Match.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      // An empty name is not written, so on the wire it cannot be told apart from a name that was
      // never set.
      if (IdentityName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(IdentityName);
      }
      if (match_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Match);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (IdentityName.Length != 0) {
        // ComputeStringSize covers the length prefix plus the UTF-8 bytes. For "db" that is 1 + 2
        // = 3, and the tag makes it 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(IdentityName);
      }
      if (match_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Match);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(BackendDiscoveryCondition other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      // An empty name in other leaves this name unchanged, so merging can never clear a name. A
      // non-empty name overwrites this one completely rather than being appended.
      if (other.IdentityName.Length != 0) {
        IdentityName = other.IdentityName;
      }
      if (other.match_ != null) {
        if (match_ == null) {
          Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
        }
        Match.MergeFrom(other.Match);
      }
      // Runs after the known fields, so unrecognised data from other is kept alongside this
      // message's own.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            // If the name field appears more than once, each occurrence replaces the previous one,
            // so the last one read wins. ReadString decodes the bytes as UTF-8.
            IdentityName = input.ReadString();
            break;
          }
          case 26: {
            // An existing Match is reused, so repeated field-3 entries merge into a single
            // StringMatch.
            if (match_ == null) {
              Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
            }
            input.ReadMessage(Match);
            break;
          }
        }
      }
    }

  }

}
