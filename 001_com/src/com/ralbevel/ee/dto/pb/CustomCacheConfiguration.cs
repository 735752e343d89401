/*
 * Holds a protobuf-serializable settings record for a custom cache. It names the object that acts
 * as the cache, the methods used to read from and write to it, an optional element-count method,
 * and two optional flags. Optional flags live in nullable fields, so "never set" stays distinct
 * from false. Each flag has a Specified property and a ShouldSerialize/Reset pair that
 * protobuf-net and ComponentModel tools look up by name, so only explicitly set flags are written.
 * Wire fields with unknown tags are kept in the extension object, so re-serializing does not lose
 * them.
 */
namespace com.ralbevel.ee.dto.pb {
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using ProtoBuf;
    using System.Xml.Serialization;
    
    [Serializable()]
    [ProtoContractAttribute(Name="CustomCacheConfiguration")]
    internal class CustomCacheConfiguration : IExtensible {
        
        private AAppComponentConfigObject _parent;
        
        private POJOObjectConfiguration _cacheObject;
        
        /// <summary>
        /// The list is readonly and exposed only through a getter, so deserialization adds entries
        /// into this same instance instead of replacing it. It is never null, and an empty list
        /// writes no tag 3 entries.
        /// </summary>
        private readonly List<POJOMethodDefinition> _getFromCacheMethods = new List<POJOMethodDefinition>();
        
        private readonly List<POJOMethodDefinition> _setToCacheMethods = new List<POJOMethodDefinition>();
        
        /// <summary>
        /// Null means the flag was never set. The public getter then reports false, and
        /// ShouldSerializeUseGetMethodResponseForHitMissCalculation keeps the flag off the wire.
        /// </summary>
        private bool? _useGetMethodResponseForHitMissCalculation;
        
        private POJOMethodDefinition _elementCountMethod;
        
        private bool? _enabled;
        
        private IExtension extensionObject;
        
        public CustomCacheConfiguration() {
        }
        
        /// <summary>
        /// Tags 1 to 7 are each field's identity on the wire. Renumbering one makes previously
        /// serialized data decode into the wrong member.
        /// </summary>
        [ProtoMemberAttribute(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
        [DefaultValue(null)]
        public AAppComponentConfigObject Parent {
            get {
                return this._parent;
            }
            set {
                this._parent = value;
            }
        }
        
        [ProtoMemberAttribute(2, IsRequired=false, Name="cacheObject", DataFormat=DataFormat.Default)]
        [DefaultValue(null)]
        public POJOObjectConfiguration CacheObject {
            get {
                return this._cacheObject;
            }
            set {
                this._cacheObject = value;
            }
        }
        
        [ProtoMemberAttribute(3, Name="getFromCacheMethods", DataFormat=DataFormat.Default)]
        public List<POJOMethodDefinition> GetFromCacheMethods {
            get {
                return this._getFromCacheMethods;
            }
        }
        
        [ProtoMemberAttribute(4, Name="setToCacheMethods", DataFormat=DataFormat.Default)]
        public List<POJOMethodDefinition> SetToCacheMethods {
            get {
                return this._setToCacheMethods;
            }
        }
        
        /// <summary>
        /// This getter cannot tell an explicit false from an unset flag; read
        /// UseGetMethodResponseForHitMissCalculationSpecified for that.
        /// </summary>
        [ProtoMemberAttribute(5, IsRequired=false, Name="useGetMethodResponseForHitMissCalculation", DataFormat=DataFormat.Default)]
        public bool UseGetMethodResponseForHitMissCalculation {
            get {
                if ((this._useGetMethodResponseForHitMissCalculation == null)) {
                    return false;
                }
                else {
                    return ((bool)(this._useGetMethodResponseForHitMissCalculation));
                }
            }
            set {
                this._useGetMethodResponseForHitMissCalculation = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool UseGetMethodResponseForHitMissCalculationSpecified {
            get {
                return (this._useGetMethodResponseForHitMissCalculation != null);
            }
            set {
                // The setter acts only when the requested state differs from the current one.
                // Setting true on an unset field stores the getter's default, so null becomes
                // false. Setting false on a set field clears it back to null. Setting true on an
                // already set field keeps its value.
                if ((value == (this._useGetMethodResponseForHitMissCalculation == null))) {
                    this._useGetMethodResponseForHitMissCalculation = value ? (bool?)this.UseGetMethodResponseForHitMissCalculation : null;
                }
            }
        }
        
        /// <summary>
        /// Serializers find this method and ResetUseGetMethodResponseForHitMissCalculation by
        /// naming convention. They may stay private, but their names must keep matching the
        /// property.
        /// </summary>
        private bool ShouldSerializeUseGetMethodResponseForHitMissCalculation() {
            return this.UseGetMethodResponseForHitMissCalculationSpecified;
        }
        
        private void ResetUseGetMethodResponseForHitMissCalculation() {
            this.UseGetMethodResponseForHitMissCalculationSpecified = false;
        }
        
        [ProtoMemberAttribute(6, IsRequired=false, Name="elementCountMethod", DataFormat=DataFormat.Default)]
        [DefaultValue(null)]
        public POJOMethodDefinition ElementCountMethod {
            get {
                return this._elementCountMethod;
            }
            set {
                this._elementCountMethod = value;
            }
        }
        
        [ProtoMemberAttribute(7, IsRequired=false, Name="enabled", DataFormat=DataFormat.Default)]
        public bool Enabled {
            get {
                if ((this._enabled == null)) {
                    return false;
                }
                else {
                    return ((bool)(this._enabled));
                }
            }
            set {
                this._enabled = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool EnabledSpecified {
            get {
                return (this._enabled != null);
            }
            set {
                if ((value == (this._enabled == null))) {
                    this._enabled = value ? (bool?)this.Enabled : null;
                }
            }
        }
        
        private bool ShouldSerializeEnabled() {
            return this.EnabledSpecified;
        }
        
        private void ResetEnabled() {
            this.EnabledSpecified = false;
        }
        
        /// <summary>
        /// The extension storage is created lazily, only when createIfMissing is true. protobuf-net
        /// keeps fields whose tags this class does not declare there.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
