/*
 * Defines protobuf-net message contracts for unresolved backend call records, a list wrapper for
 * them, and a cache configuration. Each optional scalar is kept in a nullable backing field so
 * that "never set" differs from a value equal to the default. The public getter returns the
 * default when the field is unset, and the matching Specified property reports whether it is set.
 * Where ShouldSerialize and Reset methods exist, protobuf-net uses them to skip or clear the
 * member. Repeated members are readonly lists created with the object, so they are filled in
 * place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
  /// <summary>
  /// Message with tags 1 to 10. Tags 4, 5, 8, 9 and 10 share the fixed 8-byte long encoding, so
  /// both sides must agree on it.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="UnresolvedBackendCallInfo")]
  internal class UnresolvedBackendCallInfo : global::ProtoBuf.IExtensible
  {
    private com.ralbevel.ee.dto.pb.APersistentObject _parent;
    /// <summary>
    /// Readonly and exposed without a setter. Deserialization and callers add to this same list
    /// instance instead of replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _metaInfo = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
    private com.ralbevel.ee.dto.pb.NodeResolutionInfo _resolutionInfo;
    
    /// <summary>
    /// Null means the field was absent. A value of 0 means it was explicitly set to zero.
    /// </summary>
    private long? _applicationId;
    
    private long? _createdOn;
    
    private string _displayName;
    
    private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _visualizationProperties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
    
    private long? _applicationComponentNodeId;
    
    private long? _applicationComponentId;
    
    private long? _destinationApplicationId;
    
    private global::ProtoBuf.IExtension extensionObject;
    
    public UnresolvedBackendCallInfo()
    {
    }

    [global::System.ComponentModel.DefaultValue(null), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public com.ralbevel.ee.dto.pb.APersistentObject parent
    {
      get
      {
        return _parent;
      }
      set
      {
        _parent = value;
      }
    }

    [global::System.ComponentModel.DefaultValue(null), global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="resolutionInfo", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public com.ralbevel.ee.dto.pb.NodeResolutionInfo resolutionInfo
    {
      get
      {
        return _resolutionInfo;
      }
      set
      {
        _resolutionInfo = value;
      }
    }

    /// <summary>
    /// Read-only list property. protobuf-net appends decoded items to the list returned here, so
    /// data already in it is kept.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name="metaInfo", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> metaInfo
    {
      get
      {
        return _metaInfo;
      }
    }
    
    /// <summary>
    /// FixedSize writes every value as a full 8 bytes, so this tag must keep that format on both
    /// ends or existing data will not decode.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="applicationId", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
    public long applicationId
    {
      // Reading gives 0 both when the field is unset and when it was set to 0. Use
      // applicationIdSpecified to tell these apart.
      get { return _applicationId ?? default(long); }
      set { _applicationId = value; }
    }
    /// <summary>
    /// Only a getter is declared, and tag 4 has no ShouldSerialize or Reset pair. Assigning
    /// applicationId is the only way this becomes true.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool applicationIdSpecified
    {
      get { return _applicationId != null; }
    }
    
    [global::ProtoBuf.ProtoMember(5, IsRequired=false, Name="createdOn", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
    public long createdOn
    {
      get { return _createdOn ?? default(long); }
      set { _createdOn = value; }
    }
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool createdOnSpecified
    {
      get { return _createdOn != null; }
      set
      {
        // Acts only when the requested state differs from the current one. If unset and value is
        // true, it stores createdOn's default, so _createdOn becomes 0. If set to 5 and value is
        // false, it becomes null. Setting true while already 5 leaves 5 unchanged.
        if (value == (_createdOn== null)) _createdOn = value ? this.createdOn : (long?)null;
      }
    }
    
    [global::ProtoBuf.ProtoMember(6, IsRequired=false, Name="displayName", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public string displayName
    {
      // An unset name reads as an empty string. Assigning null through the setter makes the field
      // unset again.
      get { return _displayName ?? ""; }
      set { _displayName = value; }
    }
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool displayNameSpecified
    {
      get { return _displayName != null; }
      set
      {
        // Same toggle rule as createdOnSpecified. Turning it on for an unset name stores an empty
        // string, so an empty displayName is then written.
        if (value == (_displayName == null)) _displayName = value ? this.displayName : (string)null;
      }
    }
    /// <summary>
    /// protobuf-net calls this to decide whether tag 6 is written. The Reset method clears presence
    /// through the Specified setter.
    /// </summary>
    private bool ShouldSerializedisplayName() { return displayNameSpecified; }
    private void ResetdisplayName() { displayNameSpecified = false; }

    /// <summary>
    /// Read-only list, filled in place like metaInfo.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, Name="visualizationProperties", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> visualizationProperties
    {
      get
      {
        return _visualizationProperties;
      }
    }
    
    [global::ProtoBuf.ProtoMember(8, IsRequired=false, Name="applicationComponentNodeId", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
    public long applicationComponentNodeId
    {
      get { return _applicationComponentNodeId ?? default(long); }
      set { _applicationComponentNodeId = value; }
    }
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool applicationComponentNodeIdSpecified
    {
      get { return _applicationComponentNodeId != null; }
      set
      {
        // Turning presence on for an unset field stores 0. Turning it off discards whatever value
        // was held.
        if (value == (_applicationComponentNodeId== null)) _applicationComponentNodeId = value ? this.applicationComponentNodeId : (long?)null;
      }
    }
    private bool ShouldSerializeapplicationComponentNodeId() { return applicationComponentNodeIdSpecified; }
    private void ResetapplicationComponentNodeId() { applicationComponentNodeIdSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(9, IsRequired=false, Name="applicationComponentId", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
    public long applicationComponentId
    {
      get { return _applicationComponentId ?? default(long); }
      set { _applicationComponentId = value; }
    }
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool applicationComponentIdSpecified
    {
      get { return _applicationComponentId != null; }
      set
      {
        if (value == (_applicationComponentId== null)) _applicationComponentId = value ? this.applicationComponentId : (long?)null;
      }
    }
    private bool ShouldSerializeapplicationComponentId() { return applicationComponentIdSpecified; }
    private void ResetapplicationComponentId() { applicationComponentIdSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(10, IsRequired=false, Name="destinationApplicationId", DataFormat=global::ProtoBuf.DataFormat.FixedSize)]
    public long destinationApplicationId
    {
      // As with the other long members, reading returns 0 when unset.
      get { return _destinationApplicationId ?? default(long); }
      set { _destinationApplicationId = value; }
    }
    [System.Xml.Serialization.XmlIgnore]
    [Browsable(false)]
    public bool destinationApplicationIdSpecified
    {
      // Only a getter is declared here. Presence is cleared by the Reset method below, which nulls
      // the field directly.
      get { return _destinationApplicationId != null; }
    }
    private void ResetdestinationApplicationId() { _destinationApplicationId = null; }
    
    /// <summary>
    /// Gives protobuf-net the store for fields this contract does not declare. With createIfMissing
    /// true, the store is created on first use and kept in extensionObject.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Wrapper whose single repeated member uses tag 2. A sender and receiver of this message must
  /// use that same number.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="UnresolvedBackendCallInfoList")]
  internal class UnresolvedBackendCallInfoList : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Items are added to this list in place. It is never replaced.
    /// </summary>
    private readonly global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> _unresolvedbackendcallinfoList = new global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo>();
    private global::ProtoBuf.IExtension extensionObject;
    
    public UnresolvedBackendCallInfoList()
    {
    }

    [global::ProtoBuf.ProtoMember(2, Name="unresolvedbackendcallinfoList", DataFormat=global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> unresolvedbackendcallinfoList
    {
      get { return _unresolvedbackendcallinfoList; }
    }
    
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  /// <summary>
  /// Configuration message that pairs a parent reference (tag 1) with two optional flags.
  /// </summary>
  [Serializable, ProtoContract(Name = "CacheConfiguration")]
  internal class CacheConfiguration : IExtensible
  {
    #region Fields

    #region Fields

    private AAppComponentConfigObject _parent;
    private bool? _disableCacheMonitoring;
    private bool? _disableStandardCacheFrameworks;
    private IExtension extensionObject;

    #endregion
    
    #endregion

    #region PB Members

    #region default

    [DefaultValue(null), ProtoMember(1, IsRequired=false, Name="parent", DataFormat = DataFormat.Default)]
    public com.ralbevel.ee.dto.pb.AAppComponentConfigObject parent {
        get { return _parent; }
        set { _parent = value; }
    }

    #endregion

    #region default

    [ProtoMember(2, IsRequired=false, Name="disableCacheMonitoring", DataFormat = DataFormat.Default)]
    public bool disableCacheMonitoring {
        // Returns false when unset, so an explicit false is visible only through
        // disableCacheMonitoringSpecified.
        get { return _disableCacheMonitoring ?? default(bool); }
        set { _disableCacheMonitoring = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool disableCacheMonitoringSpecified {
        get { return _disableCacheMonitoring != null; }
        // Turning presence on for an unset flag stores false. Turning it off makes the flag unset
        // again.
        set { if (value == (_disableCacheMonitoring == null)) _disableCacheMonitoring = value ? this.disableCacheMonitoring : (bool?)null; }
    }
    /// <summary>
    /// protobuf-net writes tag 2 only when this returns true. Reset clears presence through the
    /// Specified setter.
    /// </summary>
    private bool ShouldSerializedisableCacheMonitoring() { return disableCacheMonitoringSpecified; }
    private void ResetdisableCacheMonitoring() { disableCacheMonitoringSpecified = false; }

    #endregion

    #region default

    [ProtoMember(3, IsRequired=false, Name="disableStandardCacheFrameworks", DataFormat = DataFormat.Default)]
    public bool disableStandardCacheFrameworks {
        get { return _disableStandardCacheFrameworks ?? default(bool); }
        set { _disableStandardCacheFrameworks = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool disableStandardCacheFrameworksSpecified {
        // Read-only presence check. Unlike disableCacheMonitoringSpecified it has no setter, so
        // presence is cleared only by the Reset method.
        get { return _disableStandardCacheFrameworks != null; }
    }
    private bool ShouldSerializedisableStandardCacheFrameworks() { return disableStandardCacheFrameworksSpecified; }
    /// <summary>
    /// Clears the backing field directly, so ShouldSerialize then returns false and tag 3 is not
    /// written.
    /// </summary>
    private void ResetdisableStandardCacheFrameworks() { _disableStandardCacheFrameworks = null; }

    #endregion
    #endregion

    /// <summary>
    /// Same lazy extension storage as the other two contracts.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
