/*
 * Wraps a list of RawMetricData messages as repeated field 2. The list is created with the object
 * and never replaced, so deserialized items are appended to it.
 */
namespace com.ralbevel.ee.dto.pb {
    using ProtoBuf;
    
    
    [System.SerializableAttribute()]
    [ProtoContractAttribute(Name="RawMetricDataList")]
    internal class RawMetricDataList : IExtensible {
        
        /// <summary>
        /// Readonly and created once, so the property never returns null, even for an empty
        /// message.
        /// </summary>
        private readonly System.Collections.Generic.List<RawMetricData> _rawmetricdataList = new System.Collections.Generic.List<RawMetricData>();
        
        private IExtension extensionObject;
        
        public RawMetricDataList() {
        }
        
        /// <summary>
        /// Get-only, so protobuf-net adds items to this list instead of assigning a new one.
        /// </summary>
        [ProtoMember(2, Name="rawmetricdataList", DataFormat=DataFormat.Default)]
        public System.Collections.Generic.List<RawMetricData> RawMetricDataItems {
            get {
                return this._rawmetricdataList;
            }
        }
        
        IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            IExtension result = Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
            return result;
        }
    }
}
