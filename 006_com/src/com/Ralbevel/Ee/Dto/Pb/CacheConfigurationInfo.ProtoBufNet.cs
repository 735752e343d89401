/*
 * Bundles a timestamp, one cache configuration message and a repeated list of custom cache
 * configurations as a protobuf-net message. Unlike the sibling contracts, timestampSpecified here
 * is read-only, so within this class only Resettimestamp clears the timestamp, and assigning
 * timestamp always marks it present. The custom list is readonly and non-null, and it is filled by
 * adding items during deserialization.
 */
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name="CacheConfigurationInfo")]
    internal class CacheConfigurationInfo : ProtoBuf.IExtensible {
        private long? _timestamp;
        private com.ralbevel.ee.dto.pb.CacheConfiguration _cacheConfiguration;
        /// <summary>
        /// Each element is a nested message written as its own field 4 entry, in list order.
        /// </summary>
        private readonly System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomCacheConfiguration> _customCacheConfigs = new System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomCacheConfiguration>();
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CacheConfigurationInfo() {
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
            // Getter only; true once any value, 0 included, has been assigned.
            get {
                return _timestamp != null;
            }
        }
        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        /// <summary>
        /// Writes the field directly because timestampSpecified has no setter to go through.
        /// </summary>
        private void Resettimestamp() { _timestamp = null; }
    
        /// <summary>
        /// Field "cacheConfiguration", field number 3
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="cacheConfiguration", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.CacheConfiguration cacheConfiguration {
            get {
                return _cacheConfiguration;
            }
            set {
                _cacheConfiguration = value;
            }
        }
    
        /// <summary>
        /// Field "customCacheConfigs", field number 4
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(4, Name="customCacheConfigs", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<com.ralbevel.ee.dto.pb.CustomCacheConfiguration> customCacheConfigs {
            get {
                // Returns the live list; an empty list means no custom configurations and writes
                // nothing for field 4.
                return _customCacheConfigs;
            }
        }
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
                // Creates the unknown-field buffer on first request when createIfMissing is true.
                return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
    }
}
