/*
 * Protocol-buffer message classes for protobuf-net describing a stall configuration, warning and
 * critical thresholds, and a user comment. Each optional field is kept in a nullable backing
 * field, so "never set" differs from "set to the default". The public property hides that by
 * returning the default when unset, while the matching Specified property reports or clears
 * presence. The serializer calls ShouldSerialize methods to decide whether to write a field, so
 * only fields that were set reach the wire. Each class also keeps an extension object through
 * IExtensible.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb
{
  /// <summary>
  /// Three optional fields numbered 2 to 4. An instance with nothing set serializes to an empty
  /// message.
  /// </summary>
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="StallConfiguration")]
  internal class StallConfiguration : ProtoBuf.IExtensible
  {
    /// <summary>
    /// A null here means absent. The absolute getter turns null into false, so read
    /// absoluteSpecified to tell an unset field from a false one.
    /// </summary>
    private bool? _absolute;
    private int? _absoluteTimeInSecs;
    private int? _btSLAViolationMultiplier;
    /// <summary>
    /// Any assignment through the setter marks the field present, even a default value. For
    /// example, absolute = false makes absoluteSpecified true, so false is then written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"absolute", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool absolute
    {
      get { return _absolute ?? default(bool); }
      set { _absolute = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool absoluteSpecified
    {
      get { return _absolute != null; }
      // Acts only when the request changes presence. Passing true while the field is null stores
      // the getter's result, the default (false here), so the field becomes present. Passing false
      // while the field is set clears it to null. Passing true when already set keeps the stored
      // value.
      set { if (value == (_absolute == null))  _absolute = value ? this.absolute : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net finds this method by the ShouldSerialize-plus-member-name convention and skips
    /// the field when it returns false.
    /// </summary>
    private bool ShouldSerializeabsolute() { return absoluteSpecified; }
    /// <summary>
    /// Clears the field back to absent by way of the Specified setter.
    /// </summary>
    private void ResetAbsolute() { absoluteSpecified = false; }

    /// <summary>
    /// ZigZag encoding maps signed values so small magnitudes stay short on the wire. For example,
    /// 0→0, -1→1, 1→2 and -2→3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"absoluteTimeInSecs", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int absoluteTimeInSecs
    {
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
    /// Starts null. Extensible.GetExtensionObject creates it through the ref parameter only when
    /// createIfMissing is true, and then keeps it for later calls.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Carries a warning level and a critical level, each with its own enable flag. Every field is
  /// optional and uses the same presence pattern as StallConfiguration.
  /// </summary>
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="Threshold")]
  internal class Threshold : ProtoBuf.IExtensible
  {
    private int? _warningThreshold;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"warningThreshold", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public int warningThreshold
    {
      get { return _warningThreshold ?? default(int); }
      set { _warningThreshold = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool warningThresholdSpecified
    {
      get { return _warningThreshold != null; }
      // Same presence logic as the other Specified setters. Switching presence on with no value
      // stores 0.
      set { if (value == (_warningThreshold == null))  _warningThreshold = value ? this.warningThreshold : (int?)null; }
    }
    private bool ShouldSerializewarningThreshold() { return warningThresholdSpecified; }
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

    private bool? _criticalThresholdEnabled;
    /// <summary>
    /// A flag left unset reads as false, the same as one set to false. Only
    /// criticalThresholdEnabledSpecified separates the two.
    /// </summary>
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
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Fields 2 to 5 use nullable presence tracking. Field 1, parent, is a plain nested message
  /// reference.
  /// </summary>
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="UserComment")]
  internal class UserComment : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Has no Specified companion, so presence is simply whether the reference is null. The
    /// DefaultValue attribute declares null as its default.
    /// </summary>
    private APersistentObject _parent = default(APersistentObject);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(APersistentObject))]
    public APersistentObject parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    private string _createdBy;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"createdBy", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string createdBy
    {
      // Returns an empty string when unset, so callers cannot tell an absent name from an empty
      // one through this property. createdBySpecified makes that distinction.
      get { return _createdBy ?? ""; }
      set { _createdBy = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool createdBySpecified
    {
      get { return _createdBy != null; }
      // Passing true while the field is null stores the empty string from the getter, so the field
      // becomes present with no text.
      set { if (value == (_createdBy == null))  _createdBy = value ? this.createdBy : (string)null; }
    }
    private bool ShouldSerializecreatedBy() { return createdBySpecified; }
    private void ResetCreatedBy() { createdBySpecified = false; }

    private long? _createdOn;
    /// <summary>
    /// A signed 64-bit value written with ZigZag encoding, so negative values stay compact.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
    public long createdOn
    {
      get { return _createdOn ?? default(long); }
      set { _createdOn = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool createdOnSpecified
    {
      get { return _createdOn != null; }
      set { if (value == (_createdOn == null))  _createdOn = value ? this.createdOn : (long?)null; }
    }
    private bool ShouldSerializecreatedOn() { return createdOnSpecified; }
    private void ResetCreatedOn() { createdOnSpecified = false; }

    private string _comment;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"comment", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string comment
    {
      // Like createdBy, this yields an empty string for an absent comment.
      get { return _comment ?? ""; }
      set { _comment = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool commentSpecified
    {
      get { return _comment != null; }
      set { if (value == (_comment == null))  _comment = value ? this.comment : (string)null; }
    }
    private bool ShouldSerializecomment() { return commentSpecified; }
    private void ResetComment() { commentSpecified = false; }

    private bool? _tagged;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"tagged", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool tagged
    {
      get { return _tagged ?? default(bool); }
      set { _tagged = value; }
    }
    /// <summary>
    /// Presence can be read and toggled here in the same way as the other fields. This field has no
    /// ShouldSerialize or Reset companion in this class.
    /// </summary>
    [XmlIgnore, Browsable(false)]
    public bool taggedSpecified
    {
      get { return _tagged != null; }
      set { if (value == (_tagged == null))  _tagged = value ? this.tagged : (bool?)null; }
    }
    /// <summary>
    /// Same lazily created extension holder as the other two classes.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
