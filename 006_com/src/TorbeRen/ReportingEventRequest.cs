/*
 * Holds one protocol buffer message with a string-to-string map, five lists of nested messages, a
 * long named EpochMsec, an Id string, two unsigned counters, FragmentIndex and MaxFragments, and
 * an IsDone flag. Callers fill it through the properties. WriteTo and CalculateSize then walk the
 * fields in field-number order, using the shared static codecs. Parser and
 * MergeFrom(CodedInputStream) read bytes back through InternalMergeFrom, which dispatches on each
 * wire tag. Scalars at their default value are left off the wire. Tags this type does not know are
 * kept in _unknownFields and written back out unchanged.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace TorbeRen {

  /// <summary>
  /// Makes the debugger show the JSON text that ToString produces, without surrounding quotes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ReportingEventRequest : pb::IMessage<ReportingEventRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared by all callers; its factory creates an empty message for each parse, which is then
    /// filled by merging the input into it.
    /// </summary>
    private static readonly pb::MessageParser<ReportingEventRequest> _parser = new pb::MessageParser<ReportingEventRequest>(() => new ReportingEventRequest());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, so every method that touches it
    /// either checks for null or uses an UnknownFieldSet helper that accepts null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ReportingEventRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by its position, index 7, in the file descriptor held
      // by SecAppReflection; reordering messages there would change which descriptor this returns.
      get { return global::TorbeRen.SecAppReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportingEventRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportingEventRequest(ReportingEventRequest other) : this() {
      // Each collection is cloned rather than shared, so adding to or removing from a list on the
      // copy leaves the source message's lists untouched.
      reportRuntimeVulnerabilityMap_ = other.reportRuntimeVulnerabilityMap_.Clone();
      reportComponentVulnerabilityList_ = other.reportComponentVulnerabilityList_.Clone();
      epochMsec_ = other.epochMsec_;
      reportConnectedSocketsList_ = other.reportConnectedSocketsList_.Clone();
      id_ = other.id_;
      fragmentIndex_ = other.fragmentIndex_;
      maxFragments_ = other.maxFragments_;
      isDone_ = other.isDone_;
      nodejsReportComponentVulnerabilityList_ = other.nodejsReportComponentVulnerabilityList_.Clone();
      dotnetReportComponentVulnerabilityList_ = other.dotnetReportComponentVulnerabilityList_.Clone();
      dotnetReportComponentAssemblyList_ = other.dotnetReportComponentAssemblyList_.Clone();
      // A null unknown-field set stays null in the copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportingEventRequest Clone() {
      return new ReportingEventRequest(this);
    }

    /// <summary>Field number for the "reportRuntimeVulnerabilityMap" field.</summary>
    public const int ReportRuntimeVulnerabilityMapFieldNumber = 1;
    /// <summary>
    /// Each map entry is written as a small nested record under tag 10. Inside that record the key
    /// uses tag 10 (field 1, length-delimited) and the value uses tag 18 (field 2,
    /// length-delimited). Both default to the empty string when missing.
    /// </summary>
    private static readonly pbc::MapField<string, string>.Codec _map_reportRuntimeVulnerabilityMap_codec
        = new pbc::MapField<string, string>.Codec(pb::FieldCodec.ForString(10, ""), pb::FieldCodec.ForString(18, ""), 10);
    /// <summary>
    /// Readonly with only a getter, so callers change the map in place; it can never be replaced or
    /// set to null.
    /// </summary>
    private readonly pbc::MapField<string, string> reportRuntimeVulnerabilityMap_ = new pbc::MapField<string, string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<string, string> ReportRuntimeVulnerabilityMap {
      get { return reportRuntimeVulnerabilityMap_; }
    }

    /// <summary>Field number for the "reportComponentVulnerabilityList" field.</summary>
    public const int ReportComponentVulnerabilityListFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 shifted left three bits plus wire type 2 (length-delimited): 2*8+2 = 18.
    /// Each element is written as its own length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::TorbeRen.Package> _repeated_reportComponentVulnerabilityList_codec
        = pb::FieldCodec.ForMessage(18, global::TorbeRen.Package.Parser);
    private readonly pbc::RepeatedField<global::TorbeRen.Package> reportComponentVulnerabilityList_ = new pbc::RepeatedField<global::TorbeRen.Package>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::TorbeRen.Package> ReportComponentVulnerabilityList {
      get { return reportComponentVulnerabilityList_; }
    }

    /// <summary>Field number for the "epochMsec" field.</summary>
    public const int EpochMsecFieldNumber = 3;
    private long epochMsec_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EpochMsec {
      get { return epochMsec_; }
      set {
        epochMsec_ = value;
      }
    }

    /// <summary>Field number for the "reportConnectedSocketsList" field.</summary>
    public const int ReportConnectedSocketsListFieldNumber = 4;
    /// <summary>
    /// Tag 34 = 4*8+2, field 4 as a length-delimited message, one record per list element.
    /// </summary>
    private static readonly pb::FieldCodec<global::TorbeRen.SocketConnectionEvent> _repeated_reportConnectedSocketsList_codec
        = pb::FieldCodec.ForMessage(34, global::TorbeRen.SocketConnectionEvent.Parser);
    private readonly pbc::RepeatedField<global::TorbeRen.SocketConnectionEvent> reportConnectedSocketsList_ = new pbc::RepeatedField<global::TorbeRen.SocketConnectionEvent>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::TorbeRen.SocketConnectionEvent> ReportConnectedSocketsList {
      get { return reportConnectedSocketsList_; }
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 5;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        // Rejects null by throwing, so Id is never null; Equals, GetHashCode and the writers rely
        // on this when they read Id.Length without a null check.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "fragmentIndex" field.</summary>
    public const int FragmentIndexFieldNumber = 6;
    private ulong fragmentIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong FragmentIndex {
      get { return fragmentIndex_; }
      set {
        fragmentIndex_ = value;
      }
    }

    /// <summary>Field number for the "maxFragments" field.</summary>
    public const int MaxFragmentsFieldNumber = 7;
    private ulong maxFragments_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong MaxFragments {
      get { return maxFragments_; }
      set {
        maxFragments_ = value;
      }
    }

    /// <summary>Field number for the "isDone" field.</summary>
    public const int IsDoneFieldNumber = 8;
    private bool isDone_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsDone {
      get { return isDone_; }
      set {
        isDone_ = value;
      }
    }

    /// <summary>Field number for the "nodejsReportComponentVulnerabilityList" field.</summary>
    public const int NodejsReportComponentVulnerabilityListFieldNumber = 9;
    /// <summary>
    /// Tag 74 = 9*8+2, field 9, length-delimited.
    /// </summary>
    private static readonly pb::FieldCodec<global::TorbeRen.NodeJsComponentVulnerabilityEvent> _repeated_nodejsReportComponentVulnerabilityList_codec
        = pb::FieldCodec.ForMessage(74, global::TorbeRen.NodeJsComponentVulnerabilityEvent.Parser);
    private readonly pbc::RepeatedField<global::TorbeRen.NodeJsComponentVulnerabilityEvent> nodejsReportComponentVulnerabilityList_ = new pbc::RepeatedField<global::TorbeRen.NodeJsComponentVulnerabilityEvent>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::TorbeRen.NodeJsComponentVulnerabilityEvent> NodejsReportComponentVulnerabilityList {
      get { return nodejsReportComponentVulnerabilityList_; }
    }

    /// <summary>Field number for the "dotnetReportComponentVulnerabilityList" field.</summary>
    public const int DotnetReportComponentVulnerabilityListFieldNumber = 10;
    /// <summary>
    /// Tag 82 = 10*8+2, field 10, length-delimited.
    /// </summary>
    private static readonly pb::FieldCodec<global::TorbeRen.DotNetComponentVulnerabilityEvent> _repeated_dotnetReportComponentVulnerabilityList_codec
        = pb::FieldCodec.ForMessage(82, global::TorbeRen.DotNetComponentVulnerabilityEvent.Parser);
    private readonly pbc::RepeatedField<global::TorbeRen.DotNetComponentVulnerabilityEvent> dotnetReportComponentVulnerabilityList_ = new pbc::RepeatedField<global::TorbeRen.DotNetComponentVulnerabilityEvent>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::TorbeRen.DotNetComponentVulnerabilityEvent> DotnetReportComponentVulnerabilityList {
      get { return dotnetReportComponentVulnerabilityList_; }
    }

    /// <summary>Field number for the "dotnetReportComponentAssemblyList" field.</summary>
    public const int DotnetReportComponentAssemblyListFieldNumber = 11;
    /// <summary>
    /// Tag 90 = 11*8+2, field 11, length-delimited.
    /// </summary>
    private static readonly pb::FieldCodec<global::TorbeRen.DotNetLibraryLoadedEvent> _repeated_dotnetReportComponentAssemblyList_codec
        = pb::FieldCodec.ForMessage(90, global::TorbeRen.DotNetLibraryLoadedEvent.Parser);
    private readonly pbc::RepeatedField<global::TorbeRen.DotNetLibraryLoadedEvent> dotnetReportComponentAssemblyList_ = new pbc::RepeatedField<global::TorbeRen.DotNetLibraryLoadedEvent>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::TorbeRen.DotNetLibraryLoadedEvent> DotnetReportComponentAssemblyList {
      get { return dotnetReportComponentAssemblyList_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast yields null for any object of another type, and the typed Equals returns false
      // for null.
      return Equals(other as ReportingEventRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ReportingEventRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Map equality compares entries by key and value, not insertion order; the list comparisons
      // below compare element by element in order.
      if (!ReportRuntimeVulnerabilityMap.Equals(other.ReportRuntimeVulnerabilityMap)) return false;
      if(!reportComponentVulnerabilityList_.Equals(other.reportComponentVulnerabilityList_)) return false;
      if (EpochMsec != other.EpochMsec) return false;
      if(!reportConnectedSocketsList_.Equals(other.reportConnectedSocketsList_)) return false;
      if (Id != other.Id) return false;
      if (FragmentIndex != other.FragmentIndex) return false;
      if (MaxFragments != other.MaxFragments) return false;
      if (IsDone != other.IsDone) return false;
      if(!nodejsReportComponentVulnerabilityList_.Equals(other.nodejsReportComponentVulnerabilityList_)) return false;
      if(!dotnetReportComponentVulnerabilityList_.Equals(other.dotnetReportComponentVulnerabilityList_)) return false;
      if(!dotnetReportComponentAssemblyList_.Equals(other.dotnetReportComponentAssemblyList_)) return false;
      // The static object.Equals treats two null sets as equal and a null and a non-null set as
      // different.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Scalars at their default are skipped, matching the writer, which also omits them. Every
      // non-default field is folded in with XOR, so equal messages always give equal hashes.
      int hash = 1;
      hash ^= ReportRuntimeVulnerabilityMap.GetHashCode();
      hash ^= reportComponentVulnerabilityList_.GetHashCode();
      if (EpochMsec != 0L) hash ^= EpochMsec.GetHashCode();
      hash ^= reportConnectedSocketsList_.GetHashCode();
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (FragmentIndex != 0UL) hash ^= FragmentIndex.GetHashCode();
      if (MaxFragments != 0UL) hash ^= MaxFragments.GetHashCode();
      if (IsDone != false) hash ^= IsDone.GetHashCode();
      hash ^= nodejsReportComponentVulnerabilityList_.GetHashCode();
      hash ^= dotnetReportComponentVulnerabilityList_.GetHashCode();
      hash ^= dotnetReportComponentAssemblyList_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which reaches InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order; unknown fields follow last. The reader
      // accepts any order, so this order only keeps the output stable.
      reportRuntimeVulnerabilityMap_.WriteTo(ref output, _map_reportRuntimeVulnerabilityMap_codec);
      reportComponentVulnerabilityList_.WriteTo(ref output, _repeated_reportComponentVulnerabilityList_codec);
      if (EpochMsec != 0L) {
        // Tag 24 = 3*8+0, field 3 as a varint. Zero is not written, so a reader sees zero by
        // default either way.
        output.WriteRawTag(24);
        output.WriteInt64(EpochMsec);
      }
      reportConnectedSocketsList_.WriteTo(ref output, _repeated_reportConnectedSocketsList_codec);
      if (Id.Length != 0) {
        // Tag 42 = 5*8+2. For Id "ab" this emits 42, then the length 2, then the two UTF-8 bytes.
        output.WriteRawTag(42);
        output.WriteString(Id);
      }
      if (FragmentIndex != 0UL) {
        // Tag 48 = 6*8+0, a varint.
        output.WriteRawTag(48);
        output.WriteUInt64(FragmentIndex);
      }
      if (MaxFragments != 0UL) {
        // Tag 56 = 7*8+0, a varint.
        output.WriteRawTag(56);
        output.WriteUInt64(MaxFragments);
      }
      if (IsDone != false) {
        // Tag 64 = 8*8+0; only true is ever written.
        output.WriteRawTag(64);
        output.WriteBool(IsDone);
      }
      nodejsReportComponentVulnerabilityList_.WriteTo(ref output, _repeated_nodejsReportComponentVulnerabilityList_codec);
      dotnetReportComponentVulnerabilityList_.WriteTo(ref output, _repeated_dotnetReportComponentVulnerabilityList_codec);
      dotnetReportComponentAssemblyList_.WriteTo(ref output, _repeated_dotnetReportComponentAssemblyList_codec);
      // Re-emits tags that were read but not recognized, so a parse-and-write round trip keeps
      // them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo field for field, since callers use this to size buffers and
      // length prefixes. Each tag here fits in one byte because all field numbers are at most 15,
      // hence the 1 + value size terms.
      int size = 0;
      size += reportRuntimeVulnerabilityMap_.CalculateSize(_map_reportRuntimeVulnerabilityMap_codec);
      size += reportComponentVulnerabilityList_.CalculateSize(_repeated_reportComponentVulnerabilityList_codec);
      if (EpochMsec != 0L) {
        // For EpochMsec = 300 the varint takes 2 bytes, so this adds 1 + 2 = 3. A negative value
        // always takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(EpochMsec);
      }
      size += reportConnectedSocketsList_.CalculateSize(_repeated_reportConnectedSocketsList_codec);
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (FragmentIndex != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(FragmentIndex);
      }
      if (MaxFragments != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MaxFragments);
      }
      if (IsDone != false) {
        // One tag byte plus one byte for the encoded true.
        size += 1 + 1;
      }
      size += nodejsReportComponentVulnerabilityList_.CalculateSize(_repeated_nodejsReportComponentVulnerabilityList_codec);
      size += dotnetReportComponentVulnerabilityList_.CalculateSize(_repeated_dotnetReportComponentVulnerabilityList_codec);
      size += dotnetReportComponentAssemblyList_.CalculateSize(_repeated_dotnetReportComponentAssemblyList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ReportingEventRequest other) {
      // A null source is ignored rather than rejected.
      if (other == null) {
        return;
      }
      // Entries from other are added, and keys already present take other's value.
      reportRuntimeVulnerabilityMap_.MergeFrom(other.reportRuntimeVulnerabilityMap_);
      // Lists are appended, never replaced, so merging the same source twice duplicates its
      // elements.
      reportComponentVulnerabilityList_.Add(other.reportComponentVulnerabilityList_);
      // Only non-default values overwrite; merging cannot reset a field back to zero, empty or
      // false.
      if (other.EpochMsec != 0L) {
        EpochMsec = other.EpochMsec;
      }
      reportConnectedSocketsList_.Add(other.reportConnectedSocketsList_);
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.FragmentIndex != 0UL) {
        FragmentIndex = other.FragmentIndex;
      }
      if (other.MaxFragments != 0UL) {
        MaxFragments = other.MaxFragments;
      }
      if (other.IsDone != false) {
        IsDone = other.IsDone;
      }
      nodejsReportComponentVulnerabilityList_.Add(other.nodejsReportComponentVulnerabilityList_);
      dotnetReportComponentVulnerabilityList_.Add(other.dotnetReportComponentVulnerabilityList_);
      dotnetReportComponentAssemblyList_.Add(other.dotnetReportComponentAssemblyList_);
      // Combines both unknown-field sets; the result stays null only if both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the library, which calls InternalMergeFrom; existing content is merged into,
      // not cleared.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of an enclosing group; returning here leaves that tag for the
        // caller that opened the group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below, including a known field number arriving with an unexpected
            // wire type, is stored as an unknown field instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence of tag 10 carries exactly one map entry; a repeated key takes the
            // later value.
            reportRuntimeVulnerabilityMap_.AddEntriesFrom(ref input, _map_reportRuntimeVulnerabilityMap_codec);
            break;
          }
          case 18: {
            // Each occurrence of tag 18 appends one parsed element, so the list grows across
            // repeated tags.
            reportComponentVulnerabilityList_.AddEntriesFrom(ref input, _repeated_reportComponentVulnerabilityList_codec);
            break;
          }
          case 24: {
            // A scalar field seen more than once keeps the last value read.
            EpochMsec = input.ReadInt64();
            break;
          }
          case 34: {
            reportConnectedSocketsList_.AddEntriesFrom(ref input, _repeated_reportConnectedSocketsList_codec);
            break;
          }
          case 42: {
            // Throws through the Id setter only on null, which ReadString does not return; an
            // empty string is accepted.
            Id = input.ReadString();
            break;
          }
          case 48: {
            FragmentIndex = input.ReadUInt64();
            break;
          }
          case 56: {
            MaxFragments = input.ReadUInt64();
            break;
          }
          case 64: {
            IsDone = input.ReadBool();
            break;
          }
          case 74: {
            nodejsReportComponentVulnerabilityList_.AddEntriesFrom(ref input, _repeated_nodejsReportComponentVulnerabilityList_codec);
            break;
          }
          case 82: {
            dotnetReportComponentVulnerabilityList_.AddEntriesFrom(ref input, _repeated_dotnetReportComponentVulnerabilityList_codec);
            break;
          }
          case 90: {
            dotnetReportComponentAssemblyList_.AddEntriesFrom(ref input, _repeated_dotnetReportComponentAssemblyList_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
