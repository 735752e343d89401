/*
 * Defines protobuf-net message contracts for an instrumentation point, node resolution data, a
 * list of those resolutions, an object configuration and a node re-registration request; the
 * serializer fills and writes each one through its attributed properties. Optional scalars sit in
 * nullable backing fields so that an unset value can be told apart from its default. Getters
 * return the default, while the paired Specified property and any ShouldSerialize method decide
 * whether the field is written. Repeated fields are read-only lists created with the object, and
 * the serializer appends into them. Each class keeps an extension object so that unknown fields
 * read from the wire are kept for re-serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
using alvirel.pb.Common;
using System.Xml.Schema;
#pragma warning disable CS1591

namespace com.ralbevel.ee.dto.pb {
  [Serializable, ProtoContract(Name=@"InstrumentationPoint")]
  internal partial class InstrumentationPoint : ProtoBuf.IExtensible
  {
    public InstrumentationPoint() {}

    /// <summary>
    /// A null parent counts as absent and is not written; the setter is a plain assignment with no
    /// checks.
    /// </summary>
    private APersistentObject _parent = null;
    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = ProtoBuf.DataFormat.Default)]
    public APersistentObject parent
    {
      get { return _parent; }
      set { _parent = value; }
    }
    private POJOMethodDefinition _methodDefinition = null;
    [DefaultValue(null)]
    [ProtoMember(2, IsRequired = false, Name=@"methodDefinition", DataFormat = ProtoBuf.DataFormat.Default)]
    public POJOMethodDefinition methodDefinition
    {
      get { return _methodDefinition; }
      set { _methodDefinition = value; }
    }
    /// <summary>
    /// Readonly and getter-only, so the list is never null and its reference can't be replaced;
    /// callers and the deserializer add to this same instance, and Clear is the only way to empty
    /// the field.
    /// </summary>
    private readonly List<InfoPointMetricDefinition> _customMetricDefinitions = new List<InfoPointMetricDefinition>();
    [ProtoMember(3, Name=@"customMetricDefinitions", DataFormat = ProtoBuf.DataFormat.Default)]
    public List<InfoPointMetricDefinition> customMetricDefinitions
    {
      get { return _customMetricDefinitions; }
    }
  
    private readonly List<MethodInvocationDataGathererConfig> _dataGathererConfigurations = new List<MethodInvocationDataGathererConfig>();
    [ProtoMember(4, Name=@"dataGathererConfigurations", DataFormat = ProtoBuf.DataFormat.Default)]
    public List<MethodInvocationDataGathererConfig> dataGathererConfigurations
    {
      get { return _dataGathererConfigurations; }
    }
  
    /// <summary>
    /// Null means never set or reset; the getter returns false for both null and an explicit false,
    /// so only applyForAllTransactionsSpecified tells them apart.
    /// </summary>
    private bool? _applyForAllTransactions;
    [ProtoMember(5, IsRequired = false, Name=@"applyForAllTransactions", DataFormat = ProtoBuf.DataFormat.Default)]
    public bool applyForAllTransactions
    {
      get { return _applyForAllTransactions ?? false; }
      set { _applyForAllTransactions = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool applyForAllTransactionsSpecified
    {
      get { return _applyForAllTransactions != null; }
      set
      {
        // Acts only when the requested state differs from the current one. For example, with the
        // field null, setting true gives true == true, and the getter's fallback false is stored,
        // so an explicit false is now written. With the field true, setting false gives false ==
        // false and the field becomes null. Setting true on an already set field leaves its value
        // unchanged.
        if (value == (_applyForAllTransactions == null))
          _applyForAllTransactions = value ? applyForAllTransactions : (bool?)null;
      }
    }
    /// <summary>
    /// Found by name through the ShouldSerializeX and ResetX convention; this ties writing to the
    /// Specified state, so an explicit false is written but an unset value is not.
    /// </summary>
    private bool ShouldSerializeapplyForAllTransactions() { return applyForAllTransactionsSpecified; }
    private void ResetapplyForAllTransactions() { applyForAllTransactionsSpecified = false; }
  
    /// <summary>
    /// TwosComplement writes each id as a plain varint, so a negative id takes ten bytes; changing
    /// the DataFormat changes the wire encoding, and peers reading the other encoding would decode
    /// different values.
    /// </summary>
    private readonly List<long> _businessTransactionIds = new List<long>();
    [ProtoMember(6, Name=@"businessTransactionIds", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
    public List<long> businessTransactionIds
    {
      get { return _businessTransactionIds; }
    }
    /// <summary>
    /// Holds fields that the contract does not know, supplied on demand to protobuf-net through the
    /// explicit IExtensible member below; it is created only when createIfMissing asks for it.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"NodeResolutionInfo")]
  internal partial class NodeResolutionInfo : ProtoBuf.IExtensible
  {
    public NodeResolutionInfo() {}


    /// <summary>
    /// Tags in this class start at 2; the tag number, not the declaration order or the property
    /// name, identifies a field on the wire.
    /// </summary>
    private string _exitPointType;
    [ProtoMember(2, IsRequired = false, Name=@"exitPointType", DataFormat = ProtoBuf.DataFormat.Default)]
    public string exitPointType
    {
      // An unset value reads as "", so a caller must check exitPointTypeSpecified to tell unset
      // from an assigned empty string.
      get { return _exitPointType ?? ""; }
      set { _exitPointType = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool exitPointTypeSpecified
    {
      // Has no setter; to unset, assign null to exitPointType or call ResetexitPointType, which
      // clears the backing field directly.
      get { return _exitPointType != null; }
    }
    private bool ShouldSerializeexitPointType() { return exitPointTypeSpecified; }
    private void ResetexitPointType() { _exitPointType = null; }
  
    private readonly List<NameValuePair> _properties = new List<NameValuePair>();
    [ProtoMember(3, Name=@"properties", DataFormat = ProtoBuf.DataFormat.Default)]
    public List<NameValuePair> properties
    {
      get { return _properties; }
    }
  
    private string _exitPointSubtype;
    [ProtoMember(4, IsRequired = false, Name=@"exitPointSubtype", DataFormat = ProtoBuf.DataFormat.Default)]
    public string exitPointSubtype
    {
      get { return _exitPointSubtype ?? ""; }
      set { _exitPointSubtype = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool exitPointSubtypeSpecified
    {
      get { return _exitPointSubtype != null; }
      set
      {
        // Same toggle as the bool form: setting true on a null field stores "" from the getter's
        // fallback, and setting false on a set field nulls it.
        if (value == (_exitPointSubtype == null))
          _exitPointSubtype = value ? exitPointSubtype : null;
      }
    }
    private bool ShouldSerializeexitPointSubtype() { return exitPointSubtypeSpecified; }
    private void ResetexitPointSubtype() { exitPointSubtypeSpecified = false; }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"NodeResolutionInfoList")]
  internal partial class NodeResolutionInfoList : ProtoBuf.IExtensible
  {
    public NodeResolutionInfoList() {}

    /// <summary>
    /// Always non-null; a deserialized message adds its entries to this existing list.
    /// </summary>
    private readonly List<NodeResolutionInfo> _noderesolutioninfoList = new List<NodeResolutionInfo>();
    [ProtoMember(2, Name=@"noderesolutioninfoList", DataFormat = ProtoBuf.DataFormat.Default)]
    public List<NodeResolutionInfo> noderesolutioninfoList
    {
      get { return _noderesolutioninfoList; }
    }
  
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"POJOObjectConfiguration")]
  internal partial class POJOObjectConfiguration : ProtoBuf.IExtensible
  {
    public POJOObjectConfiguration() {}

    private APersistentObject _parent = null;
    [DefaultValue(null)]
    [ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = ProtoBuf.DataFormat.Default)]
    public APersistentObject parent
    {
      get { return _parent; }
      set { _parent = value; }
    }
    private string _objectType;
    [ProtoMember(2, IsRequired = false, Name=@"objectType", DataFormat = ProtoBuf.DataFormat.Default)]
    public string objectType
    {
      // Assigning null through this setter also unsets the field, so objectTypeSpecified turns
      // false.
      get { return _objectType ?? ""; }
      set { _objectType = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool objectTypeSpecified
    {
      get { return _objectType != null; }
      set
      {
        // Setting true on a null field stores "", so the field is then written as an empty string
        // rather than skipped.
        if (value == (_objectType == null))
          _objectType = value ? objectType : null;
      }
    }
    private bool ShouldSerializeobjectType() { return objectTypeSpecified; }
    private void ResetobjectType() { objectTypeSpecified = false; }
  
    private ClassFieldDefinition _classField = null;
    [DefaultValue(null)]
    [ProtoMember(3, IsRequired = false, Name=@"classField", DataFormat = ProtoBuf.DataFormat.Default)]
    public ClassFieldDefinition classField
    {
      get { return _classField; }
      set { _classField = value; }
    }
    private POJOMethodDefinition _pojoMethod = null;
    [DefaultValue(null)]
    [ProtoMember(4, IsRequired = false, Name=@"pojoMethod", DataFormat = ProtoBuf.DataFormat.Default)]
    public POJOMethodDefinition pojoMethod
    {
      get { return _pojoMethod; }
      set { _pojoMethod = value; }
    }
    /// <summary>
    /// A null transformer is omitted on serialization; the property carries no other logic.
    /// </summary>
    private ObjectDataTransformer _identifyingName = null;
    [DefaultValue(null)]
    [ProtoMember(5, IsRequired = false, Name=@"identifyingName", DataFormat = ProtoBuf.DataFormat.Default)]
    public ObjectDataTransformer identifyingName
    {
      get { return _identifyingName; }
      set { _identifyingName = value; }
    }
    /// <summary>
    /// Absent and false both read as false; trackInstanceCountSpecified alone shows whether a value
    /// was set.
    /// </summary>
    private bool? _trackInstanceCount;
    [ProtoMember(6, IsRequired = false, Name=@"trackInstanceCount", DataFormat = ProtoBuf.DataFormat.Default)]
    public bool trackInstanceCount
    {
      get { return _trackInstanceCount ?? false; }
      set { _trackInstanceCount = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool trackInstanceCountSpecified
    {
      get { return _trackInstanceCount != null; }
      set
      {
        // Setting true on a null field stores false; setting false on a set field clears it; any
        // other combination does nothing.
        if (value == (_trackInstanceCount == null))
          _trackInstanceCount = value ? trackInstanceCount : (bool?)null;
      }
    }
    private bool ShouldSerializetrackInstanceCount() { return trackInstanceCountSpecified; }
    private void ResettrackInstanceCount() { trackInstanceCountSpecified = false; }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
  
  [Serializable, ProtoContract(Name=@"ReregisterNodeTicket")]
  internal partial class ReregisterNodeTicket : ProtoBuf.IExtensible
  {
    public ReregisterNodeTicket() {}
    
    private long? _nodeId;
    [ProtoMember(2, IsRequired = false, Name=@"nodeId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
    public long nodeId
    {
      // An unset id reads as 0, so 0 and absent can be told apart only through nodeIdSpecified.
      get { return _nodeId ?? default(long); }
      set { _nodeId = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool nodeIdSpecified
    {
      // Getter-only; ResetnodeId or a fresh object is the way back to unset.
      get { return _nodeId != null; }
    }
    private bool ShouldSerializenodeId() { return nodeIdSpecified; }
    private void ResetnodeId() { _nodeId = null; }
  
    private bool? _moveNode;
    [ProtoMember(3, IsRequired = false, Name=@"moveNode", DataFormat = ProtoBuf.DataFormat.Default)]
    public bool moveNode
    {
      // Unset reads as false, like the other optional bools in this file.
      get { return _moveNode ?? false; }
      set { _moveNode = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool moveNodeSpecified
    {
      get { return _moveNode != null; }
    }
    private bool ShouldSerializemoveNode() { return moveNodeSpecified; }
    private void ResetmoveNode() { _moveNode = null; }
  
    private string _currentApplicationName;
    [ProtoMember(4, IsRequired = false, Name=@"currentApplicationName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string currentApplicationName
    {
      get { return _currentApplicationName ?? ""; }
      set { _currentApplicationName = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool currentApplicationNameSpecified
    {
      get { return _currentApplicationName != null; }
      set
      {
        // Setting true on a null field stores ""; setting false on a set field clears it.
        if (value == (_currentApplicationName == null))
          _currentApplicationName = value ? currentApplicationName : null;
      }
    }
    private bool ShouldSerializecurrentApplicationName() { return currentApplicationNameSpecified; }
    private void ResetcurrentApplicationName() { currentApplicationNameSpecified = false; }
  
    private string _currentComponentName;
    [ProtoMember(5, IsRequired = false, Name=@"currentComponentName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string currentComponentName
    {
      get { return _currentComponentName ?? ""; }
      set { _currentComponentName = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool currentComponentNameSpecified
    {
      // Getter-only; assigning null to currentComponentName is the way to unset it.
      get { return _currentComponentName != null; }
    }
    private string _currentNodeName;
    [ProtoMember(6, IsRequired = false, Name=@"currentNodeName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string currentNodeName
    {
      get { return _currentNodeName ?? ""; }
      set { _currentNodeName = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool currentNodeNameSpecified
    {
      get { return _currentNodeName != null; }
      set
      {
        // Same toggle as the other string Specified setters: true stores "" when unset, and false
        // clears a set value.
        if (value == (_currentNodeName == null))
          _currentNodeName = value ? currentNodeName : null;
      }
    }
    private bool ShouldSerializecurrentNodeName() { return currentNodeNameSpecified; }
    private void ResetcurrentNodeName() { currentNodeNameSpecified = false; }
    /// <summary>
    /// Declared before tags 7 to 9 but carries tag 10; the tag identifies the field, so reordering
    /// the declarations does not change the format.
    /// </summary>
    private string _nodeUniqueLocalId;
    [ProtoMember(10, IsRequired = false, Name=@"nodeUniqueLocalId", DataFormat = ProtoBuf.DataFormat.Default)]
    public string nodeUniqueLocalId
    {
      get { return _nodeUniqueLocalId ?? ""; }
      set { _nodeUniqueLocalId = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool nodeUniqueLocalIdSpecified
    {
      get { return _nodeUniqueLocalId != null; }
    }
    private string _newApplicationName;
    [ProtoMember(7, IsRequired = false, Name=@"newApplicationName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string newApplicationName
    {
      get { return _newApplicationName ?? ""; }
      set { _newApplicationName = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool newApplicationNameSpecified
    {
      // Getter-only; assigning null to newApplicationName or calling ResetnewApplicationName
      // unsets it.
      get { return _newApplicationName != null; }
    }
    private bool ShouldSerializenewApplicationName() { return newApplicationNameSpecified; }
    private void ResetnewApplicationName() { _newApplicationName = null; }
    private string _newComponentName;
    [ProtoMember(8, IsRequired = false, Name=@"newComponentName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string newComponentName
    {
      get { return _newComponentName ?? ""; }
      set { _newComponentName = value; }
    }
    [Browsable(false)]
    [XmlIgnore]
    public bool newComponentNameSpecified
    {
      // Getter-only; assigning null to newComponentName or calling ResetnewComponentName unsets
      // it.
      get { return _newComponentName != null; }
    }
    private bool ShouldSerializenewComponentName() { return newComponentNameSpecified; }
    private void ResetnewComponentName() { _newComponentName = null; }
    private string _newNodeName;
    [ProtoMember(9, IsRequired = false, Name=@"newNodeName", DataFormat = ProtoBuf.DataFormat.Default)]
    public string newNodeName
    {
      get { return _newNodeName ?? ""; }
      set { _newNodeName = value; }
    }
    [XmlIgnore]
    [Browsable(false)]
    public bool newNodeNameSpecified
    {
      get { return _newNodeName != null; }
      set
      {
        // Setting true on a null field stores ""; setting false on a set field clears it.
        if (value == (_newNodeName == null))
          _newNodeName = value ? newNodeName : null;
      }
    }
    private bool ShouldSerializenewNodeName() { return newNodeNameSpecified; }
    /// <summary>
    /// Keeps unknown fields for this ticket so they survive a read and write cycle.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}

#pragma warning restore CS1591
