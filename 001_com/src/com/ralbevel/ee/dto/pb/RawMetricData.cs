/*
 * Pairs one metric identifier with one metric value in a protobuf-net message. Both are held as
 * plain references under tags 2 and 3 and are never replaced with defaults, so either can be null
 * after construction or after a message that omits it.
 */
namespace com.ralbevel.ee.dto.pb {
    using ProtoBuf;
    
    
    [System.SerializableAttribute()]
    [ProtoContractAttribute(Name="RawMetricData")]
    internal class RawMetricData : IExtensible {
        
        /// <summary>
        /// Null until assigned or deserialized; the getter returns it unchanged.
        /// </summary>
        private RawMetricIdentifier _metricIdentifier;
        
        private RawMetricValue _metricValue;
        
        private IExtension extensionObject;
        
        public RawMetricData() {
        }
        
        /// <summary>
        /// Tags begin at 2; tag 1 is not used by this message.
        /// </summary>
        [ProtoMember(2, IsRequired=false, Name="metricIdentifier", DataFormat=DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public RawMetricIdentifier MetricIdentifier {
            get {
                RawMetricIdentifier metricIdentifier = this._metricIdentifier;
                return metricIdentifier;
            }
            set {
                this._metricIdentifier = value;
            }
        }
        
        /// <summary>
        /// A null value is returned as is; callers must check it before reading fields from it.
        /// </summary>
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        [ProtoMember(3, IsRequired=false, Name="metricValue", DataFormat=DataFormat.Default)]
        public RawMetricValue MetricValue {
            get {
                RawMetricValue metricValue = this._metricValue;
                return metricValue;
            }
            set {
                this._metricValue = value;
            }
        }
        
        IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            // The extension store is created only when createIfMissing is true.
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
