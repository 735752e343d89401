/*
 * Defines an account contract with three optional strings: key, name and access_key. A null
 * backing field means the value is absent, and getters return "" in that case. For key and name,
 * the Specified properties with their ShouldSerialize and Reset methods let protobuf-net write
 * only values that were set and clear them on demand.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using AlviRel.Agent.Conf;

namespace com.alvirel.deployer.api
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Account")]
  internal class Account : global::ProtoBuf.IExtensible
  {
    private string _key;
    private string _name;
    private string _access_key;
    private global::ProtoBuf.IExtension extensionObject;
    public Account() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get { return _key ?? ""; }
      set { _key = value; }
    }
    /// <summary>
    /// Setting this to true on an unset key stores "" so the field will be written. Setting it to
    /// false clears the key to null. Setting the state it already has changes nothing. Trace: with
    /// _key null, setting true makes value equal (_key == null), so _key becomes key, which is "".
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool keySpecified
    {
      get { return _key != null; }
      set { if (value == (_key == null)) _key = value ? key : null; }
    }
    /// <summary>
    /// These are private and are found by their name pattern, which ties their names to the
    /// property name.
    /// </summary>
    private bool ShouldSerializekey() { return keySpecified; }
    private void Resetkey() { keySpecified = false; }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name ?? ""; }
      set { _name = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool nameSpecified
    {
      get { return _name != null; }
      set { if (value == (_name == null)) _name = value ? name : null; }
    }
    private bool ShouldSerializename() { return nameSpecified; }
    private void Resetname() { nameSpecified = false; }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"access_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string access_key
    {
      get { return _access_key ?? ""; }
      set { _access_key = value; }
    }
    /// <summary>
    /// There is no setter and no ShouldSerialize or Reset pair. Presence can be read here, but it
    /// is cleared only by assigning null to access_key.
    /// </summary>
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool access_keySpecified
    {
      get { return _access_key != null; }
    }

    global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
