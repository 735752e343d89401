using System;
using ProtoBuf;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
  /// <summary>
  /// Diagnostic entry exchanged as a protobuf message. Each optional scalar is held in a nullable
  /// or reference field, so null means "not set" and such a field is left off the wire.
  /// </summary>
  [System.Serializable, ProtoContract(Name=@"ApplicationDiagnosticData")]
  internal class ApplicationDiagnosticData : ProtoBuf.IExtensible
  {
    #region PB Data
    /// <summary>
    /// Parent has no Specified pair, so the only marker of an absent parent is this field staying
    /// null.
    /// </summary>
    private AAppComponentConfigObject _parent = null;

    /// <summary>
    /// Repeated fields are created once and never replaced; callers add to them, and an empty list
    /// writes nothing.
    /// </summary>
    private readonly List<global::alvirel.pb.Common.NameValuePair> _metaInfo = new List<global::alvirel.pb.Common.NameValuePair>();

    private string _summary = null;

    private string _key = null;

    private bool? _excluded = null;

    private long? _applicationComponentNodeId = null;

    private bool? _applicationComponentDiagnosticData = null;

    private long? _createdOn = null;

    private string _diagnosticType = null;

    private readonly List<EntityDefinition> _configEntities = new List<EntityDefinition>();

    private byte[] _details = null;

    #endregion

    [ProtoMember(1, IsRequired=false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AAppComponentConfigObject parent
    {
      // Unlike the string fields, this returns null when unset rather than a default object.
      get { return _parent; }
      set { _parent = value; }
    }

    [ProtoMember(2, IsRequired=false, Name=@"summary", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string summary
    {
      // Reading an unset string gives "" but leaves the field unset, so summarySpecified stays
      // false after the read.
      get { return _summary ?? ""; }
      set { _summary = value; }
    }

    /// <summary>
    ///Gets or sets whether the "summary" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public bool summarySpecified
    {
      get { return _summary != null; }
      // Only acts when the requested state differs from the current one. Setting true on an unset
      // field stores the getter's "" so it becomes set; setting false clears it back to null.
      set { if (value == (_summary == null))_summary = value ? summary : (string)null; }
    }

    /// <summary>
    /// protobuf-net looks up ShouldSerialize and Reset methods by name, so renaming either one
    /// changes whether the field is written.
    /// </summary>
    private bool ShouldSerializesummary() { return summarySpecified; }
    private void ResetSummary() { summarySpecified = false; }

    [ProtoMember(3, Name=@"metaInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::alvirel.pb.Common.NameValuePair> metaInfo
    {
      get { return _metaInfo; }
    }
    

    [ProtoMember(4, IsRequired=false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get { return _key ?? ""; }
      set { _key = value; }
    }

    /// <summary>
    ///Gets or sets whether the "key" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool keySpecified
    {
      get { return _key != null; }
      set { if (value == (_key == null))_key = value ? key : (string)null; }
    }

    private bool ShouldSerializekey() { return keySpecified; }
    private void ResetKey() { keySpecified = false; }

    [ProtoMember(5, IsRequired=false, Name=@"excluded", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool excluded
    {
      // An unset flag reads as false, the same as an explicit false; only excludedSpecified tells
      // the two apart.
      get { return _excluded ?? default(bool); }
      set { _excluded = value; }
    }

    /// <summary>
    ///Gets or sets whether the "excluded" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool excludedSpecified
    {
      get { return _excluded != null; }
      // Setting true on an unset flag stores false, so the field is then written explicitly as
      // false.
      set { if (value == (_excluded == null))_excluded = value ? excluded : (bool?)null; }
    }

    private bool ShouldSerializeexcluded() { return excludedSpecified; }
    private void ResetExcluded() { excludedSpecified = false; }

    /// <summary>
    /// TwosComplement writes a plain varint; a negative id therefore takes ten bytes on the wire.
    /// </summary>
    [ProtoMember(6, IsRequired=false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long applicationComponentNodeId
    {
      // An unset id reads as 0, so 0 cannot be told from "absent" without the Specified property.
      get { return _applicationComponentNodeId ?? default(long); }
      set { _applicationComponentNodeId = value; }
    }

    /// <summary>
    ///Gets or sets whether the "applicationComponentNodeId" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool applicationComponentNodeIdSpecified
    {
      get { return _applicationComponentNodeId != null; }
      set { if (value == (_applicationComponentNodeId == null))_applicationComponentNodeId = value ? applicationComponentNodeId : (long?)null; }
    }

    private bool ShouldSerializeapplicationComponentNodeId() { return applicationComponentNodeIdSpecified; }
    private void ResetApplicationComponentNodeId() { applicationComponentNodeIdSpecified = false; }

    [ProtoMember(7, IsRequired=false, Name=@"applicationComponentDiagnosticData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool applicationComponentDiagnosticData
    {
      get { return _applicationComponentDiagnosticData ?? default(bool); }
      set { _applicationComponentDiagnosticData = value; }
    }

    /// <summary>
    ///Gets or sets whether the "applicationComponentDiagnosticData" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool applicationComponentDiagnosticDataSpecified
    {
      get { return _applicationComponentDiagnosticData != null; }
      set { if (value == (_applicationComponentDiagnosticData == null))_applicationComponentDiagnosticData = value ? applicationComponentDiagnosticData : (bool?)null; }
    }

    private bool ShouldSerializeapplicationComponentDiagnosticData() { return applicationComponentDiagnosticDataSpecified; }
    private void ResetApplicationComponentDiagnosticData() { applicationComponentDiagnosticDataSpecified = false; }

    /// <summary>
    /// Written as a plain varint like the node id; unset reads as 0.
    /// </summary>
    [ProtoMember(8, IsRequired=false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long createdOn
    {
      get { return _createdOn ?? default(long); }
      set { _createdOn = value; }
    }

    /// <summary>
    ///Gets or sets whether the "createdOn" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool createdOnSpecified
    {
      get { return _createdOn != null; }
      set { if (value == (_createdOn == null))_createdOn = value ? createdOn : (long?)null; }
    }

    private bool ShouldSerializecreatedOn() { return createdOnSpecified; }
    private void ResetCreatedOn() { createdOnSpecified = false; }

    [ProtoMember(9, IsRequired=false, Name=@"diagnosticType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string diagnosticType
    {
      get { return _diagnosticType ?? ""; }
      set { _diagnosticType = value; }
    }

    /// <summary>
    ///Gets or sets whether the "diagnosticType" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool diagnosticTypeSpecified
    {
      get { return _diagnosticType != null; }
      set { if (value == (_diagnosticType == null))_diagnosticType = value ? diagnosticType : (string)null; }
    }

    private bool ShouldSerializediagnosticType() { return diagnosticTypeSpecified; }
    private void ResetDiagnosticType() { diagnosticTypeSpecified = false; }

    /// <summary>
    /// Field numbers are the wire identity; renumbering any member breaks compatibility with the
    /// other end.
    /// </summary>
    [ProtoMember(10, Name=@"configEntities", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<EntityDefinition> configEntities
    {
      get { return _configEntities; }
    }
    

    [ProtoMember(11, IsRequired=false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public byte[] details
    {
      // Returns the stored array itself, so changes through it show up in this object.
      get { return _details; }
      set { _details = value; }
    }

    /// <summary>
    ///Gets or sets whether the "details" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool detailsSpecified
    {
      get { return _details != null; }
      // Setting true while unset stores null again, because the getter returns null here; details
      // cannot be marked set without giving an array.
      set { if (value == (_details == null))_details = value ? details : (byte[])null; }
    }

    private bool ShouldSerializedetails() { return detailsSpecified; }
    private void ResetDetails() { detailsSpecified = false; }

    /// <summary>
    /// Holds fields from the wire that this class does not know, so they survive a read and
    /// rewrite.
    /// </summary>
    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
  }
}
