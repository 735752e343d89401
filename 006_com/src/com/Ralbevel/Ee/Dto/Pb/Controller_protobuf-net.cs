/*
 * Defines the protobuf-net message contracts for three internal messages: a call-graph
 * configuration, a class field definition and a custom exit point definition. Each optional scalar
 * is kept in a nullable or reference backing field, so "never set" can be told apart from "set to
 * the default value". The public getter hides that difference by returning a default, and the
 * matching Specified property exposes it. Where present, private ShouldSerialize and Reset methods
 * are found by protobuf-net through their names and use that presence flag to decide whether a
 * field is written. Repeated fields are read-only lists that start empty. Each class also keeps an
 * extension object so that fields it does not know about are preserved.
 */
namespace com.ralbevel.ee.dto.pb {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;
    
    
    /// <summary>
    /// Message named "CallGraphConfiguration" on the wire; its members use field numbers 2 to 7.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="CallGraphConfiguration")]
    [System.Serializable()]
    internal class CallGraphConfiguration : global::ProtoBuf.IExtensible {
        
        /// <summary>
        /// Null means the sampling rate was never set or read; SamplingRateInMilliSecondsSpecified
        /// reports this, while the public getter returns 0 in that case.
        /// </summary>
        private int? _samplingRateInMilliSeconds;
        
        /// <summary>
        /// Created once and never replaced. With no setter, deserialization has to add items to
        /// this same instance, and callers change it in place.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _excludedPackages = new System.Collections.Generic.List<string>();
        
        private readonly System.Collections.Generic.List<string> _includedPackages = new System.Collections.Generic.List<string>();
        
        private int? _minDurationForJDBCCallsInMilliSeconds;
        
        private bool? _rawSQL;
        
        private bool? _hotspotsEnabled;
        
