using System;
using System.Xml.Serialization;
using System.ComponentModel;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb
{
  /// <summary>
  /// Field numbers in the ProtoMember attributes identify each value in the binary data, so
  /// changing or reusing one makes earlier stored data read into the wrong member.
  /// </summary>
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="StallConfiguration")]
  internal class StallConfiguration : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Each nullable backing field stores "never set" as null, which is what keeps an absent field
    /// off the wire.
    /// </summary>
    private bool? _absolute;
    private int? _absoluteTimeInSecs;
    private int? _btSLAViolationMultiplier;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"absolute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool absolute
    {
      // An unset value reads as false, so a caller cannot tell "unset" from "false" here and must
      // check absoluteSpecified.
      get { return _absolute ?? default(bool); }
      set { _absolute = value; }
    }
    /// <summary>
    /// XmlIgnore and Browsable(false) keep this flag out of XML output and out of property grids,
    /// so it only steers binary serialization.
    /// </summary>
    [XmlIgnore, Browsable(false)]
    public bool absoluteSpecified
    {
      get { return _absolute != null; }
      // This acts only when the requested state differs from the current one. Setting true on an
      // unset field stores the current default (false), making it explicitly present. Setting
      // false clears it back to null, so it is dropped on write.
      set { if (value == (_absolute == null))  _absolute = value ? this.absolute : (bool?)null; }
    }
    /// <summary>
    /// The serializer finds ShouldSerialize and Reset methods by name, so the suffix must match the
    /// property name exactly, including its lowercase first letter.
    /// </summary>
    private bool ShouldSerializeabsolute() { return absoluteSpecified; }
    private void ResetAbsolute() { absoluteSpecified = false; }

    /// <summary>
    /// ZigZag keeps small negative numbers short on the wire, where the default varint encoding
    /// would spend ten bytes on any negative value. For example, -1 is written as 1 and 1 as 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"absoluteTimeInSecs", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int absoluteTimeInSecs
    {
      // Zero is returned when unset, so 0 and "not configured" look the same without
      // absoluteTimeInSecsSpecified.
      get { return _absoluteTimeInSecs ?? default(int); }
      set { _absoluteTimeInSecs = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool absoluteTimeInSecsSpecified
    {
      get { return _absoluteTimeInSecs != null; }
      set { if (value == (_absoluteTimeInSecs == null))  _absoluteTimeInSecs = value ? this.absoluteTimeInSecs : (int?)null; }
    }
    private bool ShouldSerializeabsoluteTimeInSecs() { return absoluteTimeInSecsSpecified; }
    private void ResetAbsoluteTimeInSecs() { absoluteTimeInSecsSpecified = false; }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"btSLAViolationMultiplier", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int btSLAViolationMultiplier
    {
      get { return _btSLAViolationMultiplier ?? default(int); }
      set { _btSLAViolationMultiplier = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool btSLAViolationMultiplierSpecified
    {
      get { return _btSLAViolationMultiplier != null; }
      set { if (value == (_btSLAViolationMultiplier == null))  _btSLAViolationMultiplier = value ? this.btSLAViolationMultiplier : (int?)null; }
    }
    private bool ShouldSerializebtSLAViolationMultiplier() { return btSLAViolationMultiplierSpecified; }
    private void ResetBtSLAViolationMultiplier() { btSLAViolationMultiplierSpecified = false; }
    /// <summary>
    /// Holds fields read from the data that no member here maps, so they can be written back
    /// instead of lost.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
