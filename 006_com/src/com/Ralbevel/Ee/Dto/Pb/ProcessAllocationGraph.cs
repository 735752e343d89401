/*
 * Defines two protobuf messages. ProcessAllocationGraph holds two int32 counts and two repeated
 * lists of AllocationElement. ProcessAllocationGraphData wraps one optional ProcessAllocationGraph
 * together with a bool flag, a byte payload and an int32 length. In both types, the public WriteTo
 * and MergeFrom(CodedInputStream) hand the work to the Google.Protobuf stream, which calls back
 * into InternalWriteTo and InternalMergeFrom to emit or read tags. A scalar field holding zero or
 * false is skipped in output, size, hash and merge, so on the wire it looks the same as an absent
 * field. Tags this code does not recognise are kept in _unknownFields and written back out, so a
 * parse-and-write round trip keeps them.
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
  /// Message with two scalar counts (field numbers 2 and 4) and two lists of AllocationElement
  /// (field numbers 5 and 6), all serialized in ascending field-number order.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ProcessAllocationGraph : pb::IMessage<ProcessAllocationGraph>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory creates a fresh, empty instance for each parse, so parsing never
    /// merges into a message the caller already holds.
    /// </summary>
    private static readonly pb::MessageParser<ProcessAllocationGraph> _parser = new pb::MessageParser<ProcessAllocationGraph>(() => new ProcessAllocationGraph());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProcessAllocationGraph> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by position 15 in the reflection class's MessageTypes
      // list, so that position must match the type's place in that descriptor.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[15]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraph() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraph(ProcessAllocationGraph other) : this() {
      // The scalars are plain value copies, while both lists and the unknown-field set go through
      // their own Clone calls, so a later Add on either copy leaves the other list's contents
      // unchanged.
      totalElementCount_ = other.totalElementCount_;
      numRoots_ = other.numRoots_;
      roots_ = other.roots_.Clone();
      procAllocationGraphRoots_ = other.procAllocationGraphRoots_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraph Clone() {
      return new ProcessAllocationGraph(this);
    }

    /// <summary>Field number for the "TotalElementCount" field.</summary>
    public const int TotalElementCountFieldNumber = 2;
    /// <summary>
    /// Wire tag for this field is (2 &lt;&lt; 3) | 0 = 16, a varint, which is the value matched in
    /// InternalWriteTo and InternalMergeFrom.
    /// </summary>
    private int totalElementCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int TotalElementCount {
      get { return totalElementCount_; }
      set {
        totalElementCount_ = value;
      }
    }

    /// <summary>Field number for the "NumRoots" field.</summary>
    public const int NumRootsFieldNumber = 4;
    /// <summary>
    /// Wire tag is (4 &lt;&lt; 3) | 0 = 32, a varint.
    /// </summary>
    private int numRoots_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NumRoots {
      get { return numRoots_; }
      set {
        numRoots_ = value;
      }
    }

    /// <summary>Field number for the "Roots" field.</summary>
    public const int RootsFieldNumber = 5;
    /// <summary>
    /// Tag 42 is (5 &lt;&lt; 3) | 2, a length-delimited entry; each list element is written as its
    /// own tagged, length-prefixed AllocationElement.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> _repeated_roots_codec
        = pb::FieldCodec.ForMessage(42, global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement.Parser);
    /// <summary>
    /// Readonly with only a getter, so the list is never null and callers change it in place
    /// through Add, Clear and similar calls rather than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> roots_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> Roots {
      get { return roots_; }
    }

    /// <summary>Field number for the "ProcAllocationGraphRoots" field.</summary>
    public const int ProcAllocationGraphRootsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is (6 &lt;&lt; 3) | 2, the length-delimited form for field 6.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> _repeated_procAllocationGraphRoots_codec
        = pb::FieldCodec.ForMessage(50, global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> procAllocationGraphRoots_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.AllocationElement> ProcAllocationGraphRoots {
      get { return procAllocationGraphRoots_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProcessAllocationGraph);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProcessAllocationGraph other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared first as a cheap early exit; the lists then compare element by
      // element in order, so the same elements in a different order make two messages unequal.
      if (TotalElementCount != other.TotalElementCount) return false;
      if (NumRoots != other.NumRoots) return false;
      if(!roots_.Equals(other.roots_)) return false;
      if(!procAllocationGraphRoots_.Equals(other.procAllocationGraphRoots_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A zero field adds nothing to the hash. That keeps it consistent with Equals, because a
      // zero value and an unset value are the same state here.
      if (TotalElementCount != 0) hash ^= TotalElementCount.GetHashCode();
      if (NumRoots != 0) hash ^= NumRoots.GetHashCode();
      hash ^= roots_.GetHashCode();
      hash ^= procAllocationGraphRoots_.GetHashCode();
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
      // Goes through WriteRawMessage, which ends up in InternalWriteTo below; both paths must emit
      // the same bytes that CalculateSize counts.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each scalar is preceded by its one-byte tag and is omitted when zero. For example,
      // TotalElementCount = 7 emits bytes 16 then 7.
      if (TotalElementCount != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(TotalElementCount);
      }
      if (NumRoots != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(NumRoots);
      }
      // Lists are written after the scalars and each element carries its own tag, so an empty list
      // writes nothing.
      roots_.WriteTo(ref output, _repeated_roots_codec);
      procAllocationGraphRoots_.WriteTo(ref output, _repeated_procAllocationGraphRoots_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (TotalElementCount != 0) {
        // Adds one tag byte plus the varint length. For example, 300 needs two varint bytes,
        // giving 3. A negative int32 is sign-extended to ten varint bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TotalElementCount);
      }
      if (NumRoots != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NumRoots);
      }
      // The codec counts tag, length prefix and body for every element of the list.
      size += roots_.CalculateSize(_repeated_roots_codec);
      size += procAllocationGraphRoots_.CalculateSize(_repeated_procAllocationGraphRoots_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProcessAllocationGraph other) {
      if (other == null) {
        return;
      }
      // Only non-zero scalars overwrite the target, so merging a message whose count is 0 keeps
      // the existing count.
      if (other.TotalElementCount != 0) {
        TotalElementCount = other.TotalElementCount;
      }
      if (other.NumRoots != 0) {
        NumRoots = other.NumRoots;
      }
      // Lists are appended rather than replaced. Merging a message with 2 roots into one with 3
      // yields 5 roots, and duplicates are kept.
      roots_.Add(other.roots_);
      procAllocationGraphRoots_.Add(other.procAllocationGraphRoots_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Entry point for stream parsing; merges into the current contents instead of clearing them
      // first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group; returning here leaves the enclosing parser to handle that tag.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with a different wire
            // type, is stored as an unknown field rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // A repeated scalar tag simply overwrites, so the last occurrence in the input wins.
          case 16: {
            TotalElementCount = input.ReadInt32();
            break;
          }
          case 32: {
            NumRoots = input.ReadInt32();
            break;
          }
          case 42: {
            // Each occurrence of tag 42 appends one parsed element, so elements spread across the
            // input are collected in arrival order.
            roots_.AddEntriesFrom(ref input, _repeated_roots_codec);
            break;
          }
          case 50: {
            procAllocationGraphRoots_.AddEntriesFrom(ref input, _repeated_procAllocationGraphRoots_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Message that holds an optional nested ProcessAllocationGraph plus a bool flag, a byte payload
  /// and an int32 length, at field numbers 2 to 5.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ProcessAllocationGraphData : pb::IMessage<ProcessAllocationGraphData>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ProcessAllocationGraphData> _parser = new pb::MessageParser<ProcessAllocationGraphData>(() => new ProcessAllocationGraphData());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProcessAllocationGraphData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor is taken from position 16 of the same reflection list used by
      // ProcessAllocationGraph.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.TransactionMonitorReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraphData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraphData(ProcessAllocationGraphData other) : this() {
      // The nested graph is cloned only when present, so a null stays null. The ByteString
      // reference is copied directly.
      allocationGraph_ = other.allocationGraph_ != null ? other.allocationGraph_.Clone() : null;
      compressed_ = other.compressed_;
      compressedData_ = other.compressedData_;
      originalLength_ = other.originalLength_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProcessAllocationGraphData Clone() {
      return new ProcessAllocationGraphData(this);
    }

    /// <summary>Field number for the "AllocationGraph" field.</summary>
    public const int AllocationGraphFieldNumber = 2;
    /// <summary>
    /// Null means the field is absent; it is written only when non-null, with tag (2 &lt;&lt; 3) |
    /// 2 = 18.
    /// </summary>
    private global::Com.Ralbevel.Ee.Dto.Pb.ProcessAllocationGraph allocationGraph_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.ProcessAllocationGraph AllocationGraph {
      get { return allocationGraph_; }
      set {
        allocationGraph_ = value;
      }
    }

    /// <summary>Field number for the "Compressed" field.</summary>
    public const int CompressedFieldNumber = 3;
    /// <summary>
    /// Tag (3 &lt;&lt; 3) | 0 = 24; false is never written.
    /// </summary>
    private bool compressed_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Compressed {
      get { return compressed_; }
      set {
        compressed_ = value;
      }
    }

    /// <summary>Field number for the "CompressedData" field.</summary>
    public const int CompressedDataFieldNumber = 4;
    /// <summary>
    /// Starts as ByteString.Empty rather than null, so the Length checks below never meet a null
    /// reference.
    /// </summary>
    private pb::ByteString compressedData_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString CompressedData {
      get { return compressedData_; }
      set {
        // Assigning null throws ArgumentNullException. To clear the field, assign ByteString.Empty
        // instead.
        compressedData_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "OriginalLength" field.</summary>
    public const int OriginalLengthFieldNumber = 5;
    private int originalLength_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int OriginalLength {
      get { return originalLength_; }
      set {
        originalLength_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProcessAllocationGraphData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProcessAllocationGraphData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles the null cases: two absent graphs are equal, and one absent against
      // one present is not.
      if (!object.Equals(AllocationGraph, other.AllocationGraph)) return false;
      if (Compressed != other.Compressed) return false;
      if (CompressedData != other.CompressedData) return false;
      if (OriginalLength != other.OriginalLength) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default value (null graph, false, empty bytes, zero) contribute nothing,
      // matching the rule that default values are never serialized.
      if (allocationGraph_ != null) hash ^= AllocationGraph.GetHashCode();
      if (Compressed != false) hash ^= Compressed.GetHashCode();
      if (CompressedData.Length != 0) hash ^= CompressedData.GetHashCode();
      if (OriginalLength != 0) hash ^= OriginalLength.GetHashCode();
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
      // The nested graph is written with a length prefix after tag 18, and its contents come from
      // its own InternalWriteTo.
      if (allocationGraph_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(AllocationGraph);
      }
      if (Compressed != false) {
        output.WriteRawTag(24);
        output.WriteBool(Compressed);
      }
      if (CompressedData.Length != 0) {
        output.WriteRawTag(34);
        output.WriteBytes(CompressedData);
      }
      if (OriginalLength != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(OriginalLength);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (allocationGraph_ != null) {
        // One tag byte plus the nested message size and its varint length prefix, which
        // ComputeMessageSize includes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AllocationGraph);
      }
      if (Compressed != false) {
        // One tag byte plus one byte for the bool value true.
        size += 1 + 1;
      }
      if (CompressedData.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(CompressedData);
      }
      if (OriginalLength != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OriginalLength);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProcessAllocationGraphData other) {
      if (other == null) {
        return;
      }
      // A present nested graph is merged field by field into the existing one, created here if
      // absent, so its lists are appended rather than replaced.
      if (other.allocationGraph_ != null) {
        if (allocationGraph_ == null) {
          AllocationGraph = new global::Com.Ralbevel.Ee.Dto.Pb.ProcessAllocationGraph();
        }
        AllocationGraph.MergeFrom(other.AllocationGraph);
      }
      if (other.Compressed != false) {
        Compressed = other.Compressed;
      }
      // Non-empty bytes replace the current payload entirely; an empty payload in the source
      // leaves this one untouched.
      if (other.CompressedData.Length != 0) {
        CompressedData = other.CompressedData;
      }
      if (other.OriginalLength != 0) {
        OriginalLength = other.OriginalLength;
      }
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
          case 18: {
            // Creating the graph only when missing means a second occurrence of tag 18 merges into
            // the first, instead of discarding it.
            if (allocationGraph_ == null) {
              AllocationGraph = new global::Com.Ralbevel.Ee.Dto.Pb.ProcessAllocationGraph();
            }
            input.ReadMessage(AllocationGraph);
            break;
          }
          case 24: {
            Compressed = input.ReadBool();
            break;
          }
          case 34: {
            // ReadBytes returns a new ByteString for the payload; an empty payload on the wire is
            // assigned as-is.
            CompressedData = input.ReadBytes();
            break;
          }
          case 40: {
            OriginalLength = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
