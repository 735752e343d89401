/*
 * Holds a warning level, a critical level and an on/off switch for each as protobuf-net fields 2
 * to 5. Each value is backed by a nullable, so a field that was never set can be told apart from
 * one set to its default. The levels use ZigZag encoding, which keeps negative numbers short on
 * the wire. protobuf-net finds the private ShouldSerialize and Reset methods by name, so only
 * fields that were set get written.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="Threshold")]
  internal class Threshold : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null means the value was never set or was cleared through warningThresholdSpecified, and the
    /// other three backing fields follow the same rule.
    /// </summary>
    private int? _warningThreshold;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"warningThreshold", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int warningThreshold
    {
      // An unset threshold reads as 0. The Enabled switches are separate fields, so a value of 0
      // does not by itself mean the alert is off.
      get { return _warningThreshold ?? default(int); }
      set { _warningThreshold = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool warningThresholdSpecified
    {
      get { return _warningThreshold != null; }
      // Acts only when the requested state differs from the current one. Setting true on an unset
      // field stores 0, the value the getter already returns, and setting false clears the field.
      // Setting true on a field that holds 7 leaves it at 7.
      set { if (value == (_warningThreshold == null))  _warningThreshold = value ? this.warningThreshold : (int?)null; }
    }
    /// <summary>
    /// protobuf-net finds this method by its name, so renaming it or the property means unset
    /// fields are no longer skipped on output.
    /// </summary>
    private bool ShouldSerializewarningThreshold() { return warningThresholdSpecified; }
    /// <summary>
    /// Clears the field back to null, so it reads as 0 and is left out when the object is written.
    /// </summary>
    private void ResetWarningThreshold() { warningThresholdSpecified = false; }

    private int? _criticalThreshold;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"criticalThreshold", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int criticalThreshold
    {
      get { return _criticalThreshold ?? default(int); }
      set { _criticalThreshold = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool criticalThresholdSpecified
    {
      get { return _criticalThreshold != null; }
      set { if (value == (_criticalThreshold == null))  _criticalThreshold = value ? this.criticalThreshold : (int?)null; }
    }
    private bool ShouldSerializecriticalThreshold() { return criticalThresholdSpecified; }
    private void ResetCriticalThreshold() { criticalThresholdSpecified = false; }

    /// <summary>
    /// An unset switch reads as false. Use warningThresholdEnabledSpecified to tell it apart from
    /// an explicit false.
    /// </summary>
    private bool? _warningThresholdEnabled;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"warningThresholdEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool warningThresholdEnabled
    {
      get { return _warningThresholdEnabled ?? default(bool); }
      set { _warningThresholdEnabled = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool warningThresholdEnabledSpecified
    {
      get { return _warningThresholdEnabled != null; }
      set { if (value == (_warningThresholdEnabled == null))  _warningThresholdEnabled = value ? this.warningThresholdEnabled : (bool?)null; }
    }
    private bool ShouldSerializewarningThresholdEnabled() { return warningThresholdEnabledSpecified; }
    private void ResetWarningThresholdEnabled() { warningThresholdEnabledSpecified = false; }

    /// <summary>
    /// Follows the same pattern as the warning switch: null reads as false and is skipped when
    /// writing.
    /// </summary>
    private bool? _criticalThresholdEnabled;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"criticalThresholdEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool criticalThresholdEnabled
    {
      get { return _criticalThresholdEnabled ?? default(bool); }
      set { _criticalThresholdEnabled = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool criticalThresholdEnabledSpecified
    {
      get { return _criticalThresholdEnabled != null; }
      set { if (value == (_criticalThresholdEnabled == null))  _criticalThresholdEnabled = value ? this.criticalThresholdEnabled : (bool?)null; }
    }
    private bool ShouldSerializecriticalThresholdEnabled() { return criticalThresholdEnabledSpecified; }
    private void ResetCriticalThresholdEnabled() { criticalThresholdEnabledSpecified = false; }
    /// <summary>
    /// Filled through GetExtensionObject with fields that no member maps, and it stays null while
    /// no such field arrives.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
