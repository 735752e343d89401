/*
 * Pairs a timestamp with one nested entries message under protobuf-net, keeping undeclared wire
 * fields in a lazily created extension object. The timestamp is nullable underneath, so the
 * getter's 0 is ambiguous, and timestampSpecified tells whether a value is actually stored.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="BTConfigurations")]
    internal class BTConfigurations : ProtoBuf.IExtensible {
        private long? _timestamp;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _configs;
        private ProtoBuf.IExtension extensionObject;
        
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public BTConfigurations() {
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
            // Acts only when the request differs from the current state: true on an unset field
            // stores 0, and false on a set field clears it. No ShouldSerialize or Reset method is
            // declared alongside.
            set { if (value == (_timestamp == null)) _timestamp = value ? timestamp : (long?)null; }
        }
    
        /// <summary>
        /// Field "configs", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="configs", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries configs {
            // Null when the message did not carry field 3 or nothing was assigned.
            get {
                return _configs;
            }
            set {
                _configs = value;
            }
        }
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
