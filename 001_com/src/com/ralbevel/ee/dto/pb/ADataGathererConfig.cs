/*
 * Carries a nested AAppConfigObject plus three optional booleans as a protobuf-net message. Each
 * boolean is stored in a nullable field, so an unset value can be told apart from an explicit
 * false. The plain property reads false when unset, and the matching Specified property reports
 * whether a value is present. The ShouldSerialize and Reset methods tie that presence into
 * protobuf-net and component-model tooling, so only set values are written.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"ADataGathererConfig")]
    internal class ADataGathererConfig : global::ProtoBuf.IExtensible {
        private AAppConfigObject _parent=null;
        /// <summary>
        /// Null means never set or cleared. Any assigned value, including false, marks the field
        /// present and causes it to be serialized.
        /// </summary>
        private bool? _attachToNewDiscoveredBTs=null;
        private bool? _enabledForApm=null;
        private bool? _enabledForAnalytics=null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attachToNewDiscoveredBTs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool attachToNewDiscoveredBTs {
            // Falls back to false when unset, so reading false does not tell you whether the field
            // will be written; check attachToNewDiscoveredBTsSpecified for that.
            get { return _attachToNewDiscoveredBTs ?? default(bool); }
            set { _attachToNewDiscoveredBTs = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool attachToNewDiscoveredBTsSpecified {
            get { return _attachToNewDiscoveredBTs != null; }
            set {
                // The assignment only runs when the request changes presence. With the field null,
                // setting true stores the getter's current value, false, which makes the field
                // present; with it set, setting false nulls it. Setting true on a field that is
                // already present keeps the stored value rather than resetting it.
                if (value == (_attachToNewDiscoveredBTs==null)) _attachToNewDiscoveredBTs = value ? this.attachToNewDiscoveredBTs : (bool?)null;
            }
        }
        /// <summary>
        /// protobuf-net and component-model tooling find these methods by their name pattern, so
        /// renaming the property without renaming them loses the presence check.
        /// </summary>
        private bool ShouldSerializeattachToNewDiscoveredBTs() { return attachToNewDiscoveredBTsSpecified; }
        private void ResetattachToNewDiscoveredBTs() { attachToNewDiscoveredBTsSpecified = false; }
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"enabledForApm", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabledForApm {
            get { return _enabledForApm ?? default(bool); }
            set { _enabledForApm = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enabledForApmSpecified {
            get { return _enabledForApm != null; }
            set {
                if (value == (_enabledForApm==null)) _enabledForApm = value ? this.enabledForApm : (bool?)null;
            }
        }
        private bool ShouldSerializeenabledForApm() { return enabledForApmSpecified; }
        private void ResetenabledForApm() { enabledForApmSpecified = false; }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"enabledForAnalytics", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabledForAnalytics {
            get { return _enabledForAnalytics ?? default(bool); }
            set { _enabledForAnalytics = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enabledForAnalyticsSpecified {
            get { return _enabledForAnalytics != null; }
            set {
                if (value == (_enabledForAnalytics==null)) _enabledForAnalytics = value ? this.enabledForAnalytics : (bool?)null;
            }
        }
        private bool ShouldSerializeenabledForAnalytics() { return enabledForAnalyticsSpecified; }
        private void ResetenabledForAnalytics() { enabledForAnalyticsSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
