/*
 * Describes a protobuf-net message that nests an APersistentObject in field 1, an EntityDefinition
 * in field 2 and an optional agentType string in field 3. The two message fields are plain
 * references that default to null. The string keeps a null backing field so that presence is
 * tracked separately from its value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"AHierarchicalConfigObject")]
    internal class AHierarchicalConfigObject : global::ProtoBuf.IExtensible {
        private APersistentObject _parent=null;
        private EntityDefinition _attachedEntity=null;
        private string _agentType=null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attachedEntity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EntityDefinition attachedEntity {
            get { return _attachedEntity; }
            set { _attachedEntity = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"agentType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string agentType {
            // Reads an unset value as an empty string, so "" from the getter may mean either unset
            // or explicitly empty. agentTypeSpecified tells these apart, and only a non-null value
            // is written.
            get { return _agentType ?? ""; }
            set { _agentType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool agentTypeSpecified {
            get { return _agentType != null; }
            set {
                // Turning presence on while the field is null stores the getter's "", so the field
                // is then written as an empty string. Turning presence off sets it back to null.
                if (value == (_agentType==null)) _agentType = value ? this.agentType : (string)null;
            }
        }
        private bool ShouldSerializeagentType() { return agentTypeSpecified; }
        private void ResetagentType() { agentTypeSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
