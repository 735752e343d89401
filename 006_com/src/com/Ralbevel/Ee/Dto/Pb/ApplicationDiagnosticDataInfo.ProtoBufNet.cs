/*
 * Carries a timestamp and a single nested entries message as a protobuf-net contract, with
 * undeclared wire fields kept in an extension object. The timestamp uses a nullable backing field,
 * so 0 returned by the getter can mean either absent or explicitly zero; timestampSpecified
 * distinguishes the two.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="ApplicationDiagnosticDataInfo")]
    internal class ApplicationDiagnosticDataInfo : ProtoBuf.IExtensible {
        private long? _timestamp;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _aDDTypeVsExcludedIds;
        private ProtoBuf.IExtension extensionObject;
        
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ApplicationDiagnosticDataInfo() {
        }
        /// <summary>
        /// Field "timestamp", field number 2
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="timestamp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public long timestamp {
            get {
                return _timestamp ?? default(long);
            }
            set {
                _timestamp = value;
            }
        }
        /// <summary>
        /// xmlSerializerShouldSerializeField
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timestampSpecified {
            get {
                return _timestamp != null;
            }
            // Changes state only on a mismatch: true while null stores 0, and false while set
            // clears it to null. No ShouldSerialize or Reset method is declared here, so only this
            // Specified pair exposes the unset state.
            set { if (value == (_timestamp == null)) _timestamp = value ? timestamp : (long?)null; }
        }
    
        /// <summary>
        /// Field "aDDTypeVsExcludedIds", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="aDDTypeVsExcludedIds", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries aDDTypeVsExcludedIds {
            get {
                return _aDDTypeVsExcludedIds;
            }
            set {
                _aDDTypeVsExcludedIds = value;
            }
        }
            /// <summary>
            /// Lazily creates the buffer for unknown fields through the ref parameter when
            /// createIfMissing is true.
            /// </summary>
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
