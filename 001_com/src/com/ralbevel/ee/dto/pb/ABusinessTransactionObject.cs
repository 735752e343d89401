using System;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
namespace com.ralbevel.ee.dto.pb {
    /// <summary>
    /// Business transaction record. Both members are nested messages and stay null when absent,
    /// with no Specified flag.
    /// </summary>
    [global::System.Serializable, AlviRel.ProtoBufNet.ProtoContract(Name=@"ABusinessTransactionObject")]
    internal class ABusinessTransactionObject : global::AlviRel.ProtoBufNet.IExtensible {
        private AAppConfigObject _parent=null;
        private SLA _sla=null;
        /// <summary>
        /// Tag 1 holds the base-class data as a nested message, which stands in for inheritance on
        /// the wire.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"sla", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SLA sla {
            get { return _sla; }
            set { _sla = value; }
        }
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
