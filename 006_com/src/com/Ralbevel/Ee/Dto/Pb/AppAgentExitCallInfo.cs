/*
 * Defines two Google.Protobuf message classes: AppAgentExitCallInfo carries a timestamp, four
 * repeated number or flag lists, two flags and an optional nested ExitCallInfo, which in turn
 * carries three repeated lists of sub-messages. Each class writes itself through WriteTo, which
 * hands off to InternalWriteTo, and fills itself through MergeFrom(CodedInputStream) or its static
 * Parser, which both reach InternalMergeFrom. CalculateSize must count exactly the bytes
 * InternalWriteTo emits, and both must skip the same default values. Wire fields the switch does
 * not recognise are kept in _unknownFields and written back, so they survive a parse and write
 * round trip.
 */
using System;
using System.CodeDom.Compiler;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace Com.Ralbevel.Ee.Dto.Pb {

  #region Messages
  /// <summary>
  /// Outer message; fields at their default value (0, false, null or empty list) are not written
  /// and are treated as unset when merging.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class AppAgentExitCallInfo : pb::IMessage<AppAgentExitCallInfo>
      , IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory makes a fresh empty instance that the parser
    /// then fills from the input.
    /// </summary>
    private static readonly pb::MessageParser<AppAgentExitCallInfo> _parser = new pb::MessageParser<AppAgentExitCallInfo>(() => new AppAgentExitCallInfo());

    /// <summary>
    /// Holds fields read from the wire whose tags match no case in InternalMergeFrom; stays null
    /// until the first such field arrives.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pb::MessageParser<AppAgentExitCallInfo> Parser { get { return _parser; } }
    /// <summary>
    /// Looks the descriptor up by position 41 in the reflection class's message list, so it depends
    /// on that list's order.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pbr::MessageDescriptor Descriptor {
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[41]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// The list instances are created once and exposed only through getters, so callers change
    /// contents but never replace the lists.
    /// </summary>
    private readonly pbc::RepeatedField<long> exitCallBackendIdsToResolveToComponent_ = new pbc::RepeatedField<long>();
    private readonly pbc::RepeatedField<bool> exitCallBackendIdsHistoricalState_ = new pbc::RepeatedField<bool>();
    private readonly pbc::RepeatedField<long> resolvedBackendComponentIds_ = new pbc::RepeatedField<long>();
    private readonly pbc::RepeatedField<long> agentSelfResolutionBackendIds_ = new pbc::RepeatedField<long>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppAgentExitCallInfo() {
    }

    /// <summary>
    /// Deep copy: scalars are copied by value, each list is cloned, and the nested message is
    /// cloned rather than shared.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppAgentExitCallInfo(AppAgentExitCallInfo other) : this() {
      configurationTimestamp_ = other.configurationTimestamp_;
      exitCallBackendIdsToResolveToComponent_ = other.exitCallBackendIdsToResolveToComponent_.Clone();
      exitCallBackendIdsHistoricalState_ = other.exitCallBackendIdsHistoricalState_.Clone();
      fullBackendResolutionMapResponse_ = other.fullBackendResolutionMapResponse_;
      resolvedBackendComponentIds_ = other.resolvedBackendComponentIds_.Clone();
      agentSelfResolutionBackendIds_ = other.agentSelfResolutionBackendIds_.Clone();
      // A null nested message stays null in the copy, which keeps the copy equal to the source.
      exitCallInfo_ = other.exitCallInfo_ != null ? other.exitCallInfo_.Clone() : null;
      backendReresolutionEnabledForLargeController_ = other.backendReresolutionEnabledForLargeController_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy; changing a list in the result does not change this instance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AppAgentExitCallInfo Clone() {
      return new AppAgentExitCallInfo(this);
    }

    /// <summary>Field number for the "configurationTimestamp" field.</summary>
    public const int ConfigurationTimestampFieldNumber = 2;
    private long configurationTimestamp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ConfigurationTimestamp {
      get { return configurationTimestamp_; }
      set {
        configurationTimestamp_ = value;
      }
    }

    /// <summary>Field number for the "exitCallBackendIdsToResolveToComponent" field.</summary>
    public const int ExitCallBackendIdsToResolveToComponentFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with the length-delimited wire type ((3 &lt;&lt; 3) | 2), so this list is
    /// written packed as one block of varints.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_exitCallBackendIdsToResolveToComponent_codec
        = pb::FieldCodec.ForInt64(26);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> ExitCallBackendIdsToResolveToComponent {
      get { return exitCallBackendIdsToResolveToComponent_; }
    }

    /// <summary>Field number for the "exitCallBackendIdsHistoricalState" field.</summary>
    public const int ExitCallBackendIdsHistoricalStateFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4, length-delimited, so the flags are written packed, one byte per flag
    /// inside the block.
    /// </summary>
    private static readonly pb::FieldCodec<bool> _repeated_exitCallBackendIdsHistoricalState_codec
        = pb::FieldCodec.ForBool(34);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<bool> ExitCallBackendIdsHistoricalState {
      get { return exitCallBackendIdsHistoricalState_; }
    }

    /// <summary>Field number for the "fullBackendResolutionMapResponse" field.</summary>
    public const int FullBackendResolutionMapResponseFieldNumber = 5;
    private bool fullBackendResolutionMapResponse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool FullBackendResolutionMapResponse {
      get { return fullBackendResolutionMapResponse_; }
      set {
        fullBackendResolutionMapResponse_ = value;
      }
    }

    /// <summary>Field number for the "resolvedBackendComponentIds" field.</summary>
    public const int ResolvedBackendComponentIdsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is field 6, length-delimited, so the ids are packed like field 3.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_resolvedBackendComponentIds_codec
        = pb::FieldCodec.ForInt64(50);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> ResolvedBackendComponentIds {
      get { return resolvedBackendComponentIds_; }
    }

    /// <summary>Field number for the "agentSelfResolutionBackendIds" field.</summary>
    public const int AgentSelfResolutionBackendIdsFieldNumber = 7;
    /// <summary>
    /// Tag 58 is field 7, length-delimited, packed the same way.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_agentSelfResolutionBackendIds_codec
        = pb::FieldCodec.ForInt64(58);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<long> AgentSelfResolutionBackendIds {
      get { return agentSelfResolutionBackendIds_; }
    }

    /// <summary>Field number for the "exitCallInfo" field.</summary>
    public const int ExitCallInfoFieldNumber = 8;
    /// <summary>
    /// Null means the nested message is absent; it is then neither written nor counted in the size.
    /// </summary>
    private global::Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo exitCallInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo ExitCallInfo {
      get { return exitCallInfo_; }
      set {
        exitCallInfo_ = value;
      }
    }

    /// <summary>Field number for the "backendReresolutionEnabledForLargeController" field.</summary>
    public const int BackendReresolutionEnabledForLargeControllerFieldNumber = 9;
    private bool backendReresolutionEnabledForLargeController_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool BackendReresolutionEnabledForLargeController {
      get { return backendReresolutionEnabledForLargeController_; }
      set {
        backendReresolutionEnabledForLargeController_ = value;
      }
    }

    /// <summary>
    /// A null argument or an object of another type becomes null through the cast and so compares
    /// unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as AppAgentExitCallInfo);
    }

    /// <summary>
    /// Compares every field in field-number order, returning false at the first difference.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AppAgentExitCallInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ConfigurationTimestamp != other.ConfigurationTimestamp) return false;
      // List comparison is by count and then element by element in order, so the same ids in a
      // different order are unequal.
      if(!exitCallBackendIdsToResolveToComponent_.Equals(other.exitCallBackendIdsToResolveToComponent_)) return false;
      if(!exitCallBackendIdsHistoricalState_.Equals(other.exitCallBackendIdsHistoricalState_)) return false;
      if (FullBackendResolutionMapResponse != other.FullBackendResolutionMapResponse) return false;
      if(!resolvedBackendComponentIds_.Equals(other.resolvedBackendComponentIds_)) return false;
      if(!agentSelfResolutionBackendIds_.Equals(other.agentSelfResolutionBackendIds_)) return false;
      // The static object.Equals gives true when both nested messages are null and false when only
      // one is.
      if (!object.Equals(ExitCallInfo, other.ExitCallInfo)) return false;
      if (BackendReresolutionEnabledForLargeController != other.BackendReresolutionEnabledForLargeController) return false;
      // Unknown fields take part too, so two messages that differ only in unrecognised wire data
      // are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Combines field hashes with XOR starting from 1; scalars and the nested message contribute
    /// only when not at their default, matching how Equals treats defaults.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (ConfigurationTimestamp != 0L) hash ^= ConfigurationTimestamp.GetHashCode();
      // List hashes are always mixed in; an empty list still contributes its own fixed hash.
      hash ^= exitCallBackendIdsToResolveToComponent_.GetHashCode();
      hash ^= exitCallBackendIdsHistoricalState_.GetHashCode();
      if (FullBackendResolutionMapResponse != false) hash ^= FullBackendResolutionMapResponse.GetHashCode();
      hash ^= resolvedBackendComponentIds_.GetHashCode();
      hash ^= agentSelfResolutionBackendIds_.GetHashCode();
      if (exitCallInfo_ != null) hash ^= ExitCallInfo.GetHashCode();
      if (BackendReresolutionEnabledForLargeController != false) hash ^= BackendReresolutionEnabledForLargeController.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Entry point for writing to a stream; the library routes it to InternalWriteTo below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in ascending field-number order, each preceded by its tag; the tag is (field
    /// &lt;&lt; 3) | wire type, so 16 is field 2 as a varint.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A zero timestamp is skipped entirely, so a reader sees it as 0 by default.
      if (ConfigurationTimestamp != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(ConfigurationTimestamp);
      }
      // Empty lists write nothing; non-empty ones write one tag, one length and all values, using
      // the codec's tag.
      exitCallBackendIdsToResolveToComponent_.WriteTo(ref output, _repeated_exitCallBackendIdsToResolveToComponent_codec);
      exitCallBackendIdsHistoricalState_.WriteTo(ref output, _repeated_exitCallBackendIdsHistoricalState_codec);
      if (FullBackendResolutionMapResponse != false) {
        output.WriteRawTag(40);
        output.WriteBool(FullBackendResolutionMapResponse);
      }
      resolvedBackendComponentIds_.WriteTo(ref output, _repeated_resolvedBackendComponentIds_codec);
      agentSelfResolutionBackendIds_.WriteTo(ref output, _repeated_agentSelfResolutionBackendIds_codec);
      // Tag 66 is field 8, length-delimited; WriteMessage puts the nested message's length before
      // its bytes.
      if (exitCallInfo_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(ExitCallInfo);
      }
      if (BackendReresolutionEnabledForLargeController != false) {
        output.WriteRawTag(72);
        output.WriteBool(BackendReresolutionEnabledForLargeController);
      }
      // Unknown fields go last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must return the exact byte count InternalWriteTo produces, since a length prefix written
    /// from it must match the bytes that follow.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ConfigurationTimestamp != 0L) {
        // One byte for tag 16 plus the varint length; for example 300 takes 2 bytes, giving 3,
        // while any negative value takes 10 bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ConfigurationTimestamp);
      }
      size += exitCallBackendIdsToResolveToComponent_.CalculateSize(_repeated_exitCallBackendIdsToResolveToComponent_codec);
      size += exitCallBackendIdsHistoricalState_.CalculateSize(_repeated_exitCallBackendIdsHistoricalState_codec);
      if (FullBackendResolutionMapResponse != false) {
        // A true flag costs one tag byte plus one value byte; false adds nothing because it is not
        // written.
        size += 1 + 1;
      }
      size += resolvedBackendComponentIds_.CalculateSize(_repeated_resolvedBackendComponentIds_codec);
      size += agentSelfResolutionBackendIds_.CalculateSize(_repeated_agentSelfResolutionBackendIds_codec);
      if (exitCallInfo_ != null) {
        // One tag byte plus the nested size with its length prefix, both computed by
        // ComputeMessageSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExitCallInfo);
      }
      if (BackendReresolutionEnabledForLargeController != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another instance into this one; a null argument leaves this unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AppAgentExitCallInfo other) {
      if (other == null) {
        return;
      }
      // Scalars are copied only when the other value is non-default, so merging can never reset a
      // set value back to 0 or false.
      if (other.ConfigurationTimestamp != 0L) {
        ConfigurationTimestamp = other.ConfigurationTimestamp;
      }
      // Lists are appended, not replaced: merging [1, 2] into [3] gives [3, 1, 2], and duplicates
      // are kept.
      exitCallBackendIdsToResolveToComponent_.Add(other.exitCallBackendIdsToResolveToComponent_);
      exitCallBackendIdsHistoricalState_.Add(other.exitCallBackendIdsHistoricalState_);
      if (other.FullBackendResolutionMapResponse != false) {
        FullBackendResolutionMapResponse = other.FullBackendResolutionMapResponse;
      }
      resolvedBackendComponentIds_.Add(other.resolvedBackendComponentIds_);
      agentSelfResolutionBackendIds_.Add(other.agentSelfResolutionBackendIds_);
      // The nested message is merged field by field, creating an empty one first if this side has
      // none.
      if (other.exitCallInfo_ != null) {
        if (exitCallInfo_ == null) {
          ExitCallInfo = new global::Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo();
        }
        ExitCallInfo.MergeFrom(other.ExitCallInfo);
      }
      if (other.BackendReresolutionEnabledForLargeController != false) {
        BackendReresolutionEnabledForLargeController = other.BackendReresolutionEnabledForLargeController;
      }
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads from a stream into this instance; the library routes it to InternalMergeFrom, so
    /// existing contents are merged with, not cleared.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tag after tag and dispatches each to its field; a scalar seen twice keeps the last
    /// value, while lists and the nested message accumulate.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so the message stops reading there instead of
      // storing it as an unknown field.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below, including a known field number with an unexpected wire
            // type, is stored so it can be written back.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 16 is field 2 as a varint.
          case 16: {
            ConfigurationTimestamp = input.ReadInt64();
            break;
          }
          // Accepts field 3 both packed (26) and as single varints (24); AddEntriesFrom reads the
          // right form from the tag it sees.
          case 26:
          case 24: {
            exitCallBackendIdsToResolveToComponent_.AddEntriesFrom(ref input, _repeated_exitCallBackendIdsToResolveToComponent_codec);
            break;
          }
          // Same two forms for field 4: packed flags (34) or single varint flags (32).
          case 34:
          case 32: {
            exitCallBackendIdsHistoricalState_.AddEntriesFrom(ref input, _repeated_exitCallBackendIdsHistoricalState_codec);
            break;
          }
          // Tag 40 is field 5 as a varint.
          case 40: {
            FullBackendResolutionMapResponse = input.ReadBool();
            break;
          }
          // Field 6 in packed (50) or single (48) form.
          case 50:
          case 48: {
            resolvedBackendComponentIds_.AddEntriesFrom(ref input, _repeated_resolvedBackendComponentIds_codec);
            break;
          }
          // Field 7 in packed (58) or single (56) form.
          case 58:
          case 56: {
            agentSelfResolutionBackendIds_.AddEntriesFrom(ref input, _repeated_agentSelfResolutionBackendIds_codec);
            break;
          }
          // Tag 66 is field 8; an existing nested message is reused, so several occurrences of the
          // field merge into one.
          case 66: {
            if (exitCallInfo_ == null) {
              ExitCallInfo = new global::Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo();
            }
            input.ReadMessage(ExitCallInfo);
            break;
          }
          // Tag 72 is field 9 as a varint.
          case 72: {
            BackendReresolutionEnabledForLargeController = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Nested message made only of three repeated lists of sub-messages; it has no scalar fields, so
  /// each list's contents alone decide what is written and compared.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ExitCallInfo : pb::IMessage<ExitCallInfo>
      , IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory returns a fresh empty instance.
    /// </summary>
    private static readonly pb::MessageParser<ExitCallInfo> _parser = new pb::MessageParser<ExitCallInfo>(() => new ExitCallInfo());

    /// <summary>
    /// Collects wire fields with tags the switch below does not handle; null until the first one
    /// arrives.
    /// </summary>
    private UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pb::MessageParser<ExitCallInfo> Parser { get { return _parser; } }
    /// <summary>
    /// Looks up the descriptor at position 42 in the reflection class's message list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)] public static pbr::MessageDescriptor Descriptor {
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[42]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Two lists hold the same element type but sit under different field numbers, 2 and 3, and
    /// stay separate on the wire.
    /// </summary>
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> resolutionInfo_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo>();
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> crossAppResolutionInfo_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo>();
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution> federatedResolvedBackends_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution>();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExitCallInfo() {
    }

    /// <summary>
    /// Clones each list, so the copy and the source do not share list instances.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExitCallInfo(ExitCallInfo other) : this() {
      resolutionInfo_ = other.resolutionInfo_.Clone();
      crossAppResolutionInfo_ = other.crossAppResolutionInfo_.Clone();
      federatedResolvedBackends_ = other.federatedResolvedBackends_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy built through the copy constructor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ExitCallInfo Clone() {
      return new ExitCallInfo(this);
    }

    /// <summary>Field number for the "resolutionInfo" field.</summary>
    public const int ResolutionInfoFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2, length-delimited; sub-messages are never packed, so each element is
    /// written as its own tagged, length-prefixed block.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> _repeated_resolutionInfo_codec
        = pb::FieldCodec.ForMessage(18, global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo.Parser);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> ResolutionInfo {
      get { return resolutionInfo_; }
    }

    /// <summary>Field number for the "crossAppResolutionInfo" field.</summary>
    public const int CrossAppResolutionInfoFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3, written the same way, one tagged block per element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> _repeated_crossAppResolutionInfo_codec
        = pb::FieldCodec.ForMessage(26, global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo.Parser);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> CrossAppResolutionInfo {
      get { return crossAppResolutionInfo_; }
    }

    /// <summary>Field number for the "federatedResolvedBackends" field.</summary>
    public const int FederatedResolvedBackendsFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4, also written as one tagged block per element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution> _repeated_federatedResolvedBackends_codec
        = pb::FieldCodec.ForMessage(34, global::Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution.Parser);
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution> FederatedResolvedBackends {
      get { return federatedResolvedBackends_; }
    }

    /// <summary>
    /// A null argument or an object of another type becomes null through the cast and so compares
    /// unequal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ExitCallInfo);
    }

    /// <summary>
    /// Lists are compared in order, element by element, using each sub-message's own Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ExitCallInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The first differing list ends the comparison with false.
      if(!resolutionInfo_.Equals(other.resolutionInfo_)) return false;
      if(!crossAppResolutionInfo_.Equals(other.crossAppResolutionInfo_)) return false;
      if(!federatedResolvedBackends_.Equals(other.federatedResolvedBackends_)) return false;
      // Unknown fields count toward equality as well.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the three list hashes and, when present, the unknown-field hash into a seed of 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= resolutionInfo_.GetHashCode();
      hash ^= crossAppResolutionInfo_.GetHashCode();
      hash ^= federatedResolvedBackends_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Entry point for writing to a stream; the library routes it to InternalWriteTo below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the lists in field-number order and then any unknown fields; empty lists write
    /// nothing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      resolutionInfo_.WriteTo(ref output, _repeated_resolutionInfo_codec);
      crossAppResolutionInfo_.WriteTo(ref output, _repeated_crossAppResolutionInfo_codec);
      federatedResolvedBackends_.WriteTo(ref output, _repeated_federatedResolvedBackends_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Adds each list's encoded size, including tags and length prefixes, plus unknown fields,
    /// matching InternalWriteTo byte for byte.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += resolutionInfo_.CalculateSize(_repeated_resolutionInfo_codec);
      size += crossAppResolutionInfo_.CalculateSize(_repeated_crossAppResolutionInfo_codec);
      size += federatedResolvedBackends_.CalculateSize(_repeated_federatedResolvedBackends_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Does nothing when the argument is null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ExitCallInfo other) {
      if (other == null) {
        return;
      }
      // Appends the other instance's elements after this one's; elements are not merged with each
      // other or deduplicated.
      resolutionInfo_.Add(other.resolutionInfo_);
      crossAppResolutionInfo_.Add(other.crossAppResolutionInfo_);
      federatedResolvedBackends_.Add(other.federatedResolvedBackends_);
      // Unknown fields from both sides are combined rather than one replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads from a stream into this instance; existing list contents are kept and new elements are
    /// appended.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the input ends, appending one parsed sub-message per matching occurrence.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // An end-group wire type (4) stops this message's parse instead of being stored.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Only the length-delimited tags 18, 26 and 34 are known; any other tag goes to the
      // unknown-field set.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each occurrence of tag 18 parses one element with the element type's parser and adds
          // it to the list.
          case 18: {
            resolutionInfo_.AddEntriesFrom(ref input, _repeated_resolutionInfo_codec);
            break;
          }
          // Tag 26 adds one element to the second list in the same way.
          case 26: {
            crossAppResolutionInfo_.AddEntriesFrom(ref input, _repeated_crossAppResolutionInfo_codec);
            break;
          }
          // Tag 34 adds one element to the third list in the same way.
          case 34: {
            federatedResolvedBackends_.AddEntriesFrom(ref input, _repeated_federatedResolvedBackends_codec);
            break;
          }
        }
      }
    }

  }

  #endregion

}
