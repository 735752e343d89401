/*
 * Describes one configuration as a protobuf-net message: three nested messages, a nullable flag
 * and two repeated lists of 64-bit ids. The lists are created with the object and exposed without
 * setters, so they are never null, and deserialization fills them by adding items to the existing
 * instances. The flag uses a nullable backing field with a Specified property, plus
 * ShouldSerialize and Reset methods that go through that property.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="BTConfiguration")]
    internal class BTConfiguration : ProtoBuf.IExtensible {
        private com.ralbevel.ee.dto.pb.SLA _sla;
        private com.ralbevel.ee.dto.pb.SnapshotCollectionPolicy _policy;
        /// <summary>
        /// Readonly and initialized inline: callers can add, remove or clear items but cannot
        /// replace the list, and an empty list means no ids.
        /// </summary>
        private readonly System.Collections.Generic.List<long> _dataGathererIds = new System.Collections.Generic.List<long>();
        private com.ralbevel.ee.dto.pb.BTRequestThresholds _requestThresholds;
        private bool? _enabledForEUM;
        private readonly System.Collections.Generic.List<long> _asyncTransactionConfigIds = new System.Collections.Generic.List<long>();
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public BTConfiguration() {
        }
        /// <summary>
        /// Field "sla", field number 2
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="sla", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.SLA sla {
            get {
                return _sla;
            }
            set {
                _sla = value;
            }
        }
    
        /// <summary>
        /// Field "policy", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="policy", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.SnapshotCollectionPolicy policy {
            get {
                return _policy;
            }
            set {
                _policy = value;
            }
        }
    
        /// <summary>
        /// Field "dataGathererIds", field number 4
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, Name="dataGathererIds", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<long> dataGathererIds {
            // Returns the live list, so changes made by a caller show up in the next
            // serialization. TwosComplement writes each id as a plain varint, so a negative id
            // such as -1 takes 10 bytes, while small positive ids take one or two.
            get {
                return _dataGathererIds;
            }
        }
    
        /// <summary>
        /// Field "requestThresholds", field number 5
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired=false, Name="requestThresholds", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.BTRequestThresholds requestThresholds {
            get {
                return _requestThresholds;
            }
            set {
                _requestThresholds = value;
            }
        }
    
        /// <summary>
        /// Field "enabledForEUM", field number 6
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired=false, Name="enabledForEUM", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool enabledForEUM {
            get {
                // Returns false when unset, so a false result does not by itself mean the flag was
                // sent as false.
                return _enabledForEUM ?? default(bool);
            }
            set {
                _enabledForEUM = value;
            }
        }
        /// <summary>
        /// xmlSerializerShouldSerializeField
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool enabledForEUMSpecified {
            get {
                return _enabledForEUM != null;
            }
            // Setting true while null stores false explicitly; setting false while a value is
            // stored clears it; matching requests change nothing.
            set { if (value == (_enabledForEUM == null)) _enabledForEUM = value ? enabledForEUM : (bool?)null; }
        }
        private bool ShouldSerializeenabledForEUM() { return enabledForEUMSpecified; }
        /// <summary>
        /// Goes through the Specified setter, so Reset always leaves the field null whatever it
        /// held.
        /// </summary>
        private void ResetenabledForEUM() { enabledForEUMSpecified = false; }
    
        /// <summary>
        /// Field "asyncTransactionConfigIds", field number 7
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(7, Name="asyncTransactionConfigIds", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public System.Collections.Generic.List<long> asyncTransactionConfigIds {
            // Same contract as dataGathererIds: a shared, never-null list encoded as field 7.
            get {
                return _asyncTransactionConfigIds;
            }
        }
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
