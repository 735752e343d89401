using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// BT instance specific configuration
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"BusinessTransactionConfiguration")]
    internal class BusinessTransactionConfiguration : global::AlviRel.ProtoBufNet.IExtensible
    {
        private SnapshotCollectionPolicy _snapshotCollectionPolicy;
        private BTRequestThresholds _requestThresholds;
        private APersistentObject _parent;
        /// <summary>
        /// All three members are optional references; null means absent, and DefaultValue(null)
        /// keeps unset ones off the wire.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// policy that describes when snapshots should be collected
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"snapshotCollectionPolicy", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SnapshotCollectionPolicy snapshotCollectionPolicy
        {
            get { return _snapshotCollectionPolicy; }
            set { _snapshotCollectionPolicy = value; }
        }

        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name=@"requestThresholds", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BTRequestThresholds requestThresholds
        {
            get { return _requestThresholds; }
            set { _requestThresholds = value; }
        }

        /// <summary>
        /// Undeclared fields received from the peer are kept here and written back on
        /// reserialization.
        /// </summary>
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing) => global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
