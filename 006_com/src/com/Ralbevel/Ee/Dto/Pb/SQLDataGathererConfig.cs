/*
 * Carries six fields: two nested messages (an ADataGathererConfig and a StringMatch), two strings,
 * a list of 64-bit ids and a list of MethodInvocationDataGathererConfig messages. It converts them
 * to and from the protobuf binary format through the Google.Protobuf runtime. Reading goes through
 * Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, writing goes through WriteTo into
 * InternalWriteTo, and CalculateSize must predict exactly the bytes InternalWriteTo emits. A null
 * nested message or an empty string counts as unset and is skipped when writing, hashing and
 * merging, while the lists are never null but may be empty. Unhandled tags are kept in
 * _unknownFields and written after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  /// <summary>
  ///SQL configuraiton
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class SQLDataGathererConfig : pb::IMessage<SQLDataGathererConfig>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser, where each parse starts from a new empty config.
    /// </summary>
    private static readonly pb::MessageParser<SQLDataGathererConfig> _parser = new pb::MessageParser<SQLDataGathererConfig>(() => new SQLDataGathererConfig());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SQLDataGathererConfig> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Sits at position 55 in the file descriptor's message list, one after SLA at 54, so the
      // index must follow the order in which the file declares its messages.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[55]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SQLDataGathererConfig() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SQLDataGathererConfig(SQLDataGathererConfig other) : this() {
      // Nested messages are cloned and the lists are copied through Clone, so editing the copy's
      // Parent, Match or lists does not touch the source. Strings are immutable and can be shared
      // by reference.
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      match_ = other.match_ != null ? other.match_.Clone() : null;
      excludeType_ = other.excludeType_;
      unresolvedBackendCallInfoIds_ = other.unresolvedBackendCallInfoIds_.Clone();
      sqlQuery_ = other.sqlQuery_;
      methodDataGathererConfigs_ = other.methodDataGathererConfigs_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SQLDataGathererConfig Clone() {
      return new SQLDataGathererConfig(this);
    }

    /// <summary>Field number for the "parent" field.</summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.ADataGathererConfig parent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.ADataGathererConfig Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    /// <summary>Field number for the "match" field.</summary>
    public const int MatchFieldNumber = 2;
    private global::Com.Ralbevel.Ee.Dto.Pb.StringMatch match_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.StringMatch Match {
      get { return match_; }
      set {
        match_ = value;
      }
    }

    /// <summary>Field number for the "excludeType" field.</summary>
    public const int ExcludeTypeFieldNumber = 3;
    /// <summary>
    /// Starts as the empty string and the setter rejects null, so ExcludeType is never null and
    /// code reads .Length on it without a check.
    /// </summary>
    private string excludeType_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ExcludeType {
      get { return excludeType_; }
      set {
        // Assigning null throws ArgumentNullException, so set "" to clear the field.
        excludeType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "unresolvedBackendCallInfoIds" field.</summary>
    public const int UnresolvedBackendCallInfoIdsFieldNumber = 4;
    /// <summary>
    /// Codec for field 4 in packed form: tag 34 is 4 &lt;&lt; 3 | 2, so all ids go out under one
    /// tag as a length-prefixed run of varints.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_unresolvedBackendCallInfoIds_codec
        = pb::FieldCodec.ForInt64(34);
    /// <summary>
    /// Readonly and exposed without a setter, so callers can change the contents but cannot replace
    /// the list or set it to null.
    /// </summary>
    private readonly pbc::RepeatedField<long> unresolvedBackendCallInfoIds_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> UnresolvedBackendCallInfoIds {
      get { return unresolvedBackendCallInfoIds_; }
    }

    /// <summary>Field number for the "sqlQuery" field.</summary>
    public const int SqlQueryFieldNumber = 5;
    private string sqlQuery_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SqlQuery {
      get { return sqlQuery_; }
      set {
        sqlQuery_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "methodDataGathererConfigs" field.</summary>
    public const int MethodDataGathererConfigsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is field 6 with wire type 2 (6 &lt;&lt; 3 | 2). Each element is written as its own
    /// tagged, length-prefixed message, and the element Parser is used when reading.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> _repeated_methodDataGathererConfigs_codec
        = pb::FieldCodec.ForMessage(50, global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> methodDataGathererConfigs_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.MethodInvocationDataGathererConfig> MethodDataGathererConfigs {
      get { return methodDataGathererConfigs_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SQLDataGathererConfig);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SQLDataGathererConfig other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Parent, other.Parent)) return false;
      if (!object.Equals(Match, other.Match)) return false;
      // Strings compare by value, so two empty strings count as equal, which matches GetHashCode
      // skipping empty strings.
      if (ExcludeType != other.ExcludeType) return false;
      // RepeatedField equality compares element by element in order, so [1, 2] and [2, 1] differ.
      if(!unresolvedBackendCallInfoIds_.Equals(other.unresolvedBackendCallInfoIds_)) return false;
      if (SqlQuery != other.SqlQuery) return false;
      if(!methodDataGathererConfigs_.Equals(other.methodDataGathererConfigs_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (match_ != null) hash ^= Match.GetHashCode();
      if (ExcludeType.Length != 0) hash ^= ExcludeType.GetHashCode();
      hash ^= unresolvedBackendCallInfoIds_.GetHashCode();
      if (SqlQuery.Length != 0) hash ^= SqlQuery.GetHashCode();
      hash ^= methodDataGathererConfigs_.GetHashCode();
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
      if (parent_ != null) {
        // Fields are written in field-number order. Tag 10 is field 1 (1 << 3 | 2), 18 is field 2,
        // 26 is field 3 and 42 (5 << 3 | 2) is field 5, all length-delimited.
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (match_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Match);
      }
      if (ExcludeType.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(ExcludeType);
      }
      // Writes nothing for an empty list. Otherwise it writes one tag 34, the byte length, then
      // the ids as varints, so ids 1, 2, 300 become 34, 4, 1, 2, 172, 2.
      unresolvedBackendCallInfoIds_.WriteTo(ref output, _repeated_unresolvedBackendCallInfoIds_codec);
      if (SqlQuery.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(SqlQuery);
      }
      // Each list element becomes a separate tag-50 record, so the order of the list is kept on
      // the wire.
      methodDataGathererConfigs_.WriteTo(ref output, _repeated_methodDataGathererConfigs_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        // Each present single field costs 1 tag byte, since every tag here is below 128, plus its
        // length prefix and body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (match_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Match);
      }
      if (ExcludeType.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ExcludeType);
      }
      // For the packed ids this counts the tag byte, the length prefix and every varint. Ids 1, 2,
      // 300 give 1 + 1 + 4 = 6 bytes, and an empty list gives 0.
      size += unresolvedBackendCallInfoIds_.CalculateSize(_repeated_unresolvedBackendCallInfoIds_codec);
      if (SqlQuery.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SqlQuery);
      }
      size += methodDataGathererConfigs_.CalculateSize(_repeated_methodDataGathererConfigs_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SQLDataGathererConfig other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.ADataGathererConfig();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.match_ != null) {
        if (match_ == null) {
          Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
        }
        Match.MergeFrom(other.Match);
      }
      // A source string replaces this one only when it is non-empty, so merging a source whose
      // ExcludeType is "" keeps this message's value.
      if (other.ExcludeType.Length != 0) {
        ExcludeType = other.ExcludeType;
      }
      // Lists are appended, not replaced or deduplicated, so merging ids [1, 2] into [2] gives [2,
      // 1, 2].
      unresolvedBackendCallInfoIds_.Add(other.unresolvedBackendCallInfoIds_);
      if (other.SqlQuery.Length != 0) {
        SqlQuery = other.SqlQuery;
      }
      // Configs from other are added after the existing ones, keeping both runs in their order.
      methodDataGathererConfigs_.Add(other.methodDataGathererConfigs_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops over tags until ReadTag returns 0 at the end of the input or of the enclosing length
      // limit.
      while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
        switch(tag) {
          default:
            // Tags with an unhandled field number, or with a handled number but a different wire
            // type, are stored and later written back.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.ADataGathererConfig();
            }
            // A repeated tag 10 merges into the existing Parent rather than replacing it.
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            if (match_ == null) {
              Match = new global::Com.Ralbevel.Ee.Dto.Pb.StringMatch();
            }
            input.ReadMessage(Match);
            break;
          }
          case 26: {
            // A later occurrence of tag 26 overwrites an earlier one, and ReadString decodes the
            // UTF-8 bytes.
            ExcludeType = input.ReadString();
            break;
          }
          // Both encodings of field 4 are accepted: 34 is a packed run (wire type 2) and 32 (4 <<
          // 3 | 0) is a single unpacked varint. AddEntriesFrom appends in either case, so a stream
          // may mix them.
          case 34:
          case 32: {
            unresolvedBackendCallInfoIds_.AddEntriesFrom(ref input, _repeated_unresolvedBackendCallInfoIds_codec);
            break;
          }
          case 42: {
            SqlQuery = input.ReadString();
            break;
          }
          case 50: {
            // Each tag-50 record is parsed as one MethodInvocationDataGathererConfig by the
            // codec's parser and appended to the list.
            methodDataGathererConfigs_.AddEntriesFrom(ref input, _repeated_methodDataGathererConfigs_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
