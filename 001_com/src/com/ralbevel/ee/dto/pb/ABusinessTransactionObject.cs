/*
 * Defines a protobuf-net message that nests an AAppConfigObject in field 1 and an SLA in field 2,
 * holding the parent as a sub-message instead of inheriting from it. Both references default to
 * null, and a null one is left out of the output.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"ABusinessTransactionObject")]
    internal class ABusinessTransactionObject : global::ProtoBuf.IExtensible {
        private AAppConfigObject _parent=null;
        private SLA _sla=null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sla", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SLA sla {
            get { return _sla; }
            set { _sla = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Lazily holds fields that arrive with tags this class doesn't map, so they can be carried
        /// through a later write instead of being dropped.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
