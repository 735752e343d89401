/*
 * Builds on an AHierarchicalConfigObject by composition, holding it in field 1 of a protobuf-net
 * message alongside an optional name in field 2. The name uses a nullable backing field so that
 * presence and value are tracked separately.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"ASubHierarchicalConfigObject")]
    internal class ASubHierarchicalConfigObject : global::ProtoBuf.IExtensible {
        private AHierarchicalConfigObject _parent=null;
        private string _name=null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AHierarchicalConfigObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name {
            get { return _name ?? ""; }
            set { _name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool nameSpecified {
            get { return _name != null; }
            set {
                // Example: with name never set, nameSpecified = true stores "" and the name is
                // then serialized. Setting nameSpecified = false afterwards restores null, so name
                // again reads "" but is skipped on write.
                if (value == (_name==null)) _name = value ? this.name : (string)null;
            }
        }
        private bool ShouldSerializename() { return nameSpecified; }
        private void Resetname() { nameSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Returns the holder for unknown fields, creating it only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
