using System;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
namespace com.ralbevel.ee.dto.pb {
    /// <summary>
    /// Base configuration node. Its parent is the persistent-object message and its own subtypes
    /// nest it under tag 1.
    /// </summary>
    [global::System.Serializable, AlviRel.ProtoBufNet.ProtoContract(Name=@"AHierarchicalConfigObject")]
    internal class AHierarchicalConfigObject : global::AlviRel.ProtoBufNet.IExtensible {
        private APersistentObject _parent=null;
        private EntityDefinition _attachedEntity=null;
        private string _agentType=null;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"attachedEntity", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EntityDefinition attachedEntity {
            get { return _attachedEntity; }
            set { _attachedEntity = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name=@"agentType", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public string agentType {
            // An unset agentType reads as an empty string, so "" cannot be told from absent
            // without agentTypeSpecified.
            get { return _agentType ?? ""; }
            set { _agentType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool agentTypeSpecified {
            get { return _agentType != null; }
            set {
                // Setting true on an unset value stores "" rather than null, which then gets
                // serialized as an explicit empty string.
                if (value == (_agentType==null)) _agentType = value ? this.agentType : (string)null;
            }
        }
        private bool ShouldSerializeagentType() { return agentTypeSpecified; }
        private void ResetagentType() { agentTypeSpecified = false; }
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
