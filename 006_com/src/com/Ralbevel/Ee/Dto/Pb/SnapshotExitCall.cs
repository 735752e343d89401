/*
 * Describes one outgoing call captured in a snapshot as a protobuf-net message, with fields 2
 * through 14 for type, ids, detail text, name/value properties, timing, counts, error text and a
 * timestamp. Each scalar sits in a nullable backing field, so "never set" can be told apart from
 * "" or 0. The public getter substitutes "" or 0, and the matching ...Specified property reports
 * whether a value is present. Where a ShouldSerialize... method exists, protobuf-net calls it and
 * leaves unset fields off the wire.
 */
#pragma warning disable 1591, 1573, 0612
namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name = @"SnapshotExitCall")]
  internal class SnapshotExitCall : global::ProtoBuf.IExtensible {
    #region Public Properties

    #region Public Properties
    /// <summary>
    /// Field number 2 is this value's identity on the wire; renumbering or reusing a number breaks
    /// reading of data already encoded.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string type {
      // A null backing value reads as "", so callers never see null; assigning null clears the
      // field and makes typeSpecified false.
      get => _type ?? "";
      set => _type = value;
    }
    /// <summary>
    /// Hidden from XmlSerializer and from property grids, so only the value itself shows there.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool typeSpecified {
      get => _type != null;
      // Acts only when the requested state differs from the current one. Setting true on an unset
      // field stores the getter's result, "", so an empty string is then written. Setting true
      // when the field holds "abc" leaves it unchanged, and setting false discards the value.
      set { if (value == (_type == null)) _type = value ? this.type : (string)null; }
    }
    /// <summary>
    /// By protobuf-net's naming convention, ShouldSerializetype is consulted before writing field 2
    /// and Resettype when resetting; both go through the presence flag.
    /// </summary>
    private bool ShouldSerializetype() => typeSpecified;
    private void Resettype() => typeSpecified = false;

    /// <summary>
    /// TwosComplement encodes as a plain varint, so a negative id takes ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"customExitPointId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long customExitPointId {
      get => _customExitPointId ?? default;
      set => _customExitPointId = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool customExitPointIdSpecified {
      // Becomes true once customExitPointId is assigned, even with 0, since the setter stores a
      // non-null value; this property has no setter to clear it.
      get => _customExitPointId != null;
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"detailString", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string detailString {
      get => _detailString ?? "";
      set => _detailString = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool detailStringSpecified {
      get => _detailString != null;
      set { if (value == (_detailString == null)) _detailString = value ? this.detailString : (string)null; }
    }
    private bool ShouldSerializedetailString() => detailStringSpecified;
    private void ResetdetailString() => detailStringSpecified = false;

    /// <summary>
    /// Repeated field 5. The list is created with the object and has no setter, so it is never null
    /// here and is filled by adding items.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name = @"properties", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> properties {
      get => _properties;
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"toComponentId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string toComponentId {
      get => _toComponentId ?? "";
      set => _toComponentId = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool toComponentIdSpecified {
      get => _toComponentId != null;
      set { if (value == (_toComponentId == null)) _toComponentId = value ? this.toComponentId : (string)null; }
    }
    private bool ShouldSerializetoComponentId() => toComponentIdSpecified;
    private void ResettoComponentId() => toComponentIdSpecified = false;

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"timeTakenInMillis", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int timeTakenInMillis {
      get => _timeTakenInMillis ?? default;
      // Assigning 0 still marks the field present: _timeTakenInMillis becomes 0, not null, so
      // timeTakenInMillisSpecified is true and the 0 is serialized.
      set => _timeTakenInMillis = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool timeTakenInMillisSpecified {
      get => _timeTakenInMillis != null;
      // Setting true when unset stores 0, the getter's default; setting false restores null so the
      // field is omitted.
      set { if (value == (_timeTakenInMillis == null)) _timeTakenInMillis = value ? this.timeTakenInMillis : (int?)null; }
    }
    private bool ShouldSerializetimeTakenInMillis() => timeTakenInMillisSpecified;
    private void ResettimeTakenInMillis() => timeTakenInMillisSpecified = false;

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count {
      get => _count ?? default;
      set => _count = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool countSpecified {
      get => _count != null;
      set { if (value == (_count == null)) _count = value ? this.count : (int?)null; }
    }
    private bool ShouldSerializecount() => countSpecified;
    private void Resetcount() => countSpecified = false;

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"errorCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int errorCount {
      get => _errorCount ?? default;
      set => _errorCount = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool errorCountSpecified {
      get => _errorCount != null;
      // Same toggle rule: true on an unset count stores 0, and false clears it to null.
      set { if (value == (_errorCount == null)) _errorCount = value ? this.errorCount : (int?)null; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"errorDetails", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string errorDetails {
      get => _errorDetails ?? "";
      set => _errorDetails = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool errorDetailsSpecified {
      get => _errorDetails != null;
      set { if (value == (_errorDetails == null)) _errorDetails = value ? this.errorDetails : (string)null; }
    }
    private bool ShouldSerializeerrorDetails() => errorDetailsSpecified;
    private void ReseterrorDetails() => errorDetailsSpecified = false;

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"snapshotSequenceCounter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string snapshotSequenceCounter {
      // Held as text rather than a number; when unset it reads as "" like the other string fields.
      get => _snapshotSequenceCounter ?? "";
      set => _snapshotSequenceCounter = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool snapshotSequenceCounterSpecified {
      get => _snapshotSequenceCounter != null;
      set { if (value == (_snapshotSequenceCounter == null)) _snapshotSequenceCounter = value ? this.snapshotSequenceCounter : (string)null; }
    }
    private bool ShouldSerializesnapshotSequenceCounter() => snapshotSequenceCounterSpecified;
    private void ResetsnapshotSequenceCounter() => snapshotSequenceCounterSpecified = false;

    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"callingMethod", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string callingMethod {
      get => _callingMethod ?? "";
      set => _callingMethod = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool callingMethodSpecified {
      get => _callingMethod != null;
      set { if (value == (_callingMethod == null)) _callingMethod = value ? this.callingMethod : (string)null; }
    }
    private bool ShouldSerializecallingMethod() => callingMethodSpecified;
    private void ResetcallingMethod() => callingMethodSpecified = false;

    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"exitPointName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string exitPointName {
      get => _exitPointName ?? "";
      set => _exitPointName = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool exitPointNameSpecified {
      get => _exitPointName != null;
      set { if (value == (_exitPointName == null)) _exitPointName = value ? this.exitPointName : (string)null; }
    }

    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long timestamp {
      // Reads as 0 when unset, so check timestampSpecified to tell a missing timestamp from one
      // equal to 0.
      get => _timestamp ?? default;
      set => _timestamp = value;
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool timestampSpecified {
      get => _timestamp != null;
      // !_timestamp.HasValue is the same test as the == null used by the other toggles.
      set { if (value == !_timestamp.HasValue) _timestamp = value ? this.timestamp : (long?)null; }
    }
    private bool ShouldSerializetimestamp() => timestampSpecified;
    private void Resettimestamp() => timestampSpecified = false;

    #endregion
    #endregion
    /// <summary>
    /// Null in these backing fields means not set or cleared; the public properties turn null into
    /// "" or 0.
    /// </summary>
    private string _type;
    private long? _customExitPointId;
    private string _detailString;
    private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _properties = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
    private string _toComponentId;
    private int? _timeTakenInMillis;
    private int? _count;
    private int? _errorCount;
    private string _errorDetails;
    private string _snapshotSequenceCounter;
    private string _callingMethod;
    private string _exitPointName;
    private long? _timestamp;
    /// <summary>
    /// Holds protobuf-net extension data, such as fields read from the wire whose numbers this
    /// class does not declare; created on demand.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passes the field by reference to Extensible.GetExtensionObject, which creates the store only
    /// when createIfMissing is true.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
  }

}

#pragma warning restore 1591, 1573, 0612
