/*
 * Carries settings for one business transaction as a protobuf-net message: a parent reference, a
 * snapshot collection policy and request thresholds. All three members are references without a
 * Specified pair, so null alone marks a field as absent and it is not written. Fields this
 * contract does not declare are kept in the extension object.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// BT instance specific configuration
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BusinessTransactionConfiguration")]
    internal class BusinessTransactionConfiguration : global::ProtoBuf.IExtensible
    {
        private SnapshotCollectionPolicy _snapshotCollectionPolicy;
        private BTRequestThresholds _requestThresholds;
        /// <summary>
        /// Field 1 is declared after the backing fields for 2 and 3. The wire order follows the
        /// ProtoMember numbers, not the order of declaration.
        /// </summary>
        private APersistentObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// policy that describes when snapshots should be collected
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"snapshotCollectionPolicy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SnapshotCollectionPolicy snapshotCollectionPolicy
        {
            get { return _snapshotCollectionPolicy; }
            set { _snapshotCollectionPolicy = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"requestThresholds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BTRequestThresholds requestThresholds
        {
            get { return _requestThresholds; }
            set { _requestThresholds = value; }
        }

        /// <summary>
        /// Lazily created store for unrecognised fields, filled through the explicit
        /// GetExtensionObject on the next line.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