        /// <summary>
        /// Storage for unknown fields met while reading, so they can be written out again on
        /// re-serialization. It stays null until protobuf-net asks for it to be created.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// TwosComplement writes the value as a plain varint, so small non-negative rates take one
        /// or two bytes, while a negative rate is sign-extended to ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="samplingRateInMilliSeconds", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int SamplingRateInMilliSeconds {
            get {
                // Returns 0 when the field is unset, so a caller cannot tell "absent" from
                // "explicitly 0" without checking SamplingRateInMilliSecondsSpecified.
                return this._samplingRateInMilliSeconds ?? default(int);
            }
            set {
                this._samplingRateInMilliSeconds = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool SamplingRateInMilliSecondsSpecified {
            get {
                return (this._samplingRateInMilliSeconds != null);
            }
            set {
                // Acts only when the requested state differs from the current one. Example: if the
                // field is null, setting true stores the getter's value, 0, which makes it
                // present; if the field holds 250, setting true changes nothing, and setting false
                // clears it to null.
                if ((value == (this._samplingRateInMilliSeconds == null))) {
                    this._samplingRateInMilliSeconds = value ? this.SamplingRateInMilliSeconds : ((int?)(null));
                }
            }
        }
        
        /// <summary>
        /// Repeated string field 3. An empty list writes nothing, and items read from the wire are
        /// appended in order, duplicates included.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(3, Name="excludedPackages", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> ExcludedPackages {
            get {
                return this._excludedPackages;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(4, Name="includedPackages", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<string> IncludedPackages {
            get {
                return this._includedPackages;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired=false, Name="minDurationForJDBCCallsInMilliSeconds", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int MinDurationForJDBCCallsInMilliSeconds {
            get {
                return this._minDurationForJDBCCallsInMilliSeconds ?? default(int);
            }
            set {
                this._minDurationForJDBCCallsInMilliSeconds = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool MinDurationForJDBCCallsInMilliSecondsSpecified {
            get {
                return (this._minDurationForJDBCCallsInMilliSeconds != null);
            }
            set {
                if ((value == (this._minDurationForJDBCCallsInMilliSeconds == null))) {
                    this._minDurationForJDBCCallsInMilliSeconds = value ? this.MinDurationForJDBCCallsInMilliSeconds : ((int?)(null));
                }
            }
        }
        
        /// <summary>
        /// Found by name as a reset hook; it clears presence by setting the Specified flag to
        /// false, which nulls the backing field.
        /// </summary>
        private void ResetMinDurationForJDBCCallsInMilliSeconds() {
            this.MinDurationForJDBCCallsInMilliSecondsSpecified = false;
        }
        
        /// <summary>
        /// Any assignment marks the field present, even the default. Example: RawSQL = false stores
        /// false, so RawSQLSpecified and ShouldSerializeRawSQL become true and field 6 is written
        /// with the value false.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired=false, Name="rawSQL", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool RawSQL {
            get {
                return this._rawSQL ?? default(bool);
            }
            set {
                this._rawSQL = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool RawSQLSpecified {
            get {
                return (this._rawSQL != null);
            }
            set {
                if ((value == (this._rawSQL == null))) {
                    this._rawSQL = value ? this.RawSQL : ((bool?)(null));
                }
            }
        }
        
        /// <summary>
        /// Consulted by protobuf-net through the ShouldSerialize name pattern. Field 6 is written
        /// only when a value is held, not whenever it is true.
        /// </summary>
        private bool ShouldSerializeRawSQL() {
            return this.RawSQLSpecified;
        }
        
        private void ResetRawSQL() {
            this.RawSQLSpecified = false;
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired=false, Name="hotspotsEnabled", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool HotspotsEnabled {
            get {
                return this._hotspotsEnabled ?? default(bool);
            }
            set {
                this._hotspotsEnabled = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool HotspotsEnabledSpecified {
            get {
                return (this._hotspotsEnabled != null);
            }
            set {
                if ((value == (this._hotspotsEnabled == null))) {
                    this._hotspotsEnabled = value ? this.HotspotsEnabled : ((bool?)(null));
                }
            }
        }
        
        private bool ShouldSerializeHotspotsEnabled() {
            return this.HotspotsEnabledSpecified;
        }
        
        private void ResetHotspotsEnabled() {
            this.HotspotsEnabledSpecified = false;
        }
        
        /// <summary>
        /// Hands protobuf-net the unknown-field store. Extensible.GetExtensionObject creates it in
        /// the referenced field only when createIfMissing is true; otherwise it may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Message "ClassFieldDefinition": an optional nested parent message plus two optional strings.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="ClassFieldDefinition")]
    [System.Serializable()]
    internal class ClassFieldDefinition : global::ProtoBuf.IExtensible {
        
        private APersistentObject _parent;
        
        private string _className;
        
        private string _staticFieldName;
        
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// DefaultValue(null) marks null as the default, so an unset parent is simply left off the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public APersistentObject Parent {
            get {
                return this._parent;
            }
            set {
                this._parent = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="className", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string ClassName {
            get {
                // A null backing field reads back as an empty string; assigning null makes
                // ClassNameSpecified false again.
                return this._className ?? "";
            }
            set {
                this._className = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool ClassNameSpecified {
            // Read-only, unlike the other presence flags, so presence of the class name can only
            // be changed through the ClassName setter.
            get {
                return (this._className != null);
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="staticFieldName", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string StaticFieldName {
            get {
                // When unset, the getter returns the literal "STATIC_INSTANCE_FIELD_NAME" rather
                // than an empty string or null.
                return this._staticFieldName ?? "STATIC_INSTANCE_FIELD_NAME";
            }
            set {
                this._staticFieldName = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool StaticFieldNameSpecified {
            get {
                return (this._staticFieldName != null);
            }
            set {
                if ((value == (this._staticFieldName == null))) {
                    // Turning presence on for an unset field stores the default literal. Example:
                    // null, then StaticFieldNameSpecified = true, leaves _staticFieldName equal to
                    // "STATIC_INSTANCE_FIELD_NAME", which is then serialized as field 3.
                    this._staticFieldName = value ? this.StaticFieldName : null;
                }
            }
        }
        
        /// <summary>
        /// An unset name is not written, so a reader that applies the same default gets the literal
        /// back without it crossing the wire.
        /// </summary>
        private bool ShouldSerializeStaticFieldName() {
            return this.StaticFieldNameSpecified;
        }
        
        private void ResetStaticFieldName() {
            this.StaticFieldNameSpecified = false;
        }
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
    
    /// <summary>
    /// Message "CustomExitPointDefinition": a parent, an instrumentation point, repeated identifier
    /// configs and three optional scalar flags or strings.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name="CustomExitPointDefinition")]
    [System.Serializable()]
    internal class CustomExitPointDefinition : global::ProtoBuf.IExtensible {
        
        private AAppComponentConfigObject _parent;
        
        private InstrumentationPoint _instrumentationPoint;
        
        /// <summary>
        /// Repeated nested messages under field 3. The list object is fixed, so both
        /// deserialization and callers fill it in place.
        /// </summary>
        private readonly System.Collections.Generic.List<MethodInvocationDataGathererConfig> _exitPointIdentifiers = new System.Collections.Generic.List<MethodInvocationDataGathererConfig>();
        
        private bool? _enabled;
        
        private string _type;
        
        private bool? _turboExit;
        
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Reference-typed nested message; null is treated as the default and not serialized.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public AAppComponentConfigObject Parent {
            get {
                return this._parent;
            }
            set {
                this._parent = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired=false, Name="instrumentationPoint", DataFormat=global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public InstrumentationPoint InstrumentationPoint {
            get {
                return this._instrumentationPoint;
            }
            set {
                this._instrumentationPoint = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(3, Name="exitPointIdentifiers", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public System.Collections.Generic.List<MethodInvocationDataGathererConfig> ExitPointIdentifiers {
            get {
                return this._exitPointIdentifiers;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired=false, Name="enabled", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool Enabled {
            get {
                // Reads false both when Enabled was never set and when it was set to false; use
                // EnabledSpecified to tell these apart.
                return this._enabled ?? default(bool);
            }
            set {
                this._enabled = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool EnabledSpecified {
            get {
                return (this._enabled != null);
            }
            set {
                if ((value == (this._enabled == null))) {
                    this._enabled = value ? this.Enabled : ((bool?)(null));
                }
            }
        }
        
        private bool ShouldSerializeEnabled() {
            return this.EnabledSpecified;
        }
        
        private void ResetEnabled() {
            this.EnabledSpecified = false;
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired=false, Name="type", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string Type {
            get {
                // An unset type reads as an empty string, and only a non-null value counts as
                // present.
                return this._type ?? "";
            }
            set {
                this._type = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool TypeSpecified {
            get {
                return (this._type != null);
            }
            set {
                if ((value == (this._type == null))) {
                    // Turning presence on while unset stores the empty string, so field 5 is then
                    // written as an empty string instead of being omitted.
                    this._type = value ? this.Type : null;
                }
            }
        }
        
        private bool ShouldSerializeType() {
            return this.TypeSpecified;
        }
        
        private void ResetType() {
            this.TypeSpecified = false;
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired=false, Name="turboExit", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public bool TurboExit {
            get {
                return this._turboExit ?? default(bool);
            }
            set {
                this._turboExit = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        public bool TurboExitSpecified {
            get {
                return (this._turboExit != null);
            }
            set {
                if ((value == (this._turboExit == null))) {
                    // Same state machine as the other flags: true on an unset field stores false,
                    // which makes field 6 present with a false value.
                    this._turboExit = value ? this.TurboExit : ((bool?)(null));
                }
            }
        }
        
        private bool ShouldSerializeTurboExit() {
            return this.TurboExitSpecified;
        }
        
        private void ResetTurboExit() {
            this.TurboExitSpecified = false;
        }
        
        /// <summary>
        /// Same lazily created unknown-field store as in the other two messages, kept separately
        /// for each instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
