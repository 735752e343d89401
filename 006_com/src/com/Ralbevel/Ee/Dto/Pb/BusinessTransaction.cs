/*
 * Defines Protocol Buffers message classes for a business transaction record and for a list that
 * holds such records. Each class keeps one private field per proto field. The copy constructor,
 * Equals, GetHashCode, CalculateSize, InternalWriteTo, MergeFrom and InternalMergeFrom all walk
 * that same field set in field-number order, so adding or changing a field means updating every
 * one of them together. Writing goes from WriteTo into InternalWriteTo, and parsing goes from
 * MergeFrom or Parser into InternalMergeFrom. Scalar and string fields at their default value are
 * skipped when writing, hashing and merging.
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
      /// BusinessTransaction
      /// OBJECT
      /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class BusinessTransaction : pb::IMessage<BusinessTransaction>, pb::IBufferMessage {
    /// <summary>
    /// The shared parser builds a fresh empty instance through this factory for each parse, then
    /// fills it through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<BusinessTransaction> _parser = new pb::MessageParser<BusinessTransaction>(() => new BusinessTransaction());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BusinessTransaction> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is picked by position 38 in the reflection class's message type list, so
      // that position has to match where this message sits in that list.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[38]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Stays null until parsing or merging meets a field number this class does not handle. The set
    /// keeps such fields so they are written back out unchanged after InternalWriteTo writes the
    /// known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransaction() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransaction(BusinessTransaction other) : this() {
      // Nested messages and repeated fields are cloned so the copy and the source share no mutable
      // objects. Strings and scalars are assigned directly because strings are immutable.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      entryPointType_ = other.entryPointType_;
      internalName_ = other.internalName_;
      componentId_ = other.componentId_;
      matchCriteria_ = other.matchCriteria_ != null ? other.matchCriteria_.Clone() : null;
      dataGathererConfigIds_ = other.dataGathererConfigIds_.Clone();
      createdOn_ = other.createdOn_;
      background_ = other.background_;
      configuration_ = other.configuration_ != null ? other.configuration_.Clone() : null;
      analyticsDataCollectionEnabled_ = other.analyticsDataCollectionEnabled_;
      async2ConfigurationIds_ = other.async2ConfigurationIds_.Clone();
      permanent_ = other.permanent_;
      entryPointTypeString_ = other.entryPointTypeString_;
      ruleId_ = other.ruleId_;
      btRuleMappingEnabled_ = other.btRuleMappingEnabled_;
      // UnknownFieldSet.Clone is given a field that may be null, which is the case when the source
      // never saw an unknown field.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransaction Clone() {
      return new BusinessTransaction(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    /// <summary>
    /// A null here means the submessage is absent. Unlike the scalar fields, absence can be told
    /// apart from an empty message, and every null check below relies on that.
    /// </summary>
    private global::Com.Ralbevel.Ee.Dto.Pb.ABusinessTransactionObject parent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.ABusinessTransactionObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    /// <summary>Field number for the "entryPointType" field.</summary>
    public const int EntryPointTypeFieldNumber = 2;
    /// <summary>
    /// Starts as the empty string and can never become null, because the setter rejects null. The
    /// Length checks in the hash, size, write and merge code depend on that.
    /// </summary>
    private string entryPointType_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EntryPointType {
      get { return entryPointType_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so clearing the field means assigning
        // "" rather than null.
        entryPointType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "internalName" field.</summary>
    public const int InternalNameFieldNumber = 3;
    private string internalName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string InternalName {
      get { return internalName_; }
      set {
        internalName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "componentId" field.</summary>
    public const int ComponentIdFieldNumber = 4;
    /// <summary>
    /// Zero is the proto3 default. A zero id is neither written nor hashed, and merging a zero from
    /// another message leaves the current value in place.
    /// </summary>
    private long componentId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ComponentId {
      get { return componentId_; }
      set {
        componentId_ = value;
      }
    }

    /// <summary>Field number for the "matchCriteria" field.</summary>
    public const int MatchCriteriaFieldNumber = 5;
    private global::Com.Ralbevel.Ee.Dto.Pb.MatchCriteria matchCriteria_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.MatchCriteria MatchCriteria {
      get { return matchCriteria_; }
      set {
        matchCriteria_ = value;
      }
    }

    /// <summary>Field number for the "dataGathererConfigIds" field.</summary>
    public const int DataGathererConfigIdsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is field 6 shifted left by three, OR wire type 2. The codec therefore writes the ids
    /// as one packed length-delimited block.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_dataGathererConfigIds_codec
        = pb::FieldCodec.ForInt64(50);
    /// <summary>
    /// This field is readonly and the property has no setter, so callers change the ids by editing
    /// the list's contents, for example with Add or Clear.
    /// </summary>
    private readonly pbc::RepeatedField<long> dataGathererConfigIds_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> DataGathererConfigIds {
      get { return dataGathererConfigIds_; }
    }

    /// <summary>Field number for the "createdOn" field.</summary>
    public const int CreatedOnFieldNumber = 7;
    private long createdOn_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CreatedOn {
      get { return createdOn_; }
      set {
        createdOn_ = value;
      }
    }

    /// <summary>Field number for the "background" field.</summary>
    public const int BackgroundFieldNumber = 8;
    private bool background_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Background {
      get { return background_; }
      set {
        background_ = value;
      }
    }

    /// <summary>Field number for the "configuration" field.</summary>
    public const int ConfigurationFieldNumber = 9;
    private global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionConfiguration configuration_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionConfiguration Configuration {
      get { return configuration_; }
      set {
        configuration_ = value;
      }
    }

    /// <summary>Field number for the "analyticsDataCollectionEnabled" field.</summary>
    public const int AnalyticsDataCollectionEnabledFieldNumber = 10;
    private bool analyticsDataCollectionEnabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AnalyticsDataCollectionEnabled {
      get { return analyticsDataCollectionEnabled_; }
      set {
        analyticsDataCollectionEnabled_ = value;
      }
    }

    /// <summary>Field number for the "async2ConfigurationIds" field.</summary>
    public const int Async2ConfigurationIdsFieldNumber = 11;
    /// <summary>
    /// Tag 90 is (11 &lt;&lt; 3) | 2, which is the packed form for field 11. It follows the same
    /// pattern as the field 6 codec.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_async2ConfigurationIds_codec
        = pb::FieldCodec.ForInt64(90);
    private readonly pbc::RepeatedField<long> async2ConfigurationIds_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> Async2ConfigurationIds {
      get { return async2ConfigurationIds_; }
    }

    /// <summary>Field number for the "permanent" field.</summary>
    public const int PermanentFieldNumber = 12;
    private bool permanent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Permanent {
      get { return permanent_; }
      set {
        permanent_ = value;
      }
    }

    /// <summary>Field number for the "entryPointTypeString" field.</summary>
    public const int EntryPointTypeStringFieldNumber = 13;
    private string entryPointTypeString_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string EntryPointTypeString {
      get { return entryPointTypeString_; }
      set {
        entryPointTypeString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ruleId" field.</summary>
    public const int RuleIdFieldNumber = 14;
    private string ruleId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string RuleId {
      get { return ruleId_; }
      set {
        ruleId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "btRuleMappingEnabled" field.</summary>
    public const int BtRuleMappingEnabledFieldNumber = 15;
    /// <summary>
    /// Field 15 is the highest field number whose tag still fits in a single byte. That is why
    /// every field in this message costs one tag byte in CalculateSize.
    /// </summary>
    private bool btRuleMappingEnabled_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool BtRuleMappingEnabled {
      get { return btRuleMappingEnabled_; }
      set {
        btRuleMappingEnabled_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any object of another type into null, and the typed overload then
      // returns false for it.
      return Equals(other as BusinessTransaction);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BusinessTransaction other) {
      // The null check comes before the reference check so that Equals(null) returns false. When
      // the reference is the same object the answer is true without comparing any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles a null on either side, so two messages that both lack Parent compare
      // equal. If only one of them has it, they do not.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (EntryPointType != other.EntryPointType) return false;
      if (InternalName != other.InternalName) return false;
      if (ComponentId != other.ComponentId) return false;
      if (!object.Equals(MatchCriteria, other.MatchCriteria)) return false;
      // RepeatedField equality compares counts and elements in order. The lists [1,2] and [2,1]
      // are therefore not equal.
      if(!dataGathererConfigIds_.Equals(other.dataGathererConfigIds_)) return false;
      if (CreatedOn != other.CreatedOn) return false;
      if (Background != other.Background) return false;
      if (!object.Equals(Configuration, other.Configuration)) return false;
      if (AnalyticsDataCollectionEnabled != other.AnalyticsDataCollectionEnabled) return false;
      if(!async2ConfigurationIds_.Equals(other.async2ConfigurationIds_)) return false;
      if (Permanent != other.Permanent) return false;
      if (EntryPointTypeString != other.EntryPointTypeString) return false;
      if (RuleId != other.RuleId) return false;
      if (BtRuleMappingEnabled != other.BtRuleMappingEnabled) return false;
      // Unknown fields count toward equality. Two messages with the same known fields but
      // different unrecognized data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields at their default value are left out of the hash. A message with only default fields
      // and no unknowns hashes to exactly 1 plus the two list hashes, so equal messages still get
      // equal hashes.
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (EntryPointType.Length != 0) hash ^= EntryPointType.GetHashCode();
      if (InternalName.Length != 0) hash ^= InternalName.GetHashCode();
      if (ComponentId != 0L) hash ^= ComponentId.GetHashCode();
      if (matchCriteria_ != null) hash ^= MatchCriteria.GetHashCode();
      // The repeated fields are hashed without any emptiness check, because an empty list gives a
      // stable hash of its own.
      hash ^= dataGathererConfigIds_.GetHashCode();
      if (CreatedOn != 0L) hash ^= CreatedOn.GetHashCode();
      if (Background != false) hash ^= Background.GetHashCode();
      if (configuration_ != null) hash ^= Configuration.GetHashCode();
      if (AnalyticsDataCollectionEnabled != false) hash ^= AnalyticsDataCollectionEnabled.GetHashCode();
      hash ^= async2ConfigurationIds_.GetHashCode();
      if (Permanent != false) hash ^= Permanent.GetHashCode();
      if (EntryPointTypeString.Length != 0) hash ^= EntryPointTypeString.GetHashCode();
      if (RuleId.Length != 0) hash ^= RuleId.GetHashCode();
      if (BtRuleMappingEnabled != false) hash ^= BtRuleMappingEnabled.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute on the class also
      // uses.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes back into InternalWriteTo below, so all field encoding lives in that
    // one method.
    output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        // 10 is (1 << 3) | 2, meaning field 1 with wire type 2. The nested message is written with
        // a length prefix.
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (EntryPointType.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(EntryPointType);
      }
      if (InternalName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(InternalName);
      }
      if (ComponentId != 0L) {
        // 32 is (4 << 3) | 0, meaning field 4 as a varint. A negative id still takes ten bytes,
        // because int64 is encoded without zigzag.
        output.WriteRawTag(32);
        output.WriteInt64(ComponentId);
      }
      if (matchCriteria_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(MatchCriteria);
      }
      // The repeated field writes nothing when it is empty. Otherwise it writes one tag of 50, the
      // packed byte length, and then each id as a varint.
      dataGathererConfigIds_.WriteTo(ref output, _repeated_dataGathererConfigIds_codec);
      if (CreatedOn != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(CreatedOn);
      }
      if (Background != false) {
        output.WriteRawTag(64);
        output.WriteBool(Background);
      }
      if (configuration_ != null) {
        output.WriteRawTag(74);
        output.WriteMessage(Configuration);
      }
      if (AnalyticsDataCollectionEnabled != false) {
        output.WriteRawTag(80);
        output.WriteBool(AnalyticsDataCollectionEnabled);
      }
      // Field 11 is written in its field-number slot between fields 10 and 12, using the packed
      // codec with tag 90.
      async2ConfigurationIds_.WriteTo(ref output, _repeated_async2ConfigurationIds_codec);
      if (Permanent != false) {
        output.WriteRawTag(96);
        output.WriteBool(Permanent);
      }
      if (EntryPointTypeString.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(EntryPointTypeString);
      }
      if (RuleId.Length != 0) {
        output.WriteRawTag(114);
        output.WriteString(RuleId);
      }
      if (BtRuleMappingEnabled != false) {
        // 120 is (15 << 3) | 0. The bool is written as a single varint byte, and only when it is
        // true.
        output.WriteRawTag(120);
        output.WriteBool(BtRuleMappingEnabled);
      }
      if (_unknownFields != null) {
        // Unknown fields are appended after every known field, which keeps whatever data was read
        // but not recognized.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // This sum must match exactly what InternalWriteTo emits, because callers size output
      // buffers from it. Any field added there needs the same condition and cost here.
      int size = 0;
      if (parent_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (EntryPointType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(EntryPointType);
      }
      if (InternalName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(InternalName);
      }
      if (ComponentId != 0L) {
        // For example, ComponentId 300 takes one tag byte plus a two-byte varint (0xAC 0x02),
        // which adds 3 to the size.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ComponentId);
      }
      if (matchCriteria_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MatchCriteria);
      }
      size += dataGathererConfigIds_.CalculateSize(_repeated_dataGathererConfigIds_codec);
      if (CreatedOn != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CreatedOn);
      }
      if (Background != false) {
        // A true bool always costs one tag byte plus one value byte, so this uses the constant 2
        // instead of calling a compute helper.
        size += 1 + 1;
      }
      if (configuration_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Configuration);
      }
      if (AnalyticsDataCollectionEnabled != false) {
        size += 1 + 1;
      }
      // The list sizes include their tag and packed length only when they are non-empty, so an
      // empty list adds 0.
      size += async2ConfigurationIds_.CalculateSize(_repeated_async2ConfigurationIds_codec);
      if (Permanent != false) {
        size += 1 + 1;
      }
      if (EntryPointTypeString.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(EntryPointTypeString);
      }
      if (RuleId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RuleId);
      }
      if (BtRuleMappingEnabled != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BusinessTransaction other) {
      // Merging from null does nothing and does not throw.
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        // A nested message is merged field by field into the existing instance, not replaced. One
        // is created first only if this side lacks it.
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.ABusinessTransactionObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      // Only non-default values overwrite, so merge cannot reset a string to "" or a flag to
      // false. Merging Background false over true leaves it true.
      if (other.EntryPointType.Length != 0) {
        EntryPointType = other.EntryPointType;
      }
      if (other.InternalName.Length != 0) {
        InternalName = other.InternalName;
      }
      if (other.ComponentId != 0L) {
        ComponentId = other.ComponentId;
      }
      if (other.matchCriteria_ != null) {
        if (matchCriteria_ == null) {
          MatchCriteria = new global::Com.Ralbevel.Ee.Dto.Pb.MatchCriteria();
        }
        MatchCriteria.MergeFrom(other.MatchCriteria);
      }
      // Repeated ids are appended, not replaced. Merging [3] into [1,2] gives [1,2,3], with any
      // duplicates kept.
      dataGathererConfigIds_.Add(other.dataGathererConfigIds_);
      if (other.CreatedOn != 0L) {
        CreatedOn = other.CreatedOn;
      }
      if (other.Background != false) {
        Background = other.Background;
      }
      if (other.configuration_ != null) {
        if (configuration_ == null) {
          Configuration = new global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionConfiguration();
        }
        Configuration.MergeFrom(other.Configuration);
      }
      if (other.AnalyticsDataCollectionEnabled != false) {
        AnalyticsDataCollectionEnabled = other.AnalyticsDataCollectionEnabled;
      }
      async2ConfigurationIds_.Add(other.async2ConfigurationIds_);
      if (other.Permanent != false) {
        Permanent = other.Permanent;
      }
      if (other.EntryPointTypeString.Length != 0) {
        EntryPointTypeString = other.EntryPointTypeString;
      }
      if (other.RuleId.Length != 0) {
        RuleId = other.RuleId;
      }
      if (other.BtRuleMappingEnabled != false) {
        BtRuleMappingEnabled = other.BtRuleMappingEnabled;
      }
      // UnknownFieldSet.MergeFrom returns the combined set, which can still be null when neither
      // side has unknowns, so the result must be assigned back.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives the tag loop in InternalMergeFrom. Parsing into a non-empty instance
    // therefore follows the same overwrite and append rules as merging.
    input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Fields may arrive in any
      // order and may repeat.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits are the wire type, and 4 is end-group. Returning here hands control
      // back to the enclosing group parse without reading on.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag with no matching case, including a known field number sent with an
            // unexpected wire type, is stored in the unknown set rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When field 1 appears more than once, each occurrence merges into the same Parent
            // instead of replacing it. Fields 5 and 9 below behave the same way.
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.ABusinessTransactionObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            // When a field appears more than once, the last value read wins. This goes through the
            // property setter, which ReadString never trips because it does not return null.
            EntryPointType = input.ReadString();
            break;
          }
          case 26: {
            InternalName = input.ReadString();
            break;
          }
          case 32: {
            ComponentId = input.ReadInt64();
            break;
          }
          case 42: {
            if (matchCriteria_ == null) {
              MatchCriteria = new global::Com.Ralbevel.Ee.Dto.Pb.MatchCriteria();
            }
            input.ReadMessage(MatchCriteria);
            break;
          }
          // Both encodings are accepted. 50 is the packed block, and 48 is (6 << 3) | 0, a single
          // unpacked varint. AddEntriesFrom appends in either case.
          case 50:
          case 48: {
            dataGathererConfigIds_.AddEntriesFrom(ref input, _repeated_dataGathererConfigIds_codec);
            break;
          }
          case 56: {
            CreatedOn = input.ReadInt64();
            break;
          }
          case 64: {
            Background = input.ReadBool();
            break;
          }
          case 74: {
            if (configuration_ == null) {
              Configuration = new global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionConfiguration();
            }
            input.ReadMessage(Configuration);
            break;
          }
          case 80: {
            AnalyticsDataCollectionEnabled = input.ReadBool();
            break;
          }
          // The same dual handling applies to field 11: 90 is the packed block and 88 is a single
          // varint.
          case 90:
          case 88: {
            async2ConfigurationIds_.AddEntriesFrom(ref input, _repeated_async2ConfigurationIds_codec);
            break;
          }
          case 96: {
            Permanent = input.ReadBool();
            break;
          }
          case 106: {
            EntryPointTypeString = input.ReadString();
            break;
          }
          case 114: {
            RuleId = input.ReadString();
            break;
          }
          case 120: {
            BtRuleMappingEnabled = input.ReadBool();
            break;
          }
        }
      }
    }
  }

  /// <summary>
      /// Message describing a container type for holding a list of businesstransactionList
      /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class BusinessTransactionList : pb::IMessage<BusinessTransactionList>, pb::IBufferMessage {
    /// <summary>
    /// Builds an empty list for each parse, and each element is then read through
    /// BusinessTransaction.Parser.
    /// </summary>
    private static readonly pb::MessageParser<BusinessTransactionList> _parser = new pb::MessageParser<BusinessTransactionList>(() => new BusinessTransactionList());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<BusinessTransactionList> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes position 39, the entry right after BusinessTransaction's position 38 in the same
      // descriptor list.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[39]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransactionList() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransactionList(BusinessTransactionList other) : this() {
      // Cloning the repeated field gives the copy a list of its own, so adding to or removing from
      // the copy's list leaves the source's list as it was.
      businesstransactionList_ = other.businesstransactionList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public BusinessTransactionList Clone() {
      return new BusinessTransactionList(this);
    }

    /// <summary>Field number for the "businesstransactionList" field.</summary>
    public const int BusinesstransactionListFieldNumber = 2;
    /// <summary>
    /// 18 is (2 &lt;&lt; 3) | 2. Each BusinessTransaction is written as its own length-delimited
    /// entry under field 2, and there is no field 1 in this message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction> _repeated_businesstransactionList_codec
        = pb::FieldCodec.ForMessage(18, global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction> businesstransactionList_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction> BusinesstransactionList {
      get { return businesstransactionList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as BusinessTransactionList);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(BusinessTransactionList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Elements are compared in order using BusinessTransaction.Equals, so the same records in a
      // different order are not equal.
      if(!businesstransactionList_.Equals(other.businesstransactionList_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The list hash is always included, even when empty, so an empty list with no unknowns
      // hashes to a fixed value.
      hash ^= businesstransactionList_.GetHashCode();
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
      // Writes one tag 18 and a length prefix per element, in list order, and nothing when the
      // list is empty.
      businesstransactionList_.WriteTo(ref output, _repeated_businesstransactionList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // For each element the codec counts one tag byte, the varint length and the element's
      // CalculateSize. Two elements of 10 bytes each give 2 × (1 + 1 + 10) = 24.
      size += businesstransactionList_.CalculateSize(_repeated_businesstransactionList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(BusinessTransactionList other) {
      if (other == null) {
        return;
      }
      // Elements from the other list are appended after the existing ones, and duplicate records
      // are kept.
      businesstransactionList_.Add(other.businesstransactionList_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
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
          // Each tag 18 occurrence appends one parsed BusinessTransaction, so elements spread
          // across the input are gathered in the order they were read.
          case 18: {
            businesstransactionList_.AddEntriesFrom(ref input, _repeated_businesstransactionList_codec);
            break;
          }
        }
      }
    }
  }


  #endregion

}

#endregion Designer generated code
