/*
 * Describes one backend identity option as a protobuf-net message: a parent object, a name, two
 * lists of name-value pairs and an optional enabled flag. Scalars keep null as "absent" behind
 * getters that return a default, with Specified properties controlling presence. Fields outside
 * the contract are kept in an extension object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using alvirel.pb.Common;
namespace com.ralbevel.ee.dto.pb {
  [ProtoContract(Name="BackendIdentityOption")]
  [Serializable]
  internal class BackendIdentityOption : IExtensible {
    /// <summary>
    /// Getter-only lists, so they are never null and callers and the deserializer add to these
    /// instances.
    /// </summary>
    private readonly List<global::alvirel.pb.Common.NameValuePair> _namingOptions = new List<global::alvirel.pb.Common.NameValuePair>();
    private readonly List<global::alvirel.pb.Common.NameValuePair> _namingActions = new List<global::alvirel.pb.Common.NameValuePair>();
    private APersistentObject _parent;
    private string _name;
    private bool? _enabled;
    private IExtension extensionObject;
    [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
    [DefaultValue(null)]
    public APersistentObject parent {
      get {
        return _parent;
      }
      set {
        _parent = value;
      }
    }
    [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
    public string name {
      get {
        string str = _name;
        // An unset name reads as the result of yi.l, not null; use nameSpecified to tell an
        // assigned name from this fallback.
        if (str == null)
          str = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255317, '\u0003', 3);
        return str;
      }
      set {
        _name = value;
      }
    }
    [BrowsableAttribute(false)]
    [XmlIgnore]
    public bool nameSpecified {
      get {
        return _name != null;
      }
      set {
        // Setting true on an unset name stores the fallback string as a real value, and setting
        // false clears it. Nothing changes when presence already matches.
        if (value == (_name == null))
          _name = value ? this.name : (string) null;
      }
    }
    private void Resetname() {
      nameSpecified = false;
    }
    [ProtoMember(3, Name="namingOptions", DataFormat=DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> namingOptions {
      get {
        return _namingOptions;
      }
    }
    [ProtoMember(4, Name="namingActions", DataFormat=DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> namingActions {
      get {
        return _namingActions;
      }
    }
    [ProtoMember(5, IsRequired=false, Name="enabled", DataFormat=DataFormat.Default)]
    public bool enabled {
      get {
        return _enabled ?? false;
      }
      set {
        _enabled = new bool?(value);
      }
    }
    [XmlIgnore]
    [BrowsableAttribute(false)]
    public bool enabledSpecified {
      get {
        return _enabled.HasValue;
      }
      set {
        // Same toggle for the flag: true on an unset field stores an explicit false that will then
        // be serialized.
        if (value == !_enabled.HasValue)
          _enabled = value ? new bool?(enabled) : (bool?) null;
      }
    }
    private bool ShouldSerializeenabled() {
      return enabledSpecified;
    }
    private void Resetenabled() {
      enabledSpecified = false;
    }
    /// <summary>
    /// Extension storage for fields outside this contract, created on demand.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }
  }
}
