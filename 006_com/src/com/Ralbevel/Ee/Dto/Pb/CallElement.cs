/*
 * Defines a protobuf message type whose data is a set of strings, integer and boolean values, a
 * list of name/value pairs, a list of exit-call messages, a list of 64-bit ids and a recursive
 * list of child messages of the same type, so one instance can be the root of a tree. The type
 * converts itself to the protobuf binary format through InternalWriteTo, with CalculateSize giving
 * the byte count in advance, and reads itself back through InternalMergeFrom. It supports copying,
 * merging, equality and hashing. Field tags it does not recognise are kept in an unknown-field set
 * and written out again, so they survive a read and write.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
  /// <summary>
  /// The debugger shows the JSON diagnostic text from ToString instead of the field list.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  internal sealed class CallElement : global::Google.Protobuf.IMessage<CallElement>, global::Google.Protobuf.IMessage, global::System.IEquatable<CallElement>, global::Google.Protobuf.IDeepCloneable<CallElement>, global::Google.Protobuf.IBufferMessage
  {
    /// <summary>
    /// The shared parser creates an empty instance and lets the library fill it through
    /// InternalMergeFrom. Static initializers run in textual order, so this field must stay above
    /// the children codec, which reads it.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<CallElement> _parser
        = new global::Google.Protobuf.MessageParser<CallElement>(() => new CallElement());
    /// <summary>
    /// Each codec tag is the field number shifted left by three, ORed with the wire type. Here (5
    /// &lt;&lt; 3) | 2 = 42, where wire type 2 means a length-delimited string.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<string> _repeated_names_codec
        = global::Google.Protobuf.FieldCodec.ForString(42u);
    /// <summary>
    /// The tag is (12 &lt;&lt; 3) | 2 = 98. Each name/value pair is written as a length-delimited
    /// nested message.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<global::Alvirel.Pb.Common.NameValuePair> _repeated_properties_codec
        = global::Google.Protobuf.FieldCodec.ForMessage(98u, global::Alvirel.Pb.Common.NameValuePair.Parser);
    /// <summary>
    /// The tag is (13 &lt;&lt; 3) | 2 = 106. The codec reuses this type's own parser, so child
    /// elements are parsed recursively to any depth the input holds.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<CallElement> _repeated_children_codec
        = global::Google.Protobuf.FieldCodec.ForMessage(106u, _parser);
    /// <summary>
    /// The tag is (16 &lt;&lt; 3) | 2 = 130. Field numbers above 15 need a two-byte tag on the
    /// wire.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<SnapshotExitCall> _repeated_exitCalls_codec
        = global::Google.Protobuf.FieldCodec.ForMessage(130u, SnapshotExitCall.Parser);
    /// <summary>
    /// The tag is (19 &lt;&lt; 3) | 2 = 154, so the ids are written packed into one
    /// length-delimited block. The parser also accepts the unpacked form.
    /// </summary>
    private static readonly global::Google.Protobuf.FieldCodec<long> _repeated_serviceEndPointIds_codec
        = global::Google.Protobuf.FieldCodec.ForInt64(154u);

    /// <summary>
    /// Stays null until an unrecognised tag is parsed or merged in. Every method that touches it
    /// checks for null first.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    /// <summary>
    /// Field numbers from the schema; the wire tags used in the write and parse code are derived
    /// from these.
    /// </summary>
    public const int TypeFieldNumber = 3;
    public const int NameFieldNumber = 4;
    public const int NamesFieldNumber = 5;
    public const int ClassNameFieldNumber = 6;
    public const int MethodNameFieldNumber = 7;
    public const int LineNumberFieldNumber = 8;
    public const int LoopFieldNumber = 9;
    public const int LoopCountFieldNumber = 10;
    public const int TimeSpentInMilliSecFieldNumber = 11;
    public const int PropertiesFieldNumber = 12;
    public const int ChildrenFieldNumber = 13;
    public const int ExitCallsFieldNumber = 16;
    public const int BlockTimeFieldNumber = 17;
    public const int WaitTimeFieldNumber = 18;
    public const int ServiceEndPointIdsFieldNumber = 19;
    public const int ResourceWaitTimeFieldNumber = 20;

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<CallElement> Parser
    {
      get { return _parser; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
    {
      // The descriptor is looked up by position in the generated reflection file, so index 8 must
      // match this message's place in that file's message list.
      get { return TransactionMonitorReflection.Descriptor.MessageTypes[8]; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor
    {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public CallElement()
    {
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public CallElement(CallElement other) : this()
    {
      _Type = other._Type;
      _Name = other._Name;
      _names = other._names.Clone();
      _ClassName = other._ClassName;
      _MethodName = other._MethodName;
      _LineNumber = other._LineNumber;
      _Loop = other._Loop;
      _LoopCount = other._LoopCount;
      _TimeSpentInMilliSec = other._TimeSpentInMilliSec;
      _properties = other._properties.Clone();
      _children = other._children.Clone();
      _exitCalls = other._exitCalls.Clone();
      _BlockTime = other._BlockTime;
      _WaitTime = other._WaitTime;
      _serviceEndPointIds = other._serviceEndPointIds.Clone();
      _ResourceWaitTime = other._ResourceWaitTime;
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public CallElement Clone()
    {
      return new CallElement(this);
    }

    /// <summary>
    /// String fields start as empty strings and the setter rejects null. Write, size and hash code
    /// all call Length without a null check and rely on this.
    /// </summary>
    private string _Type = ""
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Type
    {
      get { return _Type; }
      set { _Type = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    private string _Name = ""
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string Name
    {
      get { return _Name; }
      set { _Name = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    /// <summary>
    /// Repeated fields are read-only references with no setter. Callers add to and remove from the
    /// list in place, and Clone and MergeFrom work on the same instance.
    /// </summary>
    private readonly global::Google.Protobuf.Collections.RepeatedField<string> _names
        = new global::Google.Protobuf.Collections.RepeatedField<string>();
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<string> Names
    {
      get { return _names; }
    }
      
    private string _ClassName = ""
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string ClassName
    {
      get { return _ClassName; }
      set { _ClassName = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    private string _MethodName = ""
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public string MethodName
    {
      get { return _MethodName; }
      set { _MethodName = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value"); }
    }
    /// <summary>
    /// Zero is the protobuf default, and a field at its default is never written to the wire.
    /// </summary>
    private int _LineNumber
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int LineNumber
    {
      get { return _LineNumber; }
      set { _LineNumber = value; }
    }
    private bool _Loop = default(bool);
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Loop
    {
      get { return _Loop; }
      set { _Loop = value; }
    }
    private int _LoopCount = default(int);
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int LoopCount
    {
      get { return _LoopCount; }
      set { _LoopCount = value; }
    }
    private int _TimeSpentInMilliSec
;
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int TimeSpentInMilliSec
    {
      get { return _TimeSpentInMilliSec; }
      set { _TimeSpentInMilliSec = value; }
    }
    private readonly global::Google.Protobuf.Collections.RepeatedField<global::Alvirel.Pb.Common.NameValuePair> _properties
        = new global::Google.Protobuf.Collections.RepeatedField<global::Alvirel.Pb.Common.NameValuePair>();
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<global::Alvirel.Pb.Common.NameValuePair> Properties
    {
      get { return _properties; }
    }
      
    private readonly global::Google.Protobuf.Collections.RepeatedField<CallElement> _children
        = new global::Google.Protobuf.Collections.RepeatedField<CallElement>();
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<CallElement> Children
    {
      get { return _children; }
    }
    
    private readonly global::Google.Protobuf.Collections.RepeatedField<SnapshotExitCall> _exitCalls
        = new global::Google.Protobuf.Collections.RepeatedField<SnapshotExitCall>();
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<SnapshotExitCall> ExitCalls
    {
      get { return _exitCalls; }
    }

    private long _BlockTime = default(long);
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long BlockTime
    {
      get { return _BlockTime; }
      set { _BlockTime = value; }
    }
    private long _WaitTime = default(long);
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long WaitTime
    {
      get { return _WaitTime; }
      set { _WaitTime = value; }
    }
      
    private readonly global::Google.Protobuf.Collections.RepeatedField<long> _serviceEndPointIds
        = new global::Google.Protobuf.Collections.RepeatedField<long>();
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public global::Google.Protobuf.Collections.RepeatedField<long> ServiceEndPointIds
    {
      get { return _serviceEndPointIds; }
    }

    private long _ResourceWaitTime = default(long);
    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public long ResourceWaitTime
    {
      get { return _ResourceWaitTime; }
      set { _ResourceWaitTime = value; }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      // Any argument that is not a CallElement becomes null through the cast, and null compares
      // unequal.
      return Equals(other as CallElement);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public bool Equals(CallElement other)
    {
      if (ReferenceEquals(other, null)) return false;
      if (ReferenceEquals(other, this)) return true;
      if (Type != other.Type) return false;
      if (Name != other.Name) return false;
      if (!_names.Equals(other._names)) return false;
      if (ClassName != other.ClassName) return false;
      if (MethodName != other.MethodName) return false;
      if (LineNumber != other.LineNumber) return false;
      if (Loop != other.Loop) return false;
      if (LoopCount != other.LoopCount) return false;
      if (TimeSpentInMilliSec != other.TimeSpentInMilliSec) return false;
      if (!_properties.Equals(other._properties)) return false;
      if (!_children.Equals(other._children)) return false;
      if (!_exitCalls.Equals(other._exitCalls)) return false;
      if (BlockTime != other.BlockTime) return false;
      if (WaitTime != other.WaitTime) return false;
      if (!_serviceEndPointIds.Equals(other._serviceEndPointIds)) return false;
      if (ResourceWaitTime != other.ResourceWaitTime) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      // Fields at their default value are skipped, so an empty string or a zero does not change
      // the hash. This keeps the hash consistent with Equals.
      int hash = 1;
      if (Type.Length != 0) hash ^= Type.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      hash ^= _names.GetHashCode();
      if (ClassName.Length != 0) hash ^= ClassName.GetHashCode();
      if (MethodName.Length != 0) hash ^= MethodName.GetHashCode();
      if (LineNumber != 0) hash ^= LineNumber.GetHashCode();
      if (Loop) hash ^= Loop.GetHashCode();
      if (LoopCount != 0) hash ^= LoopCount.GetHashCode();
      if (TimeSpentInMilliSec != 0) hash ^= TimeSpentInMilliSec.GetHashCode();
      hash ^= _properties.GetHashCode();
      hash ^= _children.GetHashCode();
      hash ^= _exitCalls.GetHashCode();
      if (BlockTime != 0L) hash ^= BlockTime.GetHashCode();
      if (WaitTime != 0L) hash ^= WaitTime.GetHashCode();
      hash ^= _serviceEndPointIds.GetHashCode();
      if (ResourceWaitTime != 0L) hash ^= ResourceWaitTime.GetHashCode();
      if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
      return hash;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public override string ToString()
    {
      // Gives JSON text for diagnostics. It is not meant for parsing back.
      return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
    {
      // The library routes this call to InternalWriteTo below through the buffer-message
      // interface.
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
    {
      // Fields are written in ascending field-number order, and scalars at their default are left
      // out. For the first field the tag is (3 << 3) | 2 = 26.
      if (Type.Length != 0)
      {
        output.WriteRawTag(26);
        output.WriteString(Type);
      }
      if (Name.Length != 0)
      {
        output.WriteRawTag(34);
        output.WriteString(Name);
      }
      _names.WriteTo(ref output, _repeated_names_codec);
      if (ClassName.Length != 0)
      {
        output.WriteRawTag(50);
        output.WriteString(ClassName);
      }
      if (MethodName.Length != 0)
      {
        output.WriteRawTag(58);
        output.WriteString(MethodName);
      }
      // Integer fields use wire type 0 (varint), for example (8 << 3) | 0 = 64.
      if (LineNumber != 0)
      {
        output.WriteRawTag(64);
        output.WriteInt32(LineNumber);
      }
      if (Loop)
      {
        output.WriteRawTag(72);
        output.WriteBool(Loop);
      }
      if (LoopCount != 0)
      {
        output.WriteRawTag(80);
        output.WriteInt32(LoopCount);
      }
      if (TimeSpentInMilliSec != 0)
      {
        output.WriteRawTag(88);
        output.WriteInt32(TimeSpentInMilliSec);
      }
      _properties.WriteTo(ref output, _repeated_properties_codec);
      _children.WriteTo(ref output, _repeated_children_codec);
      _exitCalls.WriteTo(ref output, _repeated_exitCalls_codec);
      // The tag 136 = (17 << 3) | 0 is above 127, so it takes two varint bytes. 136 & 0x7F = 8
      // with the continuation bit set gives 136, and 136 >> 7 = 1 gives the second byte.
      if (BlockTime != 0L)
      {
        output.WriteRawTag(136, 1);
        output.WriteInt64(BlockTime);
      }
      if (WaitTime != 0L)
      {
        output.WriteRawTag(144, 1);
        output.WriteInt64(WaitTime);
      }
      // The packed codec writes nothing at all when the list is empty.
      _serviceEndPointIds.WriteTo(ref output, _repeated_serviceEndPointIds_codec);
      if (ResourceWaitTime != 0L)
      {
        output.WriteRawTag(160, 1);
        output.WriteInt64(ResourceWaitTime);
      }
      // Unknown fields go last, after every known field.
      if (_unknownFields != null)
      {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      // Must add up exactly what InternalWriteTo writes. The leading 1 or 2 is the tag length: one
      // byte for fields up to 15 and two for fields 17 to 20.
      int size = 0;
      if (Type.Length != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Type);
      if (Name.Length != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Name);
      size += _names.CalculateSize(_repeated_names_codec);
      if (ClassName.Length != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(ClassName);
      if (MethodName.Length != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(MethodName);
      if (LineNumber != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(LineNumber);
      // One tag byte plus one varint byte, since a bool is encoded as 0 or 1.
      if (Loop) size += 1 + 1;
      if (LoopCount != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(LoopCount);
      if (TimeSpentInMilliSec != 0) size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(TimeSpentInMilliSec);
      size += _properties.CalculateSize(_repeated_properties_codec);
      size += _children.CalculateSize(_repeated_children_codec);
      size += _exitCalls.CalculateSize(_repeated_exitCalls_codec);
      if (BlockTime != 0L) size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(BlockTime);
      if (WaitTime != 0L) size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(WaitTime);
      size += _serviceEndPointIds.CalculateSize(_repeated_serviceEndPointIds_codec);
      if (ResourceWaitTime != 0L) size += 2 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(ResourceWaitTime);
      if (_unknownFields != null) size += _unknownFields.CalculateSize();
      return size;
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(CallElement other)
    {
      // Scalars are overwritten only when the other value is not the default. For example, with
      // LineNumber 5 here and 0 in the other message, the result stays 5. Repeated fields are
      // appended, not replaced.
      if (other == null) return;
      if (other.Type.Length != 0) Type = other.Type;
      if (other.Name.Length != 0) Name = other.Name;
      _names.Add(other._names);
      if (other.ClassName.Length != 0) ClassName = other.ClassName;
      if (other.MethodName.Length != 0) MethodName = other.MethodName;
      if (other.LineNumber != 0) LineNumber = other.LineNumber;
      if (other.Loop) Loop = other.Loop;
      if (other.LoopCount != 0) LoopCount = other.LoopCount;
      if (other.TimeSpentInMilliSec != 0) TimeSpentInMilliSec = other.TimeSpentInMilliSec;
      _properties.Add(other._properties);
      _children.Add(other._children);
      _exitCalls.Add(other._exitCalls);
      if (other.BlockTime != 0L) BlockTime = other.BlockTime;
      if (other.WaitTime != 0L) WaitTime = other.WaitTime;
      _serviceEndPointIds.Add(other._serviceEndPointIds);
      if (other.ResourceWaitTime != 0L) ResourceWaitTime = other.ResourceWaitTime;
      // When both unknown-field sets are null the result stays null.
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
      // The library routes this call to InternalMergeFrom below through the buffer-message
      // interface.
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode, GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
    {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. A scalar that appears
      // twice keeps its later value.
      while ((tag = input.ReadTag()) != 0)
      {
        // Wire type 4 marks the end of a group, so it ends this message when it is parsed as a
        // delimited group.
        if ((tag & 7) == 4)
        {
          return;
        }
        switch (tag)
        {
          // Any tag that is not listed below, including a known field number with an unexpected
          // wire type, is kept in the unknown fields.
          default:
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 26:
            Type = input.ReadString();
            break;
          case 34:
            Name = input.ReadString();
            break;
          case 42:
            _names.AddEntriesFrom(ref input, _repeated_names_codec);
            break;
          case 50:
            ClassName = input.ReadString();
            break;
          case 58:
            MethodName = input.ReadString();
            break;
          case 64:
            LineNumber = input.ReadInt32();
            break;
          case 72:
            Loop = input.ReadBool();
            break;
          case 80:
            LoopCount = input.ReadInt32();
            break;
          case 88:
            TimeSpentInMilliSec = input.ReadInt32();
            break;
          case 98:
            _properties.AddEntriesFrom(ref input, _repeated_properties_codec);
            break;
          case 106:
            _children.AddEntriesFrom(ref input, _repeated_children_codec);
            break;
          case 130:
            _exitCalls.AddEntriesFrom(ref input, _repeated_exitCalls_codec);
            break;
          // The tags 136, 144 and 160 are fields 17, 18 and 20 with wire type 0.
          case 136:
            BlockTime = input.ReadInt64();
            break;
          case 144:
            WaitTime = input.ReadInt64();
            break;
          // The tag 152 = (19 << 3) | 0 is a single unpacked varint and 154 is the packed block.
          // AddEntriesFrom reads either form, so data from both encodings is accepted.
          case 152:
          case 154:
            _serviceEndPointIds.AddEntriesFrom(ref input, _repeated_serviceEndPointIds_codec);
            break;
          case 160:
            ResourceWaitTime = input.ReadInt64();
            break;
        }
      }
    }
  }
}
