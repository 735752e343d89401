/*
 * Holds a cache description and converts it to and from the Protocol Buffers binary format. It is
 * made of a nested parent config, an object configuration, two lists of method definitions for
 * reading from and writing to the cache, an optional element-count method and two flags. Parser
 * and MergeFrom(CodedInputStream) lead into InternalMergeFrom, and WriteTo leads into
 * InternalWriteTo, whose output CalculateSize must match byte for byte. Both method lists are
 * appended to on parse and on merge, never replaced. Single nested messages are merged into, and a
 * merge only ever sets a flag to true. Unrecognized tags survive a round trip through the
 * unknown-field set.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Com.Ralbevel.Ee.Dto.Pb
{
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  internal sealed class CustomCacheConfiguration : pb::IMessage<CustomCacheConfiguration>, pb::IMessage, global::System.IEquatable<CustomCacheConfiguration>, pb::IDeepCloneable<CustomCacheConfiguration>, pb::IBufferMessage {
    /// <summary>
    /// Holds tags this type does not handle so they are written back unchanged. It stays null until
    /// one is read, and it takes part in Equals and GetHashCode.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    #region Fields
    private static readonly pb::MessageParser<CustomCacheConfiguration> _parser = new pb::MessageParser<CustomCacheConfiguration>(() => new CustomCacheConfiguration());
    public const int ParentFieldNumber = 1;
    private global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject parent_;
    public const int CacheObjectFieldNumber = 2;
    private global::Com.Ralbevel.Ee.Dto.Pb.POJOObjectConfiguration cacheObject_;
    public const int GetFromCacheMethodsFieldNumber = 3;
    /// <summary>
    /// Each get-method element is written as its own length-delimited record under tag 26 = (3
    /// &lt;&lt; 3) | 2 and read back with the element type's parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> _repeated_getFromCacheMethods_codec
        = pb::FieldCodec.ForMessage(26, global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition.Parser);
    /// <summary>
    /// Created with the instance and exposed without a setter, so callers edit the list in place.
    /// It is empty, never null, when there are no elements.
    /// </summary>
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> getFromCacheMethods_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition>();
    public const int SetToCacheMethodsFieldNumber = 4;
    /// <summary>
    /// Each set-method element goes under tag 34 = (4 &lt;&lt; 3) | 2, one record per element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> _repeated_setToCacheMethods_codec
        = pb::FieldCodec.ForMessage(34, global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition.Parser);
    private readonly pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> setToCacheMethods_ = new pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition>();
    public const int UseGetMethodResponseForHitMissCalculationFieldNumber = 5;
    private bool useGetMethodResponseForHitMissCalculation_;
    public const int ElementCountMethodFieldNumber = 6;
    private global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition elementCountMethod_;
    public const int EnabledFieldNumber = 7;
    private bool enabled_;
    #endregion

    #region Properties
    public static pb::MessageParser<CustomCacheConfiguration> Parser { get { return _parser; } }
    /// <summary>
    /// Position 29 in the reflection descriptor's message types must stay in step with that list's
    /// order.
    /// </summary>
    public static pbr::MessageDescriptor Descriptor { get { return global::Com.Ralbevel.Ee.Dto.Pb.DTOProtocolBuffersReflection.Descriptor.MessageTypes[29]; } }
    pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }

    public CustomCacheConfiguration() {
    }

    /// <summary>
    /// Nested messages are cloned and each list is replaced by its own clone, so the copy shares no
    /// list or nested message object with the source. The readonly list fields may be assigned here
    /// only because this is a constructor.
    /// </summary>
    public CustomCacheConfiguration(CustomCacheConfiguration other) : this() {
      parent_ = other.parent_ != null ? other.parent_.Clone() : null;
      cacheObject_ = other.cacheObject_ != null ? other.cacheObject_.Clone() : null;
      getFromCacheMethods_ = other.getFromCacheMethods_.Clone();
      setToCacheMethods_ = other.setToCacheMethods_.Clone();
      useGetMethodResponseForHitMissCalculation_ = other.useGetMethodResponseForHitMissCalculation_;
      elementCountMethod_ = other.elementCountMethod_ != null ? other.elementCountMethod_.Clone() : null;
      enabled_ = other.enabled_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public CustomCacheConfiguration Clone() {
      return new CustomCacheConfiguration(this);
    }

    public global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject Parent {
      get { return parent_; }
      set {
        parent_ = value;
      }
    }

    public global::Com.Ralbevel.Ee.Dto.Pb.POJOObjectConfiguration CacheObject {
      get { return cacheObject_; }
      set {
        cacheObject_ = value;
      }
    }

    /// <summary>
    /// No setter, so elements are added or removed through the returned list.
    /// </summary>
    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> GetFromCacheMethods {
      get { return getFromCacheMethods_; }
    }

    public pbc::RepeatedField<global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition> SetToCacheMethods {
      get { return setToCacheMethods_; }
    }

    public bool UseGetMethodResponseForHitMissCalculation {
      get { return useGetMethodResponseForHitMissCalculation_; }
      set {
        useGetMethodResponseForHitMissCalculation_ = value;
      }
    }

    public global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition ElementCountMethod {
      get { return elementCountMethod_; }
      set {
        elementCountMethod_ = value;
      }
    }

    public bool Enabled {
      get { return enabled_; }
      set {
        enabled_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as CustomCacheConfiguration);
    }

    public bool Equals(CustomCacheConfiguration other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and otherwise defers to the nested message's
      // Equals.
      if (!object.Equals(Parent, other.Parent)) return false;
      if (!object.Equals(CacheObject, other.CacheObject)) return false;
      // List equality compares count and then each element in order, so the same methods in a
      // different order make the messages unequal.
      if(!getFromCacheMethods_.Equals(other.getFromCacheMethods_)) return false;
      if(!setToCacheMethods_.Equals(other.setToCacheMethods_)) return false;
      if (UseGetMethodResponseForHitMissCalculation != other.UseGetMethodResponseForHitMissCalculation) return false;
      if (!object.Equals(ElementCountMethod, other.ElementCountMethod)) return false;
      if (Enabled != other.Enabled) return false;
      // Unknown fields count as well, so identical known values with different unrecognized data
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (parent_ != null) hash ^= Parent.GetHashCode();
      if (cacheObject_ != null) hash ^= CacheObject.GetHashCode();
      // The lists are hashed unconditionally, even when empty, since they are never null.
      hash ^= getFromCacheMethods_.GetHashCode();
      hash ^= setToCacheMethods_.GetHashCode();
      if (UseGetMethodResponseForHitMissCalculation != false) hash ^= UseGetMethodResponseForHitMissCalculation.GetHashCode();
      if (elementCountMethod_ != null) hash ^= ElementCountMethod.GetHashCode();
      if (Enabled != false) hash ^= Enabled.GetHashCode();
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
    /// Fields are written in ascending field number, skipping null messages and false flags. For
    /// example, Enabled set to true emits tag 56 = (7 &lt;&lt; 3) | 0 followed by the byte 1.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parent_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Parent);
      }
      if (cacheObject_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(CacheObject);
      }
      // Each list element carries its own tag, and an empty list writes nothing at all.
      getFromCacheMethods_.WriteTo(ref output, _repeated_getFromCacheMethods_codec);
      setToCacheMethods_.WriteTo(ref output, _repeated_setToCacheMethods_codec);
      if (UseGetMethodResponseForHitMissCalculation != false) {
        output.WriteRawTag(40);
        output.WriteBool(UseGetMethodResponseForHitMissCalculation);
      }
      if (elementCountMethod_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(ElementCountMethod);
      }
      if (Enabled != false) {
        output.WriteRawTag(56);
        output.WriteBool(Enabled);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (parent_ != null) {
        // One tag byte plus the nested message with its length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Parent);
      }
      if (cacheObject_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CacheObject);
      }
      // Each list adds, per element, one tag byte plus the element's length-prefixed size, and 0
      // when empty. Two elements with 3-byte bodies add 2 × (1 + 1 + 3) = 10.
      size += getFromCacheMethods_.CalculateSize(_repeated_getFromCacheMethods_codec);
      size += setToCacheMethods_.CalculateSize(_repeated_setToCacheMethods_codec);
      if (UseGetMethodResponseForHitMissCalculation != false) {
        // One tag byte and one varint byte for true.
        size += 1 + 1;
      }
      if (elementCountMethod_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ElementCountMethod);
      }
      if (Enabled != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null source changes nothing. Nested messages set in other are merged into this instance's
    /// copies, creating them first if missing, so their unset fields keep this instance's values.
    /// </summary>
    public void MergeFrom(CustomCacheConfiguration other) {
      if (other == null) {
        return;
      }
      if (other.parent_ != null) {
        if (parent_ == null) {
          Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
        }
        Parent.MergeFrom(other.Parent);
      }
      if (other.cacheObject_ != null) {
        if (cacheObject_ == null) {
          CacheObject = new global::Com.Ralbevel.Ee.Dto.Pb.POJOObjectConfiguration();
        }
        CacheObject.MergeFrom(other.CacheObject);
      }
      // Elements of other are appended after this instance's own, so merging the same source twice
      // duplicates its entries.
      getFromCacheMethods_.Add(other.getFromCacheMethods_);
      setToCacheMethods_.Add(other.setToCacheMethods_);
      // A false value in other leaves this flag as it is, since false cannot be told apart from
      // unset.
      if (other.UseGetMethodResponseForHitMissCalculation != false) {
        UseGetMethodResponseForHitMissCalculation = other.UseGetMethodResponseForHitMissCalculation;
      }
      if (other.elementCountMethod_ != null) {
        if (elementCountMethod_ == null) {
          ElementCountMethod = new global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition();
        }
        ElementCountMethod.MergeFrom(other.ElementCountMethod);
      }
      if (other.Enabled != false) {
        Enabled = other.Enabled;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of input and dispatches on the full tag, so a
    /// known field number arriving with an unexpected wire type falls to the default branch.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are stored with their data rather than dropped, so writing the
            // message emits them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (parent_ == null) {
              Parent = new global::Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject();
            }
            // A second field 1 merges into the existing parent rather than replacing it.
            input.ReadMessage(Parent);
            break;
          }
          case 18: {
            if (cacheObject_ == null) {
              CacheObject = new global::Com.Ralbevel.Ee.Dto.Pb.POJOObjectConfiguration();
            }
            input.ReadMessage(CacheObject);
            break;
          }
          case 26: {
            // Each occurrence of tag 26 adds elements, so entries split among other fields still
            // end up in arrival order.
            getFromCacheMethods_.AddEntriesFrom(ref input, _repeated_getFromCacheMethods_codec);
            break;
          }
          case 34: {
            setToCacheMethods_.AddEntriesFrom(ref input, _repeated_setToCacheMethods_codec);
            break;
          }
          case 40: {
            // The last value read for this flag wins.
            UseGetMethodResponseForHitMissCalculation = input.ReadBool();
            break;
          }
          case 50: {
            // A repeated field 6 merges into the existing element-count method rather than
            // replacing it.
            if (elementCountMethod_ == null) {
              ElementCountMethod = new global::Com.Ralbevel.Ee.Dto.Pb.POJOMethodDefinition();
            }
            input.ReadMessage(ElementCountMethod);
            break;
          }
          case 56: {
            Enabled = input.ReadBool();
            break;
          }
        }
      }
    }
    #endregion
  }
}
