using System;
using System.ComponentModel;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
namespace com.ralbevel.ee.dto.pb {
    /// <summary>
    /// Data gatherer settings. The three flags are tri-state: unset, false or true.
    /// </summary>
    [global::System.Serializable, AlviRel.ProtoBufNet.ProtoContract(Name=@"ADataGathererConfig")]
    internal class ADataGathererConfig : global::AlviRel.ProtoBufNet.IExtensible {
        private AAppConfigObject _parent=null;
        /// <summary>
        /// Only a value given explicitly is sent, so a receiver can keep its own default for any
        /// flag left unset.
        /// </summary>
        private bool? _attachToNewDiscoveredBTs=null;
        private bool? _enabledForApm=null;
        private bool? _enabledForAnalytics=null;
        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppConfigObject parent {
            get { return _parent; }
            set { _parent = value; }
        }
        [global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired = false, Name=@"attachToNewDiscoveredBTs", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public bool attachToNewDiscoveredBTs {
            // Reads as false when unset; use the matching Specified property to detect absence.
            get { return _attachToNewDiscoveredBTs ?? default(bool); }
            set { _attachToNewDiscoveredBTs = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool attachToNewDiscoveredBTsSpecified {
            get { return _attachToNewDiscoveredBTs != null; }
            set {
                // Same toggle rule for each flag: setting true stores false if unset, and setting
                // false removes the value so it is not serialized.
                if (value == (_attachToNewDiscoveredBTs==null)) _attachToNewDiscoveredBTs = value ? this.attachToNewDiscoveredBTs : (bool?)null;
            }
        }
        /// <summary>
        /// protobuf-net finds ShouldSerialize and Reset methods by name, so renaming a property
        /// must rename these too.
        /// </summary>
        private bool ShouldSerializeattachToNewDiscoveredBTs() { return attachToNewDiscoveredBTsSpecified; }
        private void ResetattachToNewDiscoveredBTs() { attachToNewDiscoveredBTsSpecified = false; }
        [global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired = false, Name=@"enabledForApm", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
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
        [global::AlviRel.ProtoBufNet.ProtoMember(4, IsRequired = false, Name=@"enabledForAnalytics", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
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
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
