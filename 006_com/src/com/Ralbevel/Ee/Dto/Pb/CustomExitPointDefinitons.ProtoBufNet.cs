/*
 * Holds a timestamp and two repeated message lists, exit point definitions and backend discovery
 * configs, as a protobuf-net contract. Both lists are created with the instance and have no
 * setters, so they are never null, and deserialization adds to them rather than replacing them.
 * The timestamp uses a nullable backing field with a settable Specified property, and its
 * ShouldSerialize and Reset methods go through that property.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="CustomExitPointDefinitons")]
    internal class CustomExitPointDefinitons : ProtoBuf.IExtensible {
        private long? _timestamp;
        private readonly System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomExitPointDefinition> _definitions = new System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomExitPointDefinition>();
        /// <summary>
        /// Independent of definitions: this code ties the two lists by no ordering or count rule,
        /// so their items need not line up by index.
        /// </summary>
        private readonly System.Collections.Generic.List<com.ralbevel.ee.dto.pb.BackendDiscoveryConfig> _backendConfigs = new System.Collections.Generic.List<com.ralbevel.ee.dto.pb.BackendDiscoveryConfig>();
        private ProtoBuf.IExtension extensionObject;
        
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CustomExitPointDefinitons() {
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
            // Only a change of state acts: true while null stores 0, and false while set clears it
            // to null.
            set { if (value == (_timestamp == null)) _timestamp = value ? timestamp : (long?)null; }
        }
        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        /// <summary>
        /// Clearing through the Specified setter leaves the field null whatever value it held.
        /// </summary>
        private void Resettimestamp() { timestampSpecified = false; }
    
        /// <summary>
        /// Field "definitions", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name="definitions", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomExitPointDefinition> definitions {
            get {
                return _definitions;
            }
        }
    
        /// <summary>
        /// Field "backendConfigs", field number 4
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, Name="backendConfigs", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<com.ralbevel.ee.dto.pb.BackendDiscoveryConfig> backendConfigs {
            get {
                return _backendConfigs;
            }
        }
            /// <summary>
            /// Creates the buffer for fields this contract does not declare only when
            /// createIfMissing is true.
            /// </summary>
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
