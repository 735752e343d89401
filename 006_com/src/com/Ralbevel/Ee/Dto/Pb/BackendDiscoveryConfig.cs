/*
 * Holds one backend discovery configuration as a protobuf-net message. It carries an optional
 * parent object, lists of discovery conditions and identity options, three flags, a priority and
 * two exit point strings. Each scalar sits in a nullable backing field so that "unset" differs
 * from "set to the default". The public getter hides this by returning the default, while the
 * matching Specified property exposes and toggles presence. ShouldSerialize and Reset methods
 * forward to Specified, so a field with one is written only once it has been assigned or marked
 * present.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
  [ProtoContract(Name="BackendDiscoveryConfig")]
  [Serializable]
  internal class BackendDiscoveryConfig : IExtensible {
    /// <summary>
    /// Created once and exposed through getter-only properties, so the lists are never null and
    /// content is added to these same instances rather than replaced.
    /// </summary>
    private readonly List<BackendDiscoveryCondition> _discoveryConditions = new List<BackendDiscoveryCondition>();
    private readonly List<BackendIdentityOption> _identityOptions = new List<BackendIdentityOption>();
    private ASubHierarchicalConfigObject _parent;
    /// <summary>
    /// Null means absent: the getter then reports false, but the field is not serialized until it
    /// is assigned or discoveryEnabledSpecified is set true.
    /// </summary>
    private bool? _discoveryEnabled;
    private bool? _correlationEnabled;
    private bool? _supportsCorrelation;
    private int? _priority;
    private string _exitPointType;
    private string _exitPointSubType;
    /// <summary>
    /// Backing store for protobuf fields this contract does not declare, created on demand by
    /// GetExtensionObject.
    /// </summary>
    private IExtension extensionObject;
    [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
    [DefaultValue(null)]
    public ASubHierarchicalConfigObject parent {
      get { return _parent; }
      set { _parent = value; }
    }
    [ProtoMember(2, Name="discoveryConditions", DataFormat=DataFormat.Default)]
    public List<BackendDiscoveryCondition> discoveryConditions {
      get {
        return _discoveryConditions;
      }
    }
    [ProtoMember(3, Name="identityOptions", DataFormat=DataFormat.Default)]
    public List<BackendIdentityOption> identityOptions {
      get {
        return _identityOptions;
      }
    }
    [ProtoMember(4, IsRequired=false, Name="discoveryEnabled", DataFormat=DataFormat.Default)]
    public bool discoveryEnabled {
      get {
        return _discoveryEnabled ?? false;
      }
      set {
        _discoveryEnabled = new bool?(value);
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool discoveryEnabledSpecified {
      get {
        return _discoveryEnabled.HasValue;
      }
      set {
        // Acts only when presence would change. Setting true on an unset field stores the getter's
        // current value (false), so it becomes an explicit false; setting false clears it to null.
        if (value == !_discoveryEnabled.HasValue)
          _discoveryEnabled = value ? new bool?(discoveryEnabled) : (bool?) null;
      }
    }
    /// <summary>
    /// Named to match the ShouldSerialize/Reset pattern that protobuf-net and System.ComponentModel
    /// look up by reflection, so an unset field is left out of the output.
    /// </summary>
    private bool ShouldSerializediscoveryEnabled() {
      return discoveryEnabledSpecified;
    }
    private void ResetdiscoveryEnabled() {
      discoveryEnabledSpecified = false;
    }
    [ProtoMember(5, IsRequired=false, Name="correlationEnabled", DataFormat=DataFormat.Default)]
    public bool correlationEnabled {
      get {
        return _correlationEnabled ?? false;
      }
      set {
        _correlationEnabled = new bool?(value);
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool correlationEnabledSpecified {
      get {
        return _correlationEnabled.HasValue;
      }
      set {
        if (value == !_correlationEnabled.HasValue)
          _correlationEnabled = value ? new bool?(correlationEnabled) : (bool?) null;
      }
    }
    private bool ShouldSerializecorrelationEnabled() {
      return correlationEnabledSpecified;
    }
    private void ResetcorrelationEnabled() {
      correlationEnabledSpecified = false;
    }
    [ProtoMember(6, IsRequired=false, Name="supportsCorrelation", DataFormat=DataFormat.Default)]
    public bool supportsCorrelation {
      get {
        return _supportsCorrelation ?? false;
      }
      set {
        _supportsCorrelation = new bool?(value);
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool supportsCorrelationSpecified {
      get {
        return _supportsCorrelation.HasValue;
      }
      set {
        if (value == !_supportsCorrelation.HasValue)
          _supportsCorrelation = value ? new bool?(supportsCorrelation) : (bool?) null;
      }
    }
    private bool ShouldSerializesupportsCorrelation() {
      return supportsCorrelationSpecified;
    }
    private void ResetsupportsCorrelation() {
      supportsCorrelationSpecified = false;
    }
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative priority such as -1 takes ten bytes on
    /// the wire, while small positive values take one.
    /// </summary>
    [ProtoMember(7, IsRequired=false, Name="priority", DataFormat=DataFormat.TwosComplement)]
    public int priority {
      get {
        return _priority ?? 0;
      }
      set {
        _priority = new int?(value);
      }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool prioritySpecified {
      get {
        return _priority.HasValue;
      }
      set {
        // Example: with _priority null, setting prioritySpecified to true reads priority (0) and
        // stores 0, so 0 is then serialized; setting it false afterwards restores null.
        if (value == !_priority.HasValue)
          _priority = value ? new int?(priority) : (int?) null;
      }
    }
    private bool ShouldSerializepriority() {
      return prioritySpecified;
    }
    private void Resetpriority() {
      prioritySpecified = false;
    }
    [ProtoMember(8, IsRequired=false, Name="exitPointType", DataFormat=DataFormat.Default)]
    public string exitPointType {
      get {
        // When unset, the getter returns the result of yi.l rather than null, while
        // exitPointTypeSpecified still reports false; test presence through that property, not the
        // string.
        return _exitPointType ?? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255315, '\u0081', 5);
      }
      set {
        _exitPointType = value;
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool exitPointTypeSpecified {
      get {
        return _exitPointType != null;
      }
    }
    [ProtoMember(9, IsRequired=false, Name="exitPointSubType", DataFormat=DataFormat.Default)]
    public string exitPointSubType {
      get {
        return _exitPointSubType ?? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255312, 'R', 6);
      }
      set {
        _exitPointSubType = value;
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool exitPointSubTypeSpecified {
      get {
        return _exitPointSubType != null;
      }
      set {
        // True on an unset field copies the getter's fallback string into the field, making it
        // present; false clears it to null.
        if (value == (_exitPointSubType == null))
          _exitPointSubType = value ? exitPointSubType : (string) null;
      }
    }
    private bool ShouldSerializeexitPointSubType() {
      return exitPointSubTypeSpecified;
    }
    private void ResetexitPointSubType() {
      exitPointSubTypeSpecified = false;
    }
    /// <summary>
    /// Passing the field by ref lets the helper create the extension object on first use when
    /// createIfMissing is true.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }
  }
}
