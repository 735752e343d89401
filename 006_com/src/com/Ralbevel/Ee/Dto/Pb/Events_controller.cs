/*
 * Defines two protocol buffer message classes: one pairs two int64 ids, and one holds a record of
 * strings, flags, longs, a byte blob, two nested messages and two repeated message lists. Each
 * class can copy, compare, hash, size, write and parse itself. Writing starts at WriteTo, which
 * hands the message to the stream; the stream then calls InternalWriteTo, and CalculateSize must
 * count exactly the bytes that InternalWriteTo emits. Reading goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on each wire tag and keeps
 * unrecognized tags in _unknownFields so they are written out again. Fields at their default value
 * (zero, false, empty string or bytes, null nested message) are never written and add nothing to
 * the size or the hash.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  #region Messages
  /// <summary>
  /// Message with two int64 fields, numbered 2 and 3 in the schema. A new instance holds 0 in both,
  /// and 0 cannot be told apart from unset, so such a field is left off the wire.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ApplicationComponentRelationship : pb::IMessage<ApplicationComponentRelationship>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory builds an empty message that parsing then fills, so each parse
    /// yields a fresh instance.
    /// </summary>
    private static readonly pb::MessageParser<ApplicationComponentRelationship> _parser = new pb::MessageParser<ApplicationComponentRelationship>(() => new ApplicationComponentRelationship());
    /// <summary>
    /// Holds fields read from input whose tags this class does not match. It stays null until such
    /// a field appears and is written back out, so extra data survives a read-then-write pass.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ApplicationComponentRelationship> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the entry at index 5 of the reflection file's message list. This index ties the
      // class to its schema entry, so reordering the schema's messages needs a matching index
      // here.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationComponentRelationship() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationComponentRelationship(ApplicationComponentRelationship other) : this() {
      // Copy constructor: the longs are copied by value and the unknown field set is cloned, so
      // later changes to either message do not show in the other.
      component1Id_ = other.component1Id_;
      component2Id_ = other.component2Id_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationComponentRelationship Clone() {
      return new ApplicationComponentRelationship(this);
    }

    /// <summary>
    /// Wire tags below are built from these field numbers as number times 8 plus wire type. For
    /// example, field 2 as a varint (type 0) gives 2*8+0 = 16, and field 3 gives 24.
    /// </summary>
    public const int Component1IdFieldNumber = 2;
    private long component1Id_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Component1Id {
      get { return component1Id_; }
      set {
        component1Id_ = value;
      }
    }

    public const int Component2IdFieldNumber = 3;
    private long component2Id_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Component2Id {
      get { return component2Id_; }
      set {
        component2Id_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ApplicationComponentRelationship);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ApplicationComponentRelationship other) {
      // A null argument is never equal; a reference to this same instance returns true before any
      // field is compared.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Component1Id != other.Component1Id) return false;
      if (Component2Id != other.Component2Id) return false;
      // Unknown fields count toward equality, so two messages with the same ids but different
      // unrecognized data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-zero field, so a field left at its default does not
      // change the result. For example, with both ids 0 and no unknown fields the hash stays 1.
      int hash = 1;
      if (Component1Id != 0L) hash ^= Component1Id.GetHashCode();
      if (Component2Id != 0L) hash ^= Component2Id.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text through the library's diagnostic formatter; the
      // DebuggerDisplay attribute on the class shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo below through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each id is written only when non-zero, as its one-byte tag followed by a varint. Any
      // preserved unknown fields follow the known ones.
      if (Component1Id != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(Component1Id);
      }
      if (Component2Id != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(Component2Id);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Component1Id != 0L) {
        // Each tag here fits in one byte, hence the 1, and ComputeInt64Size gives the varint
        // length. For example, id 5 costs 1+1 = 2 bytes, while a negative id takes the full
        // 10-byte varint, 11 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Component1Id);
      }
      if (Component2Id != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Component2Id);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ApplicationComponentRelationship other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // Only non-zero ids overwrite, so a merge can set an id but never reset it back to 0.
      if (other.Component1Id != 0L) {
        Component1Id = other.Component1Id;
      }
      if (other.Component2Id != 0L) {
        Component2Id = other.Component2Id;
      }
      // The unknown fields of both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Existing values are merged into, not cleared first, so parsing into a used instance keeps
      // any field the input does not carry.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here leaves the closing tag to whichever
      // reader opened the group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below is kept in the unknown set instead of failing, including a
            // known field number sent with another wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 16: {
            // If the field appears more than once, the last value read wins.
            Component1Id = input.ReadInt64();
            break;
          }
          case 24: {
            Component2Id = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message with twelve fields: two nested messages that start null, strings and bytes that start
  /// empty, bools and longs that start at false and 0, and two read-only repeated lists that start
  /// empty.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ApplicationDiagnosticData : pb::IMessage<ApplicationDiagnosticData>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser; each parse starts from a new empty instance made by the factory.
    /// </summary>
    private static readonly pb::MessageParser<ApplicationDiagnosticData> _parser = new pb::MessageParser<ApplicationDiagnosticData>(() => new ApplicationDiagnosticData());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ApplicationDiagnosticData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the entry at index 6 of the reflection file's message list, tying this class to
      // its schema entry in the same way as the class above.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationDiagnosticData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationDiagnosticData(ApplicationDiagnosticData other) : this() {
      // Deep copy: the nested messages and both lists are cloned, and a null nested message stays
      // null. Strings and the ByteString are immutable, so the copy and the original can hold the
      // same instances.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      summary_ = other.summary_;
      metaInfo_ = other.metaInfo_.Clone();
      key_ = other.key_;
      excluded_ = other.excluded_;
      applicationComponentNodeId_ = other.applicationComponentNodeId_;
      applicationComponentDiagnosticData_ = other.applicationComponentDiagnosticData_;
      createdOn_ = other.createdOn_;
      diagnosticType_ = other.diagnosticType_;
      configEntities_ = other.configEntities_.Clone();
      details_ = other.details_;
      entityDefinition_ = other.entityDefinition_ != null ? other.entityDefinition_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ApplicationDiagnosticData Clone() {
      return new ApplicationDiagnosticData(this);
    }

    /// <summary>
    /// Field 1 is written length-delimited, tag 1*8+2 = 10. A null reference means the field is
    /// absent.
    /// </summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject parent_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    public const int SummaryFieldNumber = 2;
    private string summary_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Summary {
      get { return summary_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so a string field is cleared by
        // assigning "" instead. The same rule applies to Key, DiagnosticType and Details.
        summary_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int MetaInfoFieldNumber = 3;
    /// <summary>
    /// Codec for list elements under tag 26 (field 3, length-delimited). Each element goes out as
    /// its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Alvirel.Pb.Common.NameValuePair> _repeated_metaInfo_codec
        = pb::FieldCodec.ForMessage(26, global::Alvirel.Pb.Common.NameValuePair.Parser);
    /// <summary>
    /// The list has no setter; callers change it in place, and copies and merges work on its
    /// contents.
    /// </summary>
    private readonly pbc::RepeatedField<global::Alvirel.Pb.Common.NameValuePair> metaInfo_ = new pbc::RepeatedField<global::Alvirel.Pb.Common.NameValuePair>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Alvirel.Pb.Common.NameValuePair> MetaInfo {
      get { return metaInfo_; }
    }

    public const int KeyFieldNumber = 4;
    private string key_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Key {
      get { return key_; }
      set {
        key_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ExcludedFieldNumber = 5;
    private bool excluded_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Excluded {
      get { return excluded_; }
      set {
        excluded_ = value;
      }
    }

    public const int ApplicationComponentNodeIdFieldNumber = 6;
    private long applicationComponentNodeId_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ApplicationComponentNodeId {
      get { return applicationComponentNodeId_; }
      set {
        applicationComponentNodeId_ = value;
      }
    }

    public const int ApplicationComponentDiagnosticDataFieldNumber = 7;
    private bool applicationComponentDiagnosticData_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ApplicationComponentDiagnosticData {
      get { return applicationComponentDiagnosticData_; }
      set {
        applicationComponentDiagnosticData_ = value;
      }
    }

    public const int CreatedOnFieldNumber = 8;
    private long createdOn_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CreatedOn {
      get { return createdOn_; }
      set {
        createdOn_ = value;
      }
    }

    public const int DiagnosticTypeFieldNumber = 9;
    private string diagnosticType_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DiagnosticType {
      get { return diagnosticType_; }
      set {
        diagnosticType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ConfigEntitiesFieldNumber = 10;
    /// <summary>
    /// Codec for the second list under tag 82, which is field 10 times 8 plus wire type 2.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition> _repeated_configEntities_codec
        = pb::FieldCodec.ForMessage(82, global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition> configEntities_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition> ConfigEntities {
      get { return configEntities_; }
    }

    public const int DetailsFieldNumber = 11;
    /// <summary>
    /// Defaults to ByteString.Empty, so Details is never null and its Length alone decides whether
    /// the field is written.
    /// </summary>
    private pb::ByteString details_ = pb::ByteString.Empty;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString Details {
      get { return details_; }
      set {
        details_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int EntityDefinitionFieldNumber = 12;
    private global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition entityDefinition_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition EntityDefinition {
      get { return entityDefinition_; }
      set {
        entityDefinition_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ApplicationDiagnosticData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ApplicationDiagnosticData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles either nested message being null, and calls the nested Equals when
      // both exist.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (Summary != other.Summary) return false;
      // Lists compare element by element in order, so the same entries in another order are
      // unequal.
      if(!metaInfo_.Equals(other.metaInfo_)) return false;
      if (Key != other.Key) return false;
      if (Excluded != other.Excluded) return false;
      if (ApplicationComponentNodeId != other.ApplicationComponentNodeId) return false;
      if (ApplicationComponentDiagnosticData != other.ApplicationComponentDiagnosticData) return false;
      if (CreatedOn != other.CreatedOn) return false;
      if (DiagnosticType != other.DiagnosticType) return false;
      if(!configEntities_.Equals(other.configEntities_)) return false;
      // The ByteString operator compares contents, not references.
      if (Details != other.Details) return false;
      if (!object.Equals(EntityDefinition, other.EntityDefinition)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Unlike the scalars, both lists are XORed in without a default check.
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (Summary.Length != 0) hash ^= Summary.GetHashCode();
      hash ^= metaInfo_.GetHashCode();
      if (Key.Length != 0) hash ^= Key.GetHashCode();
      if (Excluded != false) hash ^= Excluded.GetHashCode();
      if (ApplicationComponentNodeId != 0L) hash ^= ApplicationComponentNodeId.GetHashCode();
      if (ApplicationComponentDiagnosticData != false) hash ^= ApplicationComponentDiagnosticData.GetHashCode();
      if (CreatedOn != 0L) hash ^= CreatedOn.GetHashCode();
      if (DiagnosticType.Length != 0) hash ^= DiagnosticType.GetHashCode();
      hash ^= configEntities_.GetHashCode();
      if (Details.Length != 0) hash ^= Details.GetHashCode();
      if (entityDefinition_ != null) hash ^= EntityDefinition.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order. Scalars are written only when non-default and nested
      // messages only when non-null, each preceded by a one-byte tag.
      if (parent_ != null) {
        output.WriteRawTag(10);
        // WriteMessage writes a length prefix and then the nested message's own fields.
        output.WriteMessage(Parent);
      }
      if (Summary.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Summary);
      }
      // Each metaInfo element is written through the codec as tag 26, its length and its bytes; an
      // empty list writes nothing.
      metaInfo_.WriteTo(ref output, _repeated_metaInfo_codec);
      if (Key.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(Key);
      }
      if (Excluded != false) {
        // False is the default, so only true is written, as tag 40 followed by value byte 1.
        output.WriteRawTag(40);
        output.WriteBool(Excluded);
      }
      if (ApplicationComponentNodeId != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(ApplicationComponentNodeId);
      }
      if (ApplicationComponentDiagnosticData != false) {
        output.WriteRawTag(56);
        output.WriteBool(ApplicationComponentDiagnosticData);
      }
      if (CreatedOn != 0L) {
        output.WriteRawTag(64);
        output.WriteInt64(CreatedOn);
      }
      if (DiagnosticType.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(DiagnosticType);
      }
      // Same per-element scheme as metaInfo, with tag 82.
      configEntities_.WriteTo(ref output, _repeated_configEntities_codec);
      if (Details.Length != 0) {
        output.WriteRawTag(90);
        output.WriteBytes(Details);
      }
      if (entityDefinition_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(EntityDefinition);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        // ComputeMessageSize counts the nested message's own size plus its length prefix; the
        // added 1 is the tag byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (Summary.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Summary);
      }
      size += metaInfo_.CalculateSize(_repeated_metaInfo_codec);
      if (Key.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Key);
      }
      if (Excluded != false) {
        // A true bool costs one tag byte plus one value byte.
        size += 1 + 1;
      }
      if (ApplicationComponentNodeId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ApplicationComponentNodeId);
      }
      if (ApplicationComponentDiagnosticData != false) {
        size += 1 + 1;
      }
      if (CreatedOn != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CreatedOn);
      }
      if (DiagnosticType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DiagnosticType);
      }
      // The list's codec sizes each element as tag, length prefix and body, and returns 0 for an
      // empty list.
      size += configEntities_.CalculateSize(_repeated_configEntities_codec);
      if (Details.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Details);
      }
      if (entityDefinition_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EntityDefinition);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ApplicationDiagnosticData other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // A nested message is merged field by field into the existing one, which is created empty
      // first if missing, rather than replaced.
      if (other.parent_ != null) {
        if (parent_ == null) {
          parent_ = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      // Non-default scalars from other overwrite; defaults in other leave this message's values
      // alone, so a merge cannot clear a string, flag or number.
      if (other.Summary.Length != 0) {
        Summary = other.Summary;
      }
      // Lists append other's entries after the existing ones without removing duplicates. For
      // example, lists of 2 and 3 entries give 5.
      metaInfo_.Add(other.metaInfo_);
      if (other.Key.Length != 0) {
        Key = other.Key;
      }
      if (other.Excluded != false) {
        Excluded = other.Excluded;
      }
      if (other.ApplicationComponentNodeId != 0L) {
        ApplicationComponentNodeId = other.ApplicationComponentNodeId;
      }
      if (other.ApplicationComponentDiagnosticData != false) {
        ApplicationComponentDiagnosticData = other.ApplicationComponentDiagnosticData;
      }
      if (other.CreatedOn != 0L) {
        CreatedOn = other.CreatedOn;
      }
      if (other.DiagnosticType.Length != 0) {
        DiagnosticType = other.DiagnosticType;
      }
      // Appends as for metaInfo.
      configEntities_.Add(other.configEntities_);
      if (other.Details.Length != 0) {
        Details = other.Details;
      }
      if (other.entityDefinition_ != null) {
        if (entityDefinition_ == null) {
          EntityDefinition = new global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition();
        }
        EntityDefinition.MergeFrom(other.EntityDefinition);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Existing values are kept and merged into: lists grow and nested messages merge, rather
      // than the message starting empty.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group; returning leaves the closing tag to the reader that opened it.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags, including known numbers with a mismatched wire type, are kept in the
            // unknown set and written back out later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated occurrence of field 1 merges into the same nested instance instead of
            // replacing it.
            if (parent_ == null) {
              parent_ = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
            }
            input.ReadMessage(parent_);
            break;
          }
          case 18: {
            Summary = input.ReadString();
            break;
          }
          case 26: {
            // Each tag-26 entry parses one element and appends it, so entries spread across the
            // input end up in one list in read order.
            metaInfo_.AddEntriesFrom(ref input, _repeated_metaInfo_codec);
            break;
          }
          case 34: {
            Key = input.ReadString();
            break;
          }
          case 40: {
            // For scalar fields, the last occurrence read wins.
            Excluded = input.ReadBool();
            break;
          }
          case 48: {
            ApplicationComponentNodeId = input.ReadInt64();
            break;
          }
          case 56: {
            ApplicationComponentDiagnosticData = input.ReadBool();
            break;
          }
          case 64: {
            CreatedOn = input.ReadInt64();
            break;
          }
          case 74: {
            DiagnosticType = input.ReadString();
            break;
          }
          case 82: {
            // Same append rule as metaInfo, for tag 82.
            configEntities_.AddEntriesFrom(ref input, _repeated_configEntities_codec);
            break;
          }
          case 90: {
            // Reads a length prefix and then that many bytes.
            Details = input.ReadBytes();
            break;
          }
          case 98: {
            // As with field 1, repeated occurrences of field 12 merge into one nested instance.
            if (entityDefinition_ == null) {
              EntityDefinition = new global::Com.Ralbevel.Ee.Dto.Pb.EntityDefinition();
            }
            input.ReadMessage(EntityDefinition);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
