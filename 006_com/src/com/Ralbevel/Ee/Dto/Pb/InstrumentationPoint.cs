/*
 * Holds one instrumentation point as a protobuf message: an optional parent object and method
 * definition, two lists of nested metric and data-gatherer messages, a flag, and a list of 64-bit
 * transaction ids. Writing runs WriteTo into InternalWriteTo, which emits the fields that are set
 * in field-number order. CalculateSize must count exactly the same bytes. Parsing runs
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on wire tags and keeps any
 * unrecognised field in _unknownFields so that field is written back unchanged. Equality, hashing,
 * cloning and object merging all visit the same six fields plus the unknown set.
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
  internal sealed class InstrumentationPoint : pb::IMessage<InstrumentationPoint>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared factory behind Parser; each parse starts from a fresh empty instance built by this
    /// lambda.
    /// </summary>
    private static readonly pb::MessageParser<InstrumentationPoint> _parser = new pb::MessageParser<InstrumentationPoint>(() => new InstrumentationPoint());
    /// <summary>
    /// Holds wire fields whose tags this class does not handle. It stays null until one arrives,
    /// and the methods below treat null as empty.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<InstrumentationPoint> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks up this type's descriptor by its position, 16, in the shared file descriptor's
      // message list.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[16]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Codec for field 3: 26 is (3 &lt;&lt; 3) | 2, the length-delimited wire type, so each element
    /// is written as its own tagged, length-prefixed sub-message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition> _repeated_customMetricDefinitions_codec
        = pb::FieldCodec.ForMessage(26, global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition> customMetricDefinitions_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition>();
    /// <summary>
    /// Field 4 uses tag 34, which is (4 &lt;&lt; 3) | 2, with the same per-element length-delimited
    /// encoding.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> _repeated_dataGathererConfigurations_codec
        = pb::FieldCodec.ForMessage(34, global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> dataGathererConfigurations_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig>();
    public InstrumentationPoint() {
    }

    /// <summary>
    /// Makes a deep copy: both sub-messages and all three lists are cloned, so editing the copy
    /// never changes other. A null sub-message stays null.
    /// </summary>
    public InstrumentationPoint(InstrumentationPoint other) : this() {
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      methodDefinition_ = other.methodDefinition_ != null ? other.methodDefinition_.Clone() : null;
      customMetricDefinitions_ = other.customMetricDefinitions_.Clone();
      dataGathererConfigurations_ = other.dataGathererConfigurations_.Clone();
      applyForAllTransactions_ = other.applyForAllTransactions_;
      businessTransactionIds_ = other.businessTransactionIds_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public InstrumentationPoint Clone() {
      return new InstrumentationPoint(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject parent_;
    public global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    /// <summary>Field number for the "methodDefinition" field.</summary>
    public const int MethodDefinitionFieldNumber = 2;
    private global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition methodDefinition_;
    public global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition MethodDefinition {
      get { return methodDefinition_; }
      set {
        methodDefinition_ = value;
      }
    }

    /// <summary>Field number for the "customMetricDefinitions" field.</summary>
    public const int CustomMetricDefinitionsFieldNumber = 3;
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.InfoPointMetricDefinition> CustomMetricDefinitions {
      get { return customMetricDefinitions_; }
    }

    /// <summary>Field number for the "dataGathererConfigurations" field.</summary>
    public const int DataGathererConfigurationsFieldNumber = 4;
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> DataGathererConfigurations {
      get { return dataGathererConfigurations_; }
    }

    /// <summary>Field number for the "applyForAllTransactions" field.</summary>
    public const int ApplyForAllTransactionsFieldNumber = 5;
    private bool applyForAllTransactions_;
    public bool ApplyForAllTransactions {
      get { return applyForAllTransactions_; }
      set {
        applyForAllTransactions_ = value;
      }
    }

    /// <summary>Field number for the "businessTransactionIds" field.</summary>
    public const int BusinessTransactionIdsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is (6 &lt;&lt; 3) | 2, the length-delimited form, so the ids are written packed: one
    /// tag, one total length, then each id as a varint.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_businessTransactionIds_codec
        = pb::FieldCodec.ForInt64(50);
    private readonly pbc::RepeatedField<long> businessTransactionIds_ = new pbc::RepeatedField<long>();
    public pbc::RepeatedField<long> BusinessTransactionIds {
      get { return businessTransactionIds_; }
    }

    public override bool Equals(object other) {
      return Equals(other as InstrumentationPoint);
    }

    public bool Equals(InstrumentationPoint other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles the null cases: two unset sub-messages compare equal, while one set
      // and one unset differ.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (!object.Equals(MethodDefinition, other.MethodDefinition)) return false;
      // RepeatedField equality compares the counts and then each element in order, so the same
      // items in a different order are unequal.
      if(!customMetricDefinitions_.Equals(other.customMetricDefinitions_)) return false;
      if(!dataGathererConfigurations_.Equals(other.dataGathererConfigurations_)) return false;
      if (ApplyForAllTransactions != other.ApplyForAllTransactions) return false;
      if(!businessTransactionIds_.Equals(other.businessTransactionIds_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Unset sub-messages and a false flag are skipped, so they contribute nothing and the hash
    /// stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (methodDefinition_ != null) hash ^= MethodDefinition.GetHashCode();
      hash ^= customMetricDefinitions_.GetHashCode();
      hash ^= dataGathererConfigurations_.GetHashCode();
      if (ApplyForAllTransactions != false) hash ^= ApplyForAllTransactions.GetHashCode();
      hash ^= businessTransactionIds_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Returns a JSON rendering for debugging, which is also what the debugger display attribute
    /// shows.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes only fields that differ from their defaults: unset sub-messages, a false flag and
    /// empty lists emit no bytes. Tags 10 = (1 &lt;&lt; 3) | 2 and 18 = (2 &lt;&lt; 3) | 2 mark
    /// length-delimited sub-messages, and 40 = (5 &lt;&lt; 3) | 0 marks a varint. Unknown fields
    /// are written last, after every known one.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (methodDefinition_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(MethodDefinition);
      }
      customMetricDefinitions_.WriteTo(ref output, _repeated_customMetricDefinitions_codec);
      dataGathererConfigurations_.WriteTo(ref output, _repeated_dataGathererConfigurations_codec);
      if (ApplyForAllTransactions != false) {
        output.WriteRawTag(40);
        output.WriteBool(ApplyForAllTransactions);
      }
      businessTransactionIds_.WriteTo(ref output, _repeated_businessTransactionIds_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo. Every field number is below 16, so each tag
    /// fits in one byte, which is the leading 1 added per field.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (methodDefinition_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(MethodDefinition);
      }
      size += customMetricDefinitions_.CalculateSize(_repeated_customMetricDefinitions_codec);
      size += dataGathererConfigurations_.CalculateSize(_repeated_dataGathererConfigurations_codec);
      if (ApplyForAllTransactions != false) {
        // One tag byte plus one byte for the varint 0 or 1.
        size += 1 + 1;
      }
      size += businessTransactionIds_.CalculateSize(_repeated_businessTransactionIds_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges rather than replaces. Set sub-messages merge recursively into ours, which are created
    /// if missing. Lists are appended. The flag is copied only when other's is true, so a false in
    /// other never clears a true here. A null other does nothing.
    /// </summary>
    public void MergeFrom(InstrumentationPoint other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.methodDefinition_ != null) {
        if (methodDefinition_ == null) {
          MethodDefinition = new global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition();
        }
        MethodDefinition.MergeFrom(other.MethodDefinition);
      }
      customMetricDefinitions_.Add(other.customMetricDefinitions_);
      dataGathererConfigurations_.Add(other.dataGathererConfigurations_);
      if (other.ApplyForAllTransactions != false) {
        ApplyForAllTransactions = other.ApplyForAllTransactions;
      }
      businessTransactionIds_.Add(other.businessTransactionIds_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input. A tag whose low three bits are 4 is
    /// an end-group marker, which ends this message when it is parsed as a group.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are kept so that a later write reproduces them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second occurrence of field 1 merges into the existing parent instead of replacing
            // it.
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.APersistentObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            if (methodDefinition_ == null) {
              MethodDefinition = new global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition();
            }
            input.ReadMessage(MethodDefinition);
            break;
          }
          case 26: {
            customMetricDefinitions_.AddEntriesFrom(ref input, _repeated_customMetricDefinitions_codec);
            break;
          }
          case 34: {
            dataGathererConfigurations_.AddEntriesFrom(ref input, _repeated_dataGathererConfigurations_codec);
            break;
          }
          case 40: {
            ApplyForAllTransactions = input.ReadBool();
            break;
          }
          // Both encodings of field 6 are accepted: 50 for packed data and 48 = (6 << 3) | 0 for
          // one unpacked varint per id. AddEntriesFrom appends the ids in either case.
          case 50:
          case 48: {
            businessTransactionIds_.AddEntriesFrom(ref input, _repeated_businessTransactionIds_codec);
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
