/*
 * Holds one raw metric reading as a protobuf-net message with five optional 64-bit counters: sum,
 * count, min, max and current under tags 2 to 6. Each counter lives in a nullable long, so an
 * absent value is distinct from a real zero. The getters return 0 in both cases, so code that
 * needs to tell them apart must check the matching Has property. The counters are independent:
 * nothing here keeps min no greater than max or derives one value from another.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"RawMetricValue")]
  internal class RawMetricValue : global::ProtoBuf.IExtensible {
    public RawMetricValue() {}
    private long? _sum;
    /// <summary>
    /// TwosComplement writes the value as a plain varint. Small positive values take few bytes, but
    /// any negative value takes ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Sum {
      get { return (long?)this._sum ?? default(long); }
      set { this._sum = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasSum {
      get { return _sum != null; }
      // For example, with _sum null, HasSum = true reads Sum, which is 0, and stores 0L. HasSum =
      // false then sets the field back to null. Requesting the state the field is already in does
      // nothing.
      set { if (value == (_sum == null)) _sum = value ? Sum : (long?)null; }
    }
    /// <summary>
    /// IsSumSet and ClearSum, like the matching pairs for the other counters, only forward to the
    /// Has property.
    /// </summary>
    private bool IsSumSet() { return HasSum; }
    private void ClearSum() { HasSum = false; }
    private long? _count;
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Count {
      get { return (long?)this._count ?? default(long); }
      set { this._count = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasCount {
      get { return _count != null; }
      set { if (value == (_count == null)) _count = value ? Count : (long?)null; }
    }
    private bool IsCountSet() { return HasCount; }
    private void ClearCount() { HasCount = false; }
    private long? _min;
    [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Min {
      get { return (long?)this._min ?? default(long); }
      set { this._min = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasMin {
      get { return _min != null; }
      set { if (value == (_min == null)) _min = value ? Min : (long?)null; }
    }
    private bool IsMinSet() { return HasMin; }
    private void ClearMin() { HasMin = false; }
    private long? _max;
    [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Max {
      get { return (long?)this._max ?? default(long); }
      set { this._max = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool HasMax {
      get { return _max != null; }
      set { if (value == (_max == null)) _max = value ? Max : (long?)null; }
    }
    private bool IsMaxSet() { return HasMax; }
    private void ClearMax() { HasMax = false; }
    private long? _current;
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = @"current", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long Current {
      get { return (long?)this._current ?? default(long); }
      set { this._current = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasCurrent {
      get { return _current != null; }
      set { if (value == (_current == null)) _current = value ? Current : (long?)null; }
    }
    private bool IsCurrentSet() { return HasCurrent; }
    private void ClearCurrent() { HasCurrent = false; }
    /// <summary>
    /// When reading, protobuf-net keeps here any fields whose tags this class does not declare, so
    /// writing the object back out can carry them along.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing){ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
