/*
 * Holds the configuration of a business transaction as a protobuf-net message, and each property
 * maps to a numbered wire field through ProtoMember. Optional strings and scalars sit in nullable
 * backing fields so that "never set" stays distinct from "", 0 or false. Their getters fall back
 * to a default, the paired Specified property reports or toggles presence, and the ShouldSerialize
 * and Reset hooks let protobuf-net and component-model tooling skip or clear unset fields.
 * Repeated fields are read-only lists that are filled in place. Fields this contract does not
 * declare are kept in a lazily created extension object.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Configuration of BT and related entities
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BusinessTransaction")]
    internal class BusinessTransaction : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nested message for field 1. It has no Specified pair because the reference itself
        /// carries presence: null means absent and is not written.
        /// </summary>
        private ABusinessTransactionObject _parent;
        private string _entryPointType;
        private string _internalName;
        /// <summary>
        /// Nullable so that an id that was never set (null) can be told apart from an id explicitly
        /// set to 0.
        /// </summary>
        private long? _componentId;
        private MatchCriteria _matchCriteria;
        /// <summary>
        /// Backs repeated field 6. It is readonly and created here, so the property never returns
        /// null and deserialization appends into this same list instead of replacing it. An empty
        /// list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _dataGathererConfigIds = new global::System.Collections.Generic.List<long>();
        private long? _createdOn;
        private bool? _background;
        private BusinessTransactionConfiguration _configuration;
        private bool? _analyticsDataCollectionEnabled;
        /// <summary>
        /// Backs repeated field 11 under the same rules as the data gatherer id list: never null,
        /// filled in place, and nothing written when empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _async2ConfigurationIds = new global::System.Collections.Generic.List<long>();
        /// <summary>
        /// reference to the parent app component (or tier)
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ABusinessTransactionObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string entryPointType
        {
            // Returns "" when unset, so an absent value and an explicit empty string read the same
            // here; entryPointTypeSpecified is the only way to tell them apart.
            get { return _entryPointType ?? ""; }
            // Assigning null clears presence, so entryPointTypeSpecified turns false and field 2
            // is skipped on write.
            set { _entryPointType = value; }
        }
        /// <summary>Gets or sets whether the value of entryPointType is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool entryPointTypeSpecified
        {
            get { return _entryPointType != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // unset field stores the getter's fallback "", which will then be written as an empty
            // string. Setting false drops the stored text to null. Setting true on a field that is
            // already set leaves its value unchanged.
            set { if (value == (_entryPointType == null)) _entryPointType = value ? entryPointType : null; }
        }
        /// <summary>
        /// Found by name by protobuf-net and component-model tooling to decide whether field 2 is
        /// emitted.
        /// </summary>
        private bool ShouldSerializeentryPointType() { return entryPointTypeSpecified; }
        /// <summary>
        /// Reset hook, also found by name, which returns the field to the unset state.
        /// </summary>
        private void ResetentryPointType() { entryPointTypeSpecified = false; }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"internalName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string internalName
        {
            get { return _internalName ?? ""; }
            set { _internalName = value; }
        }
        /// <summary>Gets or sets whether the value of internalName is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool internalNameSpecified
        {
            get { return _internalName != null; }
            set { if (value == (_internalName == null)) _internalName = value ? internalName : null; }
        }
        private bool ShouldSerializeinternalName() { return internalNameSpecified; }
        private void ResetinternalName() { internalNameSpecified = false; }

        /// <summary>
        /// TwosComplement writes the long as a plain varint without zigzag, so a negative id costs
        /// ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"componentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long componentId
        {
            // An unset id reads as 0.
            get { return _componentId ?? default(long); }
            set { _componentId = value; }
        }
        /// <summary>Gets or sets whether the value of componentId is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool componentIdSpecified
        {
            get { return _componentId != null; }
            // Example: with _componentId null, setting true stores componentId, which reads 0, so
            // 0 is serialized from then on. With _componentId at 42, setting false stores null and
            // the getter goes back to 0.
            set { if (value == (_componentId == null)) _componentId = value ? componentId : (long?)null; }
        }
        private bool ShouldSerializecomponentId() { return componentIdSpecified; }
        private void ResetcomponentId() { componentIdSpecified = false; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"matchCriteria", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MatchCriteria matchCriteria
        {
            get { return _matchCriteria; }
            set { _matchCriteria = value; }
        }

        /// <summary>
        /// There is no setter, so callers add to or clear the existing list rather than assign a
        /// new one.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, Name=@"dataGathererConfigIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> dataGathererConfigIds
        {
            get { return _dataGathererConfigIds; }
        }


        /// <summary>
        /// Follows the same presence pattern as componentId: unset reads as 0 and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long createdOn
        {
            get { return _createdOn ?? default(long); }
            set { _createdOn = value; }
        }
        /// <summary>Gets or sets whether the value of createdOn is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool createdOnSpecified
        {
            get { return _createdOn != null; }
            set { if (value == (_createdOn == null)) _createdOn = value ? createdOn : (long?)null; }
        }
        private bool ShouldSerializecreatedOn() { return createdOnSpecified; }
        private void ResetcreatedOn() { createdOnSpecified = false; }

        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool background
        {
            // Unset reads as false, so backgroundSpecified is the only way to tell "not given"
            // from an explicit false.
            get { return _background ?? default(bool); }
            set { _background = value; }
        }
        /// <summary>Gets or sets whether the value of background is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool backgroundSpecified
        {
            get { return _background != null; }
            // Setting true on an unset flag stores false and makes field 8 serialized.
            set { if (value == (_background == null)) _background = value ? background : (bool?)null; }
        }
        private bool ShouldSerializebackground() { return backgroundSpecified; }
        private void Resetbackground() { backgroundSpecified = false; }

        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BusinessTransactionConfiguration configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"analyticsDataCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool analyticsDataCollectionEnabled
        {
            // Unset reads as false, the same as an explicit false. Check
            // analyticsDataCollectionEnabledSpecified to see whether field 10 was present.
            get { return _analyticsDataCollectionEnabled ?? default(bool); }
            set { _analyticsDataCollectionEnabled = value; }
        }
        /// <summary>Gets or sets whether the value of analyticsDataCollectionEnabled is set</summary>
        [global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
        public bool analyticsDataCollectionEnabledSpecified
        {
            get { return _analyticsDataCollectionEnabled != null; }
            set { if (value == (_analyticsDataCollectionEnabled == null)) _analyticsDataCollectionEnabled = value ? analyticsDataCollectionEnabled : (bool?)null; }
        }
        private bool ShouldSerializeanalyticsDataCollectionEnabled() { return analyticsDataCollectionEnabledSpecified; }
        private void ResetanalyticsDataCollectionEnabled() { analyticsDataCollectionEnabledSpecified = false; }

        [global::ProtoBuf.ProtoMember(11, Name=@"async2ConfigurationIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> async2ConfigurationIds
        {
            get { return _async2ConfigurationIds; }
        }

        /// <summary>
        /// Holds fields read from the wire that match no ProtoMember in this class, so a
        /// read-then-write round trip keeps them. It stays null until first needed.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface member called by protobuf-net. With createIfMissing false it may
        /// return null; with true it allocates the store into extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
