/*
 * Holds a user comment as a protobuf-net message with five optional fields. Scalar fields keep a
 * nullable backing value so that "never set" differs from "set to the default". Getters return an
 * empty string, zero or false for unset fields. The Specified properties and ShouldSerialize
 * methods report presence so that only set fields are written. Fields read but not declared here
 * are kept in the extension object.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
  [global::System.Serializable, ProtoBuf.ProtoContract(Name="UserComment")]
  internal class UserComment : ProtoBuf.IExtensible
  {
    /// <summary>
    /// Unlike the fields below, parent has no Specified flag or null-coalescing getter.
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
      // Unset reads as "", so only createdBySpecified tells unset from empty text.
      get { return _createdBy ?? ""; }
      set { _createdBy = value; }
    }
    [XmlIgnore, Browsable(false)]
    public bool createdBySpecified
    {
      get { return _createdBy != null; }
      // Acts only when the flag changes: true on an unset field stores its current getter value
      // (""), and false drops it back to null.
      set { if (value == (_createdBy == null))  _createdBy = value ? this.createdBy : (string)null; }
    }
    /// <summary>
    /// protobuf-net finds ShouldSerialize and Reset methods by the member name, so their suffix
    /// must match the property name.
    /// </summary>
    private bool ShouldSerializecreatedBy() { return createdBySpecified; }
    private void ResetCreatedBy() { createdBySpecified = false; }

    private long? _createdOn;
    /// <summary>
    /// ZigZag encoding keeps small negative values as short on the wire as small positive ones.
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
    [XmlIgnore, Browsable(false)]
    public bool taggedSpecified
    {
      get { return _tagged != null; }
      set { if (value == (_tagged == null))  _tagged = value ? this.tagged : (bool?)null; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
