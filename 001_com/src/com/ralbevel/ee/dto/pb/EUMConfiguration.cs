/*
 * Declares three protobuf-net message contracts whose property values are carried between runtime
 * and wire. EUMConfiguration holds settings for a JavaScript-injection feature: flags, URLs, a
 * template, tier IDs, and include/exclude servlet rules. InfoPointGathererConfig pairs a method
 * definition with a list of InfoPointMetricDefinition entries, and each entry names a metric ID, a
 * rollup type and a data gatherer. Scalar fields sit in nullable backing fields, so "never set"
 * stays distinct from a default value. Each class keeps an extension object so that unrecognised
 * wire fields survive a read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
/// <summary>
/// [Serializable] admits binary formatters, and ProtoContract fixes the contract name used by
/// protobuf-net; the ProtoMember tag numbers below define the wire format and must not be
/// renumbered.
/// </summary>
[Serializable, ProtoContract(Name=@"EUMConfiguration")]
internal class EUMConfiguration : global::ProtoBuf.IExtensible
{
      /// <summary>
      /// A reference-typed member; it stays null until assigned or read from the wire.
      /// </summary>
      private APersistentObject _parent;
      /// <summary>
      /// Nullable backing fields record whether a value was ever set: null means absent on the
      /// wire, while the public getters below report a default instead.
      /// </summary>
      private bool? _enabled;
    private string _injectedJSTemplate;
    private string _externalJSFetchURL;
    private string _heartBeatURL;
    private bool? _automatic;
    private bool? _manual;
    private string _eumCloudApplicationKey;
    private string _eumBeaconUrl;
    private string _eumJSUrl;
    /// <summary>
    /// Repeated fields are readonly and pre-created, so callers and protobuf-net add to the same
    /// list instead of replacing it, and the property is never null.
    /// </summary>
    private readonly List<long> _targetTierIDs = new List<long>();
    private readonly List<ServletMatchRule> _excludeRules = new List<ServletMatchRule>();
    private readonly List<ServletMatchRule> _includeRules = new List<ServletMatchRule>();
    private string _frameworksToEnableAttributeInjection;
    private bool? _mobileEnabled;

    /// <summary>
    /// DefaultValue(null) tells the serializer a null parent equals the default, so it writes
    /// nothing for it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public APersistentObject parent
    {
        get { return _parent; }
        set { _parent = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool enabled
    {
        // Unset and explicitly false both read as false here; use enabledSpecified to tell them
        // apart.
        get { return _enabled ?? false; }
        set { _enabled = value; }
    }

    [Browsable(false), XmlIgnore]
    public bool enabledSpecified
    {
       get{ return _enabled != null; }
       set
       {
           // Acts only when the request changes state: from unset, setting true stores the
           // getter's default (false), making the field present; from set, setting false clears it
           // to null. Any other combination leaves the field as it is.
           if(value == (_enabled==null)) _enabled = value ? enabled : (bool?)null;
       }
    }
    /// <summary>
    /// protobuf-net and System.ComponentModel recognise the ShouldSerialize and Reset name
    /// patterns; here they skip unset fields when writing and reset by clearing the field to null.
    /// </summary>
    private bool ShouldSerializeenabled() { return enabledSpecified; }
    private void Resetenabled() { enabledSpecified = false; }
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"injectedJSTemplate", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string injectedJSTemplate
    {
        // A null backing string reads as "", so an empty string and an absent field look the same
        // through this getter.
        get { return _injectedJSTemplate ?? ""; }
        set { _injectedJSTemplate = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool injectedJSTemplateSpecified
    {
        get { return _injectedJSTemplate != null; }
        // Example: with _injectedJSTemplate null, setting true stores "" (the getter's fallback),
        // so the field then serializes as an empty string; setting false later nulls it again.
        set { if(value == (_injectedJSTemplate==null)) _injectedJSTemplate = value ? injectedJSTemplate : null; }
    }
    private bool ShouldSerializeinjectedJSTemplate() { return injectedJSTemplateSpecified; }
    private void ResetinjectedJSTemplate() { injectedJSTemplateSpecified = false; }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"externalJSFetchURL", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string externalJSFetchURL
    {
        get { return _externalJSFetchURL ?? ""; }
        set { _externalJSFetchURL = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool externalJSFetchURLSpecified
    {
        get { return _externalJSFetchURL != null; }
        set { if(value == (_externalJSFetchURL==null)) _externalJSFetchURL = value ? externalJSFetchURL : null; }
    }
    private bool ShouldSerializeexternalJSFetchURL() { return externalJSFetchURLSpecified; }
    private void ResetexternalJSFetchURL() { externalJSFetchURLSpecified = false; }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"heartBeatURL", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string heartBeatURL
    {
        get { return _heartBeatURL ?? ""; }
        set { _heartBeatURL = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool heartBeatURLSpecified
    {
        get { return _heartBeatURL != null; }
        set { if(value == (_heartBeatURL==null)) _heartBeatURL = value ? heartBeatURL : null; }
    }
    private bool ShouldSerializeheartBeatURL() { return heartBeatURLSpecified; }
    private void ResetheartBeatURL() { heartBeatURLSpecified = false; }
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"automatic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool automatic
    {
        get { return _automatic ?? false; }
        set { _automatic = value; }
    }

    [Browsable(false), XmlIgnore]
    public bool automaticSpecified
    {
       get{ return _automatic != null; }
       set
       {
           // Same toggle as enabledSpecified: a no-op unless it flips presence, and switching on
           // stores false.
           if(value == (_automatic==null)) _automatic = value ? automatic : (bool?)null;
       }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"manual", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool manual
    {
        get { return _manual ?? false; }
        set { _manual = value; }
    }

    [Browsable(false), XmlIgnore]
    public bool manualSpecified
    {
       get{ return _manual != null; }
       set
       {
           if(value == (_manual==null)) _manual = value ? manual : (bool?)null;
       }
    }
    private bool ShouldSerializemanual() { return manualSpecified; }
    private void Resetmanual() { manualSpecified = false; }
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"eumCloudApplicationKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string eumCloudApplicationKey
    {
        // The key reads as "" when unset; check eumCloudApplicationKeySpecified before treating ""
        // as a real value.
        get { return _eumCloudApplicationKey ?? ""; }
        set { _eumCloudApplicationKey = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool eumCloudApplicationKeySpecified
    {
        get { return _eumCloudApplicationKey != null; }
        set { if(value == (_eumCloudApplicationKey==null)) _eumCloudApplicationKey = value ? eumCloudApplicationKey : null; }
    }
    private bool ShouldSerializeeumCloudApplicationKey() { return eumCloudApplicationKeySpecified; }
    private void ReseteumCloudApplicationKey() { eumCloudApplicationKeySpecified = false; }
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"eumBeaconUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string eumBeaconUrl
    {
        get { return _eumBeaconUrl ?? ""; }
        set { _eumBeaconUrl = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool eumBeaconUrlSpecified
    {
        get { return _eumBeaconUrl != null; }
        set { if(value == (_eumBeaconUrl==null)) _eumBeaconUrl = value ? eumBeaconUrl : null; }
    }
    private void ReseteumBeaconUrl() { eumBeaconUrlSpecified = false; }
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"eumJSUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string eumJSUrl
    {
        get { return _eumJSUrl ?? ""; }
        set { _eumJSUrl = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool eumJSUrlSpecified
    {
        get { return _eumJSUrl != null; }
        set { if(value == (_eumJSUrl==null)) _eumJSUrl = value ? eumJSUrl : null; }
    }
    private bool ShouldSerializeeumJSUrl() { return eumJSUrlSpecified; }
    private void ReseteumJSUrl() { eumJSUrlSpecified = false; }
    /// <summary>
    /// TwosComplement writes each long as a plain varint, not ZigZag, so negative tier IDs take ten
    /// bytes each on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, Name=@"targetTierIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public List<long> targetTierIDs
    {
        get { return _targetTierIDs; }
    }

    /// <summary>
    /// Each rule is written as a nested ServletMatchRule message under tag 12; deserialising
    /// appends to the existing list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(12, Name=@"excludeRules", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ServletMatchRule> excludeRules
    {
        get { return _excludeRules; }
    }

    [global::ProtoBuf.ProtoMember(13, Name=@"includeRules", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<ServletMatchRule> includeRules
    {
        get { return _includeRules; }
    }

    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"frameworksToEnableAttributeInjection", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string frameworksToEnableAttributeInjection
    {
        // Like the other strings, this reads as "" when unset; its content format is not
        // interpreted here.
        get { return _frameworksToEnableAttributeInjection ?? ""; }
        set { _frameworksToEnableAttributeInjection = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool frameworksToEnableAttributeInjectionSpecified
    {
        get { return _frameworksToEnableAttributeInjection != null; }
        set { if(value == (_frameworksToEnableAttributeInjection==null)) _frameworksToEnableAttributeInjection = value ? frameworksToEnableAttributeInjection : null; }
    }
    private bool ShouldSerializeframeworksToEnableAttributeInjection() { return frameworksToEnableAttributeInjectionSpecified; }
    private void ResetframeworksToEnableAttributeInjection() { frameworksToEnableAttributeInjectionSpecified = false; }
    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"mobileEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool mobileEnabled
    {
        get { return _mobileEnabled ?? false; }
        set { _mobileEnabled = value; }
    }

    [Browsable(false), XmlIgnore]
    public bool mobileEnabledSpecified
    {
       get{ return _mobileEnabled != null; }
       set
       {
           // Switching this flag's presence on stores false, not true; assign mobileEnabled
           // directly to enable it.
           if(value == (_mobileEnabled==null)) _mobileEnabled = value ? mobileEnabled : (bool?)null;
       }
    }
    /// <summary>
    /// Holds fields read from the wire that match no tag above, so re-serialising the object writes
    /// them back.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Delegates to Extensible.GetExtensionObject, which creates the store lazily when
    /// createIfMissing is true and otherwise may return null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

}
/// <summary>
/// Binds one method definition to any number of metric definitions, all carried as nested messages.
/// </summary>
[Serializable, ProtoContract(Name=@"InfoPointGathererConfig")]
internal class InfoPointGathererConfig : global::ProtoBuf.IExtensible
{
    /// <summary>
    /// Unlike EUMConfiguration, the parent here is typed AAppConfigObject.
    /// </summary>
    private AAppConfigObject _parent;
    private POJOMethodDefinition _methodDefinition;
    private readonly List<InfoPointMetricDefinition> _metricDefinitions = new List<InfoPointMetricDefinition>();

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public AAppConfigObject parent
    {
        get { return _parent; }
        set { _parent = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"methodDefinition", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public POJOMethodDefinition methodDefinition
    {
        get { return _methodDefinition; }
        set { _methodDefinition = value; }
    }

    /// <summary>
    /// Getter-only, pre-created list: deserialised entries are appended, and an empty list writes
    /// nothing for tag 3.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name = @"metricDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<InfoPointMetricDefinition> metricDefinitions
    {
        get { return _metricDefinitions; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) =>
        global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
}

/// <summary>
/// Describes one metric: its parent, how its data is gathered, its numeric ID and its time-rollup
/// type.
/// </summary>
[Serializable, ProtoContract(Name=@"InfoPointMetricDefinition")]
internal class InfoPointMetricDefinition : global::ProtoBuf.IExtensible
{
    private AConfigObject _parent;
    private MethodInvocationDataGathererConfig _methodDataGathererConfig;
    /// <summary>
    /// Null means no metric ID was given; the public getter reports 0 in that case.
    /// </summary>
    private long? _metricId;
    private string _metricTimeRollupType;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public AConfigObject parent
    {
        get { return _parent; }
        set { _parent = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"methodDataGathererConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [DefaultValue(null)]
    public MethodInvocationDataGathererConfig methodDataGathererConfig
    {
        get { return _methodDataGathererConfig; }
        set { _methodDataGathererConfig = value; }
    }

    /// <summary>
    /// Plain varint encoding, as with targetTierIDs, so a negative metricId costs ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"metricId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long metricId
    {
        get { return _metricId ?? 0; }
        set { _metricId = value; }
    }

    [Browsable(false), XmlIgnore]
    public bool metricIdSpecified
    {
       get{ return _metricId != null; }
       set
       {
           // Example: with _metricId null, metricIdSpecified = true stores 0; it then serializes
           // as an explicit 0 rather than being omitted.
           if(value == (_metricId==null)) _metricId = value ? metricId : (long?)null;
       }
    }
    private bool ShouldSerializemetricId() { return metricIdSpecified; }
    private void ResetmetricId() { metricIdSpecified = false; }
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"metricTimeRollupType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string metricTimeRollupType
    {
        // An unset rollup type reads as ""; the accepted values are not checked here.
        get { return _metricTimeRollupType ?? ""; }
        set { _metricTimeRollupType = value; }
    }
    [Browsable(false), XmlIgnore]
    public bool metricTimeRollupTypeSpecified
    {
        get { return _metricTimeRollupType != null; }
        set { if(value == (_metricTimeRollupType==null)) _metricTimeRollupType = value ? metricTimeRollupType : null; }
    }
    private bool ShouldSerializemetricTimeRollupType() { return metricTimeRollupTypeSpecified; }
    private void ResetmetricTimeRollupType() { metricTimeRollupTypeSpecified = false; }
    /// <summary>
    /// Same unknown-field store as in the other two classes, kept per instance.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

}
}
