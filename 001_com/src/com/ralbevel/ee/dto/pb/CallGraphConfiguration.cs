/*
 * Holds call-graph settings as a protobuf message with two nullable integers, two nullable
 * booleans and two repeated string lists. Each scalar is kept in a nullable field so that "never
 * set" differs from a value equal to the default. Each public property hides this by returning 0
 * or false. The matching Specified property and the ShouldSerialize and Reset methods expose that
 * state and clear it. The lists are always present and are serialized element by element.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
  [System.Serializable, ProtoContract(Name=@"CallGraphConfiguration")]
  internal class CallGraphConfiguration : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Null means the field is absent on the wire, and the property below reads that as 0.
    /// </summary>
    private int? _samplingRateInMilliSeconds = null;

    private readonly List<string> _excludedPackages = new List<string>();

    private readonly List<string> _includedPackages = new List<string>();

    private int? _minDurationForJDBCCallsInMilliSeconds = null;

    private bool? _rawSQL = null;

    private bool? _hotspotsEnabled = null;

    /// <summary>
    /// Tag 2 and TwosComplement fix the wire encoding: values go out as plain varints, so a
    /// negative value costs ten bytes, and changing either one breaks data already encoded.
    /// </summary>
    [ProtoMember(2, IsRequired=false, Name=@"samplingRateInMilliSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int samplingRateInMilliSeconds
    {
      get { return _samplingRateInMilliSeconds ?? default(int); }
      set { _samplingRateInMilliSeconds = value; }
    }

    /// <summary>
    ///Gets or sets whether the "samplingRateInMilliSeconds" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool samplingRateInMilliSecondsSpecified
    {
      get { return _samplingRateInMilliSeconds != null; }
      // Acts only when the requested state differs from the current one. Setting true on an unset
      // field stores 0, so the field is then written explicitly. Setting false clears the field to
      // null. Setting true on a value such as 250 keeps 250.
      set { if (value == (_samplingRateInMilliSeconds == null))_samplingRateInMilliSeconds = value ? samplingRateInMilliSeconds : (int?)null; }
    }

    /// <summary>
    /// protobuf-net calls this to decide whether to write tag 2, so an unset field is skipped
    /// rather than sent as 0.
    /// </summary>
    private bool ShouldSerializesamplingRateInMilliSeconds() { return samplingRateInMilliSecondsSpecified; }
    private void ResetSamplingRateInMilliSeconds() { samplingRateInMilliSecondsSpecified = false; }

    /// <summary>
    /// Get-only, so callers add to this list rather than replace it, and an empty list writes
    /// nothing, so empty and absent look the same after a round trip.
    /// </summary>
    [ProtoMember(3, Name=@"excludedPackages", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> excludedPackages
    {
      get { return _excludedPackages; }
    }
    

    [ProtoMember(4, Name=@"includedPackages", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<string> includedPackages
    {
      get { return _includedPackages; }
    }
    

    [ProtoMember(5, IsRequired=false, Name=@"minDurationForJDBCCallsInMilliSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int minDurationForJDBCCallsInMilliSeconds
    {
      get { return _minDurationForJDBCCallsInMilliSeconds ?? default(int); }
      set { _minDurationForJDBCCallsInMilliSeconds = value; }
    }

    /// <summary>
    ///Gets or sets whether the "minDurationForJDBCCallsInMilliSeconds" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool minDurationForJDBCCallsInMilliSecondsSpecified
    {
      get { return _minDurationForJDBCCallsInMilliSeconds != null; }
      set { if (value == (_minDurationForJDBCCallsInMilliSeconds == null))_minDurationForJDBCCallsInMilliSeconds = value ? minDurationForJDBCCallsInMilliSeconds : (int?)null; }
    }

    private bool ShouldSerializeminDurationForJDBCCallsInMilliSeconds() { return minDurationForJDBCCallsInMilliSecondsSpecified; }
    private void ResetMinDurationForJDBCCallsInMilliSeconds() { minDurationForJDBCCallsInMilliSecondsSpecified = false; }

    /// <summary>
    /// Follows the same pattern: false and unset both read as false, and only rawSQLSpecified tells
    /// them apart.
    /// </summary>
    [ProtoMember(6, IsRequired=false, Name=@"rawSQL", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool rawSQL
    {
      get { return _rawSQL ?? default(bool); }
      set { _rawSQL = value; }
    }

    /// <summary>
    ///Gets or sets whether the "rawSQL" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.Xml.Serialization.XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public bool rawSQLSpecified
    {
      get { return _rawSQL != null; }
      set { if (value == (_rawSQL == null))_rawSQL = value ? rawSQL : (bool?)null; }
    }

    private bool ShouldSerializerawSQL() { return rawSQLSpecified; }
    private void ResetRawSQL() { rawSQLSpecified = false; }

    [ProtoMember(7, IsRequired=false, Name=@"hotspotsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool hotspotsEnabled
    {
      get { return _hotspotsEnabled ?? default(bool); }
      set { _hotspotsEnabled = value; }
    }

    /// <summary>
    ///Gets or sets whether the "hotspotsEnabled" field should be serialized.
    ///Required by protobuf.  Strongly typed property required for XML serialization.
    ///</summary>
    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public bool hotspotsEnabledSpecified
    {
      get { return _hotspotsEnabled != null; }
      set { if (value == (_hotspotsEnabled == null))_hotspotsEnabled = value ? hotspotsEnabled : (bool?)null; }
    }

    private bool ShouldSerializehotspotsEnabled() { return hotspotsEnabledSpecified; }
    private void ResetHotspotsEnabled() { hotspotsEnabledSpecified = false; }

    /// <summary>
    /// Keeps fields with tags this class does not declare, creating the store on demand when
    /// createIfMissing is true.
    /// </summary>
    IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    private IExtension extensionObject;
  }
}
