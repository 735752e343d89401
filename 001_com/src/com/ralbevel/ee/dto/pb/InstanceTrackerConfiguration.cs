/*
 * Describes, as a protobuf-serializable record, how instances of one configured class are tracked.
 * It holds the class itself, a tracking period in minutes, and flags for dumping object contents,
 * recording creators and enabling the tracker. Each scalar sits in a nullable field, so "not set"
 * survives a round trip. The public property substitutes 0 or false when the value is unset. The
 * paired Specified property, ShouldSerialize method and Reset method let protobuf-net and
 * ComponentModel-based tools decide whether to write the value. The parent and class references
 * are nested messages that are left out when null, and wire fields with unrecognized tags are held
 * in the extension object.
 */
namespace com.ralbevel.ee.dto.pb {
    using System;
    using System.ComponentModel;
    using ProtoBuf;
    using System.Xml.Serialization;
    
    [Serializable()]
    [ProtoContractAttribute(Name="InstanceTrackerConfiguration")]
    internal class InstanceTrackerConfiguration : IExtensible {
        
        private AAppComponentConfigObject _parent;
        
        private POJOObjectConfiguration _pojoClass;
        
        /// <summary>
        /// Null stands for no configured period. Readers of TrackingPeriodInMinutes then see 0 and
        /// cannot tell it from an explicit 0 without checking TrackingPeriodInMinutesSpecified.
        /// </summary>
        private int? _trackingPeriodInMinutes;
        
        private bool? _dumpObjectContents;
        
        private bool? _trackObjectCreators;
        
        private bool? _enabled;
        
        private IExtension extensionObject;
        
        public InstanceTrackerConfiguration() {
        }
        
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
        
        [ProtoMemberAttribute(2, IsRequired=false, Name="pojoClass", DataFormat=DataFormat.Default)]
        [DefaultValue(null)]
        public POJOObjectConfiguration PojoClass {
            get {
                return this._pojoClass;
            }
            set {
                this._pojoClass = value;
            }
        }
        
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a period of 60 encodes in one byte,
        /// while any negative value takes ten bytes.
        /// </summary>
        [ProtoMemberAttribute(3, IsRequired=false, Name="trackingPeriodInMinutes", DataFormat=DataFormat.TwosComplement)]
        public int TrackingPeriodInMinutes {
            get {
                if ((this._trackingPeriodInMinutes == null)) {
                    return 0;
                }
                else {
                    return ((int)(this._trackingPeriodInMinutes));
                }
            }
            // Assigning any value, including 0, marks the field as set, so it is written on the
            // next serialization.
            set {
                this._trackingPeriodInMinutes = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool TrackingPeriodInMinutesSpecified {
            get {
                return (this._trackingPeriodInMinutes != null);
            }
            set {
                // For example, with the field null, setting TrackingPeriodInMinutesSpecified to
                // true stores 0. With the field at 30, setting it to true changes nothing, and
                // setting it to false drops the 30 and returns the field to null.
                if ((value == (this._trackingPeriodInMinutes == null))) {
                    this._trackingPeriodInMinutes = value ? (int?)this.TrackingPeriodInMinutes : null;
                }
            }
        }
        
        /// <summary>
        /// The serializer checks this method before writing tag 3. Its name must stay
        /// ShouldSerialize plus the exact property name, or it is not found and the field is always
        /// written.
        /// </summary>
        private bool ShouldSerializeTrackingPeriodInMinutes() {
            return this.TrackingPeriodInMinutesSpecified;
        }
        
        /// <summary>
        /// ComponentModel's reset of the property reaches this method by name. It returns the field
        /// to unset instead of storing 0.
        /// </summary>
        private void ResetTrackingPeriodInMinutes() {
            this.TrackingPeriodInMinutesSpecified = false;
        }
        
        [ProtoMemberAttribute(4, IsRequired=false, Name="dumpObjectContents", DataFormat=DataFormat.Default)]
        public bool DumpObjectContents {
            get {
                if ((this._dumpObjectContents == null)) {
                    return false;
                }
                else {
                    return ((bool)(this._dumpObjectContents));
                }
            }
            set {
                this._dumpObjectContents = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool DumpObjectContentsSpecified {
            get {
                return (this._dumpObjectContents != null);
            }
            set {
                if ((value == (this._dumpObjectContents == null))) {
                    // This follows the same state-change rule as the other Specified setters.
                    // Marking the flag specified from null stores false, and unmarking it discards
                    // any stored value.
                    this._dumpObjectContents = value ? (bool?)this.DumpObjectContents : null;
                }
            }
        }
        
        private bool ShouldSerializeDumpObjectContents() {
            return this.DumpObjectContentsSpecified;
        }
        
        private void ResetDumpObjectContents() {
            this.DumpObjectContentsSpecified = false;
        }
        
        [ProtoMemberAttribute(5, IsRequired=false, Name="trackObjectCreators", DataFormat=DataFormat.Default)]
        public bool TrackObjectCreators {
            get {
                if ((this._trackObjectCreators == null)) {
                    return false;
                }
                else {
                    return ((bool)(this._trackObjectCreators));
                }
            }
            set {
                this._trackObjectCreators = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        [Browsable(false)]
        public bool TrackObjectCreatorsSpecified {
            get {
                return (this._trackObjectCreators != null);
            }
            set {
                if ((value == (this._trackObjectCreators == null))) {
                    // An unset creator-tracking flag is promoted to an explicit false here. A flag
                    // already set to true is left untouched.
                    this._trackObjectCreators = value ? (bool?)this.TrackObjectCreators : null;
                }
            }
        }
        
        private bool ShouldSerializeTrackObjectCreators() {
            return this.TrackObjectCreatorsSpecified;
        }
        
        private void ResetTrackObjectCreators() {
            this.TrackObjectCreatorsSpecified = false;
        }
        
        /// <summary>
        /// The tag here is 6, while the same field name uses tag 7 in CustomCacheConfiguration.
        /// Tags are scoped to their own message, so the two need not match.
        /// </summary>
        [ProtoMemberAttribute(6, IsRequired=false, Name="enabled", DataFormat=DataFormat.Default)]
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
        /// Storage for unknown fields is created only on request, when createIfMissing is true.
        /// Otherwise the current reference is returned, which may be null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
