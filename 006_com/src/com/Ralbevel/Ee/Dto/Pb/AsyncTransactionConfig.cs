/*
 * Carries an asynchronous transaction setting as a protobuf-net message: an optional parent object
 * under tag 1, a configuration type string under tag 2, and a method definition under tag 3. The
 * two message-typed fields are plain references that stay null when absent. The string keeps the
 * nullable-plus-Has pattern, so an unset type can be told apart from one explicitly set to its
 * fallback.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using ProtoBuf.Meta;

namespace com.ralbevel.ee.dto.pb {
  [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name = @"AsyncTransactionConfig")]
  internal class AsyncTransactionConfig : global::ProtoBuf.IExtensible {
    public AsyncTransactionConfig() {}
    private AAppConfigObject _parent;
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AAppConfigObject Parent {
      get { return _parent; }
      set { _parent = value; }
    }
    private string _configType;
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = @"configType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string ConfigType {
      // An unset type reads as "Splitting". Setting HasConfigType to true on an unset field stores
      // that same text, so afterwards HasConfigType is true and the value read is unchanged.
      get { return _configType ?? "Splitting"; }
      set { _configType = value; }
    }
    [global::System.ComponentModel.Browsable(false)]
    [global::System.Xml.Serialization.XmlIgnore]
    public bool HasConfigType {
      get { return _configType != null; }
      set { if (value == (_configType == null)) _configType = value ? ConfigType : null; }
    }
    private bool IsConfigTypeSet() { return HasConfigType; }
    private void ClearConfigType() { HasConfigType = false; }
    private POJOMethodDefinition _methodDefinition;
    [global::System.ComponentModel.DefaultValue(null)]
    [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"methodDefinition", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public POJOMethodDefinition MethodDefinition {
      get { return _methodDefinition; }
      set { _methodDefinition = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing){ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
