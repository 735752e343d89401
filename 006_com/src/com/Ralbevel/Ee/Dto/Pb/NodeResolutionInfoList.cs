/*
 * Wraps a single repeated list of backend-identifier messages so the list can travel as one
 * protobuf message. Writing goes from WriteTo to InternalWriteTo, and parsing goes from
 * MergeFrom(CodedInputStream) to InternalMergeFrom. CalculateSize must count the same bytes the
 * writer emits. The only field is number 2; any other field found on the wire lands in
 * _unknownFields and is written back after the list.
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
  internal sealed class NodeResolutionInfoList : pb::IMessage<NodeResolutionInfoList>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<NodeResolutionInfoList> _parser = new pb::MessageParser<NodeResolutionInfoList>(() => new NodeResolutionInfoList());
    private pb::UnknownFieldSet _unknownFields;

    public static pb::MessageParser<NodeResolutionInfoList> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[17]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Tag 18 is (2 &lt;&lt; 3) | 2, so each element is written as its own tagged, length-prefixed
    /// sub-message, and an empty list writes nothing.
    /// </summary>
    private static readonly pb::FieldCodec<global::Alvirel.Pb.Agent.UnRegisteredBackendIdentifier> _repeated_noderesolutioninfoList_codec
        = pb::FieldCodec.ForMessage(18, global::Alvirel.Pb.Agent.UnRegisteredBackendIdentifier.Parser);
    private readonly pbc::RepeatedField<global::Alvirel.Pb.Agent.UnRegisteredBackendIdentifier> noderesolutioninfoList_ = new pbc::RepeatedField<global::Alvirel.Pb.Agent.UnRegisteredBackendIdentifier>();
    public NodeResolutionInfoList() {
    }

    /// <summary>
    /// Clones the list, so the copy and other can then be changed independently.
    /// </summary>
    public NodeResolutionInfoList(NodeResolutionInfoList other) : this() {
      noderesolutioninfoList_ = other.noderesolutioninfoList_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public NodeResolutionInfoList Clone() {
      return new NodeResolutionInfoList(this);
    }

    /// <summary>Field number for the "noderesolutioninfoList" field.</summary>
    public const int NoderesolutioninfoListFieldNumber = 2;
    public pbc::RepeatedField<global::Alvirel.Pb.Agent.UnRegisteredBackendIdentifier> NoderesolutioninfoList {
      get { return noderesolutioninfoList_; }
    }

    public override bool Equals(object other) {
      return Equals(other as NodeResolutionInfoList);
    }

    /// <summary>
    /// Two lists are equal when both hold equal elements in the same order and their unknown fields
    /// match. A null other is never equal.
    /// </summary>
    public bool Equals(NodeResolutionInfoList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!noderesolutioninfoList_.Equals(other.noderesolutioninfoList_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= noderesolutioninfoList_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      noderesolutioninfoList_.WriteTo(ref output, _repeated_noderesolutioninfoList_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Adds the list's tagged, length-prefixed elements and any unknown fields, matching exactly
    /// what InternalWriteTo writes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      size += noderesolutioninfoList_.CalculateSize(_repeated_noderesolutioninfoList_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Appends other's elements after ours rather than replacing them, so merging two lists of 3
    /// yields 6 elements. A null other changes nothing.
    /// </summary>
    public void MergeFrom(NodeResolutionInfoList other) {
      if (other == null) {
        return;
      }
      noderesolutioninfoList_.Add(other.noderesolutioninfoList_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until ReadTag returns 0, and an end-group tag (low bits 4) stops it early. Each tag 18
    /// adds one more element, so occurrences spread through the input accumulate in the order they
    /// arrive.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
          default:
            // Any other field is kept rather than dropped, so re-serialising preserves it.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 18: {
            noderesolutioninfoList_.AddEntriesFrom(ref input, _repeated_noderesolutioninfoList_codec);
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
