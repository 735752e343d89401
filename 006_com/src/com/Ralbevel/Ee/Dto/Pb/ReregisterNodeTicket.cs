/*
 * Holds one protocol buffer message and converts it to and from the binary wire format: a 64-bit
 * node id, a move flag, and seven strings for a node's current and new application, component and
 * node names plus a local id. Each property keeps a backing field that starts at 0, false or
 * empty, and the string setters reject null, so later steps read Length without a null check.
 * Writing goes from WriteTo to InternalWriteTo, and CalculateSize sizes the same bytes; both skip
 * fields at their default value. Parsing goes from Parser or MergeFrom(CodedInputStream) to
 * InternalMergeFrom, which dispatches on wire tags. Tags it does not recognize are kept in
 * _unknownFields, which equality, hashing, copying and writing all carry along.
 */
using System.Diagnostics;
using System.Collections.Concurrent;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class ReregisterNodeTicket: pb::IMessage<ReregisterNodeTicket>, pb::IBufferMessage {
    /// <summary>
    /// Shared by all callers; the factory makes a fresh empty message for each parse, which is then
    /// filled through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ReregisterNodeTicket> _parser = new pb::MessageParser<ReregisterNodeTicket>(() => new ReregisterNodeTicket());
    /// <summary>
    /// Stays null until a parse or merge meets an unrecognized field; every reader of it checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ReregisterNodeTicket> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The message is found by its position in the shared file descriptor's message list, so this
      // index must match where the message sits among that file's message types.
      get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[21]; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ReregisterNodeTicket() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ReregisterNodeTicket(ReregisterNodeTicket other) : this() {
      // Longs, bools and .NET strings are immutable values, so plain assignment gives an
      // independent copy; only the unknown field set is cloned rather than shared.
      nodeId_ = other.nodeId_;
      moveNode_ = other.moveNode_;
      currentApplicationName_ = other.currentApplicationName_;
      currentComponentName_ = other.currentComponentName_;
      currentNodeName_ = other.currentNodeName_;
      nodeUniqueLocalId_ = other.nodeUniqueLocalId_;
      newApplicationName_ = other.newApplicationName_;
      newComponentName_ = other.newComponentName_;
      newNodeName_ = other.newNodeName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ReregisterNodeTicket Clone() {
      return new ReregisterNodeTicket(this);
    }

    /// <summary>Field number for the "NodeId" field.</summary>
    public const int NodeIdFieldNumber = 2;
    /// <summary>
    /// Field 2, sent as a varint; the value 0 is never written and reads back as absent.
    /// </summary>
    private long nodeId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long NodeId {
      get { return nodeId_; }
      set {
        nodeId_ = value;
      }
    }

    /// <summary>Field number for the "MoveNode" field.</summary>
    public const int MoveNodeFieldNumber = 3;
    private bool moveNode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool MoveNode {
      get { return moveNode_; }
      set {
        moveNode_ = value;
      }
    }

    /// <summary>Field number for the "CurrentApplicationName" field.</summary>
    public const int CurrentApplicationNameFieldNumber = 4;
    private string currentApplicationName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string CurrentApplicationName {
      get { return currentApplicationName_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, which keeps the invariant that every
        // string field is non-null, possibly empty.
        currentApplicationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "CurrentComponentName" field.</summary>
    public const int CurrentComponentNameFieldNumber = 5;
    private string currentComponentName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string CurrentComponentName {
      get { return currentComponentName_; }
      set {
        currentComponentName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "CurrentNodeName" field.</summary>
    public const int CurrentNodeNameFieldNumber = 6;
    private string currentNodeName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string CurrentNodeName {
      get { return currentNodeName_; }
      set {
        currentNodeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NodeUniqueLocalId" field.</summary>
    public const int NodeUniqueLocalIdFieldNumber = 10;
    /// <summary>
    /// Field number 10 is declared here, between fields 6 and 7, but it is written last because
    /// writing follows field-number order.
    /// </summary>
    private string nodeUniqueLocalId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string NodeUniqueLocalId {
      get { return nodeUniqueLocalId_; }
      set {
        nodeUniqueLocalId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NewApplicationName" field.</summary>
    public const int NewApplicationNameFieldNumber = 7;
    private string newApplicationName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string NewApplicationName {
      get { return newApplicationName_; }
      set {
        newApplicationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NewComponentName" field.</summary>
    public const int NewComponentNameFieldNumber = 8;
    private string newComponentName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string NewComponentName {
      get { return newComponentName_; }
      set {
        newComponentName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "NewNodeName" field.</summary>
    public const int NewNodeNameFieldNumber = 9;
    private string newNodeName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public string NewNodeName {
      get { return newNodeName_; }
      set {
        newNodeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast yields null for any other type, and the typed overload then returns false.
      return Equals(other as ReregisterNodeTicket);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ReregisterNodeTicket other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared one by one with ordinal string equality, and the first difference
      // decides the result.
      if (NodeId != other.NodeId) return false;
      if (MoveNode != other.MoveNode) return false;
      if (CurrentApplicationName != other.CurrentApplicationName) return false;
      if (CurrentComponentName != other.CurrentComponentName) return false;
      if (CurrentNodeName != other.CurrentNodeName) return false;
      if (NodeUniqueLocalId != other.NodeUniqueLocalId) return false;
      if (NewApplicationName != other.NewApplicationName) return false;
      if (NewComponentName != other.NewComponentName) return false;
      if (NewNodeName != other.NewNodeName) return false;
      // Unknown fields count toward equality too; two messages with no unknown fields have null
      // sets, and those compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Only non-default fields are XORed in, so a message with every field at its default and no
      // unknown fields hashes to 1; equal messages compare the same fields and so get equal
      // hashes.
      int hash = 1;
      if (NodeId != 0L) hash ^= NodeId.GetHashCode();
      if (MoveNode != false) hash ^= MoveNode.GetHashCode();
      if (CurrentApplicationName.Length != 0) hash ^= CurrentApplicationName.GetHashCode();
      if (CurrentComponentName.Length != 0) hash ^= CurrentComponentName.GetHashCode();
      if (CurrentNodeName.Length != 0) hash ^= CurrentNodeName.GetHashCode();
      if (NodeUniqueLocalId.Length != 0) hash ^= NodeUniqueLocalId.GetHashCode();
      if (NewApplicationName.Length != 0) hash ^= NewApplicationName.GetHashCode();
      if (NewComponentName.Length != 0) hash ^= NewComponentName.GetHashCode();
      if (NewNodeName.Length != 0) hash ^= NewNodeName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Gives JSON text for logging and for the debugger display set on the class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below with a write context over the
      // stream.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits, ORed with the wire type: field 2 as
      // a varint (type 0) gives 16, and field 4 as a length-delimited string (type 2) gives 4*8+2
      // = 34.
      if (NodeId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(NodeId);
      }
      if (MoveNode != false) {
        output.WriteRawTag(24);
        output.WriteBool(MoveNode);
      }
      if (CurrentApplicationName.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(CurrentApplicationName);
      }
      if (CurrentComponentName.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(CurrentComponentName);
      }
      if (CurrentNodeName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(CurrentNodeName);
      }
      if (NewApplicationName.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(NewApplicationName);
      }
      if (NewComponentName.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(NewComponentName);
      }
      if (NewNodeName.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(NewNodeName);
      }
      // Field 10 has the highest number, so its tag 82 (10*8+2) goes out after fields 7 to 9 even
      // though its property is declared earlier.
      if (NodeUniqueLocalId.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(NodeUniqueLocalId);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, so data this type cannot read still
        // survives a parse and rewrite.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Every field number is at most 15, so each tag takes one byte; for example NodeId 300 is a
      // two-byte varint, which adds 1 + 2 = 3 bytes.
      int size = 0;
      if (NodeId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NodeId);
      }
      if (MoveNode != false) {
        // One tag byte plus one byte for the bool; false is skipped like every other default.
        size += 1 + 1;
      }
      if (CurrentApplicationName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CurrentApplicationName);
      }
      if (CurrentComponentName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CurrentComponentName);
      }
      if (CurrentNodeName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CurrentNodeName);
      }
      // The order here differs from the write order, but the total is a plain sum, so order does
      // not matter; the size must still count exactly the fields InternalWriteTo writes.
      if (NodeUniqueLocalId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NodeUniqueLocalId);
      }
      if (NewApplicationName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NewApplicationName);
      }
      if (NewComponentName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NewComponentName);
      }
      if (NewNodeName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NewNodeName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ReregisterNodeTicket other) {
      // Merging null changes nothing.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. Merging a message with NodeId 0 into one with NodeId 7
      // keeps 7, so a merge can never reset a field to 0, false or empty.
      if (other.NodeId != 0L) {
        NodeId = other.NodeId;
      }
      if (other.MoveNode != false) {
        MoveNode = other.MoveNode;
      }
      if (other.CurrentApplicationName.Length != 0) {
        CurrentApplicationName = other.CurrentApplicationName;
      }
      if (other.CurrentComponentName.Length != 0) {
        CurrentComponentName = other.CurrentComponentName;
      }
      if (other.CurrentNodeName.Length != 0) {
        CurrentNodeName = other.CurrentNodeName;
      }
      if (other.NodeUniqueLocalId.Length != 0) {
        NodeUniqueLocalId = other.NodeUniqueLocalId;
      }
      if (other.NewApplicationName.Length != 0) {
        NewApplicationName = other.NewApplicationName;
      }
      if (other.NewComponentName.Length != 0) {
        NewComponentName = other.NewComponentName;
      }
      if (other.NewNodeName.Length != 0) {
        NewNodeName = other.NewNodeName;
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom with a parse context over the stream.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; fields already read stay
      // set on this instance.
      while ((tag = input.ReadTag()) != 0)
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      } else {
      // Tags are matched as whole values, so a known field number sent with an unexpected wire
      // type (field 2 as length-delimited would be tag 18) falls to the default branch and is kept
      // as unknown.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 16: {
            // When a field appears more than once, each read overwrites the last, so the final
            // occurrence wins.
            NodeId = input.ReadInt64();
            break;
          }
          case 24: {
            MoveNode = input.ReadBool();
            break;
          }
          case 34: {
            CurrentApplicationName = input.ReadString();
            break;
          }
          case 42: {
            CurrentComponentName = input.ReadString();
            break;
          }
          case 50: {
            CurrentNodeName = input.ReadString();
            break;
          }
          case 58: {
            NewApplicationName = input.ReadString();
            break;
          }
          case 66: {
            NewComponentName = input.ReadString();
            break;
          }
          case 74: {
            NewNodeName = input.ReadString();
            break;
          }
          case 82: {
            // Tag 82 is field 10 with wire type 2; reading into the property keeps the setter's
            // non-null rule.
            NodeUniqueLocalId = input.ReadString();
            break;
          }
        }
      }
    }

  }
}
