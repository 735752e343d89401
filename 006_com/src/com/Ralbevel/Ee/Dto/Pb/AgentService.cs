/*
 * Protocol buffer contracts, mapped with protobuf-net, for two configuration messages that each
 * wrap a nested AConfigObject parent (field 1) with one optional 64-bit id (field 2). Each id is
 * backed by a nullable field rather than a DefaultValue, so the class tracks whether it was set
 * and writes it whenever it was, even when it is 0.
 */
namespace com.ralbevel.ee.dto.pb {

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AAppComponentConfigObject")]
  internal class AAppComponentConfigObject : global::ProtoBuf.IExtensible {
    private AConfigObject _parent = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AConfigObject parent {
      get { return _parent; }
      set { _parent = value; }
    }
    /// <summary>
    /// Null means unset, and the getter reports 0 in that case, so callers must read
    /// applicationComponentIdSpecified to tell an unset id from an explicit 0.
    /// </summary>
    private long? _applicationComponentId = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long applicationComponentId {
      get { return _applicationComponentId ?? default(long); }
      set { _applicationComponentId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool applicationComponentIdSpecified {
      get { return _applicationComponentId != null; }
      set {
        // Acts only when the requested state differs from the current one. Setting true on an
        // unset id stores 0 explicitly, since the getter reads 0 while unset, and setting false
        // clears the id to null. A true on a set id or a false on an unset one returns early, so
        // an existing id is never overwritten.
        if (value != (_applicationComponentId == null)) return; _applicationComponentId = value ? this.applicationComponentId : (long?)null; } }
      /// <summary>
      /// Follows the ShouldSerialize naming pattern that protobuf-net checks before writing the
      /// member, so an id explicitly set to 0 is still sent.
      /// </summary>
      private bool ShouldSerializeapplicationComponentId() { return applicationComponentIdSpecified; }
    private void Resetter_applicationComponentId() { applicationComponentIdSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AAppConfigObject")]
  internal class AAppConfigObject : global::ProtoBuf.IExtensible {
    private AConfigObject _parent = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AConfigObject parent {
      get { return _parent; }
      set { _parent = value; }
    }
    /// <summary>
    /// Uses the same nullable-backed pattern as applicationComponentId: an unset id reads as 0 and
    /// is not written, while an id set to any value, 0 included, is written.
    /// </summary>
    private long? _applicationId = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long applicationId {
      get { return _applicationId ?? default(long); }
      set { _applicationId = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool applicationIdSpecified {
      get { return _applicationId != null; }
      set {
        if (value != (_applicationId == null)) return; _applicationId = value ? this.applicationId : (long?)null; } }
      private bool ShouldSerializeapplicationId() { return applicationIdSpecified; }
    private void Resetter_applicationId() { applicationIdSpecified = false; }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
