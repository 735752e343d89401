/*
 * Holds a cache setting made of an optional nested parent config object and two flags, and
 * converts it to and from the Protocol Buffers binary format. Parsing goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Writing goes through WriteTo into
 * InternalWriteTo, and CalculateSize must predict exactly the bytes InternalWriteTo emits. Fields
 * left at their default (null parent, false flags) are neither written nor counted. Data under
 * unrecognized tags is kept and written back after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class CacheConfiguration : pb::IMessage<CacheConfiguration>, pb::IMessage, global::System.IEquatable<CacheConfiguration>, pb::IDeepCloneable<CacheConfiguration>, pb::IBufferMessage {
    /// <summary>
    /// Holds fields whose tags this type does not handle, so parsing and writing again keeps them.
    /// It stays null until such a field is seen, and it takes part in Equals and GetHashCode.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    #region Fields
    /// <summary>
    /// Shared parser whose factory makes a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<CacheConfiguration> _parser = new pb::MessageParser<CacheConfiguration>(() => new CacheConfiguration());
    /// <summary>
    /// Field numbers on the wire. Each tag used below is the field number shifted left by three,
    /// with the wire type in the low three bits.
    /// </summary>
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject parent_;
    public const int DisableCacheMonitoringFieldNumber = 2;
    private bool disableCacheMonitoring_;
    public const int DisableStandardCacheFrameworksFieldNumber = 3;
    private bool disableStandardCacheFrameworks_;
    #endregion

    #region Properties
    public static pb::MessageParser<CacheConfiguration> Parser { get { return _parser; } }
    /// <summary>
    /// Finds this message's descriptor by its position among the reflection descriptor's message
    /// types, so the index must stay in step with that list's order.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[28]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public CacheConfiguration() {
    }

    /// <summary>
    /// Used by Clone. The nested parent is cloned rather than shared, so later edits to the copy do
    /// not reach the source.
    /// </summary>
    public CacheConfiguration(CacheConfiguration other) : this() {
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      disableCacheMonitoring_ = other.disableCacheMonitoring_;
      disableStandardCacheFrameworks_ = other.disableStandardCacheFrameworks_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public CacheConfiguration Clone() {
      return new CacheConfiguration(this);
    }

    public global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    public bool DisableCacheMonitoring {
      get { return disableCacheMonitoring_; }
      set {
        disableCacheMonitoring_ = value;
      }
    }

    public bool DisableStandardCacheFrameworks {
      get { return disableStandardCacheFrameworks_; }
      set {
        disableStandardCacheFrameworks_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as CacheConfiguration);
    }

    public bool Equals(CacheConfiguration other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null parents as equal and otherwise defers to the parent's own
      // Equals.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (DisableCacheMonitoring != other.DisableCacheMonitoring) return false;
      if (DisableStandardCacheFrameworks != other.DisableStandardCacheFrameworks) return false;
      // Unknown fields count too, so equal known values with different unrecognized data still
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default-valued fields are skipped, mirroring the fact that they are never serialized.
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (DisableCacheMonitoring != false) hash ^= DisableCacheMonitoring.GetHashCode();
      if (DisableStandardCacheFrameworks != false) hash ^= DisableStandardCacheFrameworks.GetHashCode();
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

    /// <summary>
    /// Fields are written in ascending field number and only when not default. Parent goes under
    /// tag 10 = (1 &lt;&lt; 3) | 2, a length-delimited field. The flags go under 16 and 24, whose
    /// low bits 0 mark a varint.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (DisableCacheMonitoring != false) {
        output.WriteRawTag(16);
        output.WriteBool(DisableCacheMonitoring);
      }
      if (DisableStandardCacheFrameworks != false) {
        output.WriteRawTag(24);
        output.WriteBool(DisableStandardCacheFrameworks);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        // One tag byte plus the length-prefixed nested message. For a parent whose body is 5 bytes
        // this adds 1 + (1 + 5) = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (DisableCacheMonitoring != false) {
        // One tag byte and one varint byte, since true encodes as the single byte 1.
        size += 1 + 1;
      }
      if (DisableStandardCacheFrameworks != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null source changes nothing. A set parent in other is merged field by field into this
    /// parent, which is created if missing. A false flag in other never clears a true one here,
    /// because false cannot be told apart from unset.
    /// </summary>
    public void MergeFrom(CacheConfiguration other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.DisableCacheMonitoring != false) {
        DisableCacheMonitoring = other.DisableCacheMonitoring;
      }
      if (other.DisableStandardCacheFrameworks != false) {
        DisableStandardCacheFrameworks = other.DisableStandardCacheFrameworks;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input. A repeated field 1 merges into the
    /// existing parent instead of replacing it, and the last value read for a flag wins.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are its wire type, and 4 there marks the end of an enclosing
      // group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are stored with their data rather than dropped, so WriteTo emits
            // them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
            }
            input.ReadMessage(Parent);
            break;
          }
          case 16: {
            DisableCacheMonitoring = input.ReadBool();
            break;
          }
          case 24: {
            DisableStandardCacheFrameworks = input.ReadBool();
            break;
          }
        }
      }
    }
    #endregion
  }
}
