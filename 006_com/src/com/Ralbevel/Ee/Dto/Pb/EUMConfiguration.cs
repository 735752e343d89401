/*
 * Holds one EUM settings message as a protobuf-net contract: a parent reference, several flags and
 * strings, a list of tier ids and two lists of ServletMatchRule. Optional scalars keep null in
 * their backing fields to mean "never set", while the public getters hand back false or an empty
 * string instead. The paired Specified properties expose that null state and can toggle it. Where
 * a ShouldSerialize method exists it reports the same state, so that field is written only when
 * set. The extension object carries unknown wire fields through a round trip.
 */
namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"EUMConfiguration")]
    internal partial class EUMConfiguration : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Tag 1, a nested message reference that stays null when absent. The ProtoMember numbers
        /// are each field's identity on the wire, so renumbering one breaks reading data already
        /// encoded.
        /// </summary>
        private APersistentObject _parent;
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Null means the flag never arrived or was never assigned. The getter then reads false, so
        /// only enabledSpecified can tell an explicit false from an absent one.
        /// </summary>
        private bool? _enabled;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool enabled
        {
            get { return _enabled ?? default(bool); }
            set { _enabled = value; }
        }
        /// <summary>
        /// Setter trace: with _enabled null, setting true stores the getter's default, false, as a
        /// real value. With a value present, setting false clears it back to null. Setting the
        /// state it already has changes nothing. XmlIgnore and Browsable(false) keep this helper
        /// out of XML serialization and property grids.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool enabledSpecified
        {
          get { return _enabled != null; }
          set { if (value == (_enabled== null)) _enabled = value ? enabled : (bool?)null; }
        }
        /// <summary>
        /// Follows the ShouldSerialize{Property} naming that protobuf-net and ComponentModel look
        /// up by reflection. Returning false leaves tag 2 off the wire.
        /// </summary>
        private bool ShouldSerializeenabled() { return enabledSpecified; }
        /// <summary>
        /// Follows the Reset{Property} counterpart pattern: it clears the field to null through the
        /// Specified setter, after which enabled reads false again.
        /// </summary>
        private void Resetenabled() { enabledSpecified = false; }

        /// <summary>
        /// Strings use the same null-as-unset scheme: the getter turns null into "", and assigning
        /// null through the setter makes injectedJSTemplateSpecified false again.
        /// </summary>
        private string _injectedJSTemplate;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"injectedJSTemplate", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string injectedJSTemplate
        {
            get { return _injectedJSTemplate ?? ""; }
            set { _injectedJSTemplate = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool injectedJSTemplateSpecified
        {
          get { return _injectedJSTemplate != null; }
          // Turning this on while unset stores "" as a real value.
          // ShouldSerializeinjectedJSTemplate then returns true and an empty string is written
          // rather than skipped.
          set { if (value == (_injectedJSTemplate== null)) _injectedJSTemplate = value ? injectedJSTemplate : null; }
        }
        private bool ShouldSerializeinjectedJSTemplate() { return injectedJSTemplateSpecified; }
        private void ResetinjectedJSTemplate() { injectedJSTemplateSpecified = false; }

        /// <summary>
        /// The Specified property for this field has only a getter, so presence changes only
        /// through this setter: a non-null assignment sets it and null clears it.
        /// </summary>
        private string _externalJSFetchURL;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"externalJSFetchURL", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string externalJSFetchURL
        {
            get { return _externalJSFetchURL ?? ""; }
            set { _externalJSFetchURL = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool externalJSFetchURLSpecified
        {
          get { return _externalJSFetchURL != null; }
        }

        /// <summary>
        /// Tag 5 follows the same pattern as injectedJSTemplate, with both ShouldSerialize and
        /// Reset methods alongside.
        /// </summary>
        private string _heartBeatURL;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heartBeatURL", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string heartBeatURL
        {
            get { return _heartBeatURL ?? ""; }
            set { _heartBeatURL = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool heartBeatURLSpecified
        {
          get { return _heartBeatURL != null; }
          set { if (value == (_heartBeatURL== null)) _heartBeatURL = value ? heartBeatURL : null; }
        }
        private bool ShouldSerializeheartBeatURL() { return heartBeatURLSpecified; }
        private void ResetheartBeatURL() { heartBeatURLSpecified = false; }

        /// <summary>
        /// Tag 6 flag that reads false while unset. Resetautomatic returns it to null through
        /// automaticSpecified.
        /// </summary>
        private bool? _automatic;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"automatic", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool automatic
        {
            get { return _automatic ?? default(bool); }
            set { _automatic = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool automaticSpecified
        {
          get { return _automatic != null; }
          set { if (value == (_automatic== null)) _automatic = value ? automatic : (bool?)null; }
        }
        private void Resetautomatic() { automaticSpecified = false; }

        private bool? _manual;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"manual", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool manual
        {
            get { return _manual ?? default(bool); }
            set { _manual = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool manualSpecified
        {
          get { return _manual != null; }
          set { if (value == (_manual== null)) _manual = value ? manual : (bool?)null; }
        }
        /// <summary>
        /// Keeps tag 7 off the wire while _manual is null, so a reader sees the field as absent
        /// rather than as false.
        /// </summary>
        private bool ShouldSerializemanual() { return manualSpecified; }
        private void Resetmanual() { manualSpecified = false; }

        /// <summary>
        /// Reading the property never sets the field: the getter substitutes "" without assigning
        /// it, so eumCloudApplicationKeySpecified stays false until something is stored.
        /// </summary>
        private string _eumCloudApplicationKey;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"eumCloudApplicationKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string eumCloudApplicationKey
        {
            get { return _eumCloudApplicationKey ?? ""; }
            set { _eumCloudApplicationKey = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool eumCloudApplicationKeySpecified
        {
          get { return _eumCloudApplicationKey != null; }
          set { if (value == (_eumCloudApplicationKey== null)) _eumCloudApplicationKey = value ? eumCloudApplicationKey : null; }
        }
        private bool ShouldSerializeeumCloudApplicationKey() { return eumCloudApplicationKeySpecified; }
        private void ReseteumCloudApplicationKey() { eumCloudApplicationKeySpecified = false; }

        private string _eumBeaconUrl;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"eumBeaconUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string eumBeaconUrl
        {
            get { return _eumBeaconUrl ?? ""; }
            set { _eumBeaconUrl = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool eumBeaconUrlSpecified
        {
          get { return _eumBeaconUrl != null; }
          set { if (value == (_eumBeaconUrl== null)) _eumBeaconUrl = value ? eumBeaconUrl : null; }
        }
        private bool ShouldSerializeeumBeaconUrl() { return eumBeaconUrlSpecified; }
        private void ReseteumBeaconUrl() { eumBeaconUrlSpecified = false; }

        /// <summary>
        /// As with externalJSFetchURL, presence here can only be read, and it follows whether the
        /// last assignment was non-null.
        /// </summary>
        private string _eumJSUrl;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"eumJSUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string eumJSUrl
        {
            get { return _eumJSUrl ?? ""; }
            set { _eumJSUrl = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool eumJSUrlSpecified
        {
          get { return _eumJSUrl != null; }
        }

        /// <summary>
        /// Created once and never replaced; with no setter, callers and the deserializer add into
        /// this same list, so it is never null. TwosComplement writes each long as a plain varint
        /// rather than zigzag-encoded.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _targetTierIDs = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(11, Name=@"targetTierIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> targetTierIDs
        {
            get { return _targetTierIDs; }
        }

        /// <summary>
        /// Repeated ServletMatchRule messages. An empty list writes nothing, so after a round trip
        /// an empty list and a missing one look the same.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ServletMatchRule> _excludeRules = new global::System.Collections.Generic.List<ServletMatchRule>();
        [global::ProtoBuf.ProtoMember(12, Name=@"excludeRules", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ServletMatchRule> excludeRules
        {
            get { return _excludeRules; }
        }

        /// <summary>
        /// Kept apart from excludeRules under tag 13. This class holds both lists without matching
        /// anything against them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ServletMatchRule> _includeRules = new global::System.Collections.Generic.List<ServletMatchRule>();
        [global::ProtoBuf.ProtoMember(13, Name=@"includeRules", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ServletMatchRule> includeRules
        {
            get { return _includeRules; }
        }

        /// <summary>
        /// Tag 14 string with the same null-as-unset backing and a Specified toggle.
        /// </summary>
        private string _frameworksToEnableAttributeInjection;
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"frameworksToEnableAttributeInjection", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string frameworksToEnableAttributeInjection
        {
            get { return _frameworksToEnableAttributeInjection ?? ""; }
            set { _frameworksToEnableAttributeInjection = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool frameworksToEnableAttributeInjectionSpecified
        {
          get { return _frameworksToEnableAttributeInjection != null; }
          set { if (value == (_frameworksToEnableAttributeInjection== null)) _frameworksToEnableAttributeInjection = value ? frameworksToEnableAttributeInjection : null; }
        }

        /// <summary>
        /// Tag 15 flag that reads false while unset. ResetmobileEnabled clears it to null through
        /// mobileEnabledSpecified.
        /// </summary>
        private bool? _mobileEnabled;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"mobileEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool mobileEnabled
        {
            get { return _mobileEnabled ?? default(bool); }
            set { _mobileEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool mobileEnabledSpecified
        {
          get { return _mobileEnabled != null; }
          set { if (value == (_mobileEnabled== null)) _mobileEnabled = value ? mobileEnabled : (bool?)null; }
        }
        private void ResetmobileEnabled() { mobileEnabledSpecified = false; }
        /// <summary>
        /// Explicit IExtensible member. Extensible.GetExtensionObject creates the store in
        /// extensionObject on first use only when createIfMissing is true; otherwise it returns
        /// whatever is there, possibly null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Holds fields read from the wire whose tags this class does not declare, so they are
        /// written out again when the object is re-serialized.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    }
}
