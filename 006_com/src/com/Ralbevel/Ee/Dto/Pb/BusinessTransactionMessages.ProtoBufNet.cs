/*
 * Defines protobuf-net message classes for a transaction record, a list wrapper of such records,
 * the record's configuration block and a custom match point definition. Each scalar field sits in
 * a nullable backing field, so an unset value can be told apart from 0, false or an empty string.
 * The public getter hides that difference by returning the default, while the matching Specified
 * flag and ShouldSerialize method decide whether the field is written. Nested messages link the
 * types: a transaction holds a configuration, and the list wraps transactions under field 2. Each
 * class also keeps an extension object, so unknown fields read from the wire are retained.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// The numbers in the ProtoMember attributes fix the wire layout, not the property names or
    /// their order. Changing a number breaks compatibility with data written earlier.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BusinessTransaction")]
    internal class BusinessTransaction : global::ProtoBuf.IExtensible
    {
        public BusinessTransaction() {}
        
        /// <summary>
        /// Nested message under field 1. When it is null the field is not written, and after
        /// reading it stays null unless the stream contained it.
        /// </summary>
        private ABusinessTransactionObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ABusinessTransactionObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// Null here means unset. The getter below turns that into an empty string, so callers can
        /// only tell the two apart through EntryPointTypeSpecified.
        /// </summary>
        private string _entryPointType;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string EntryPointType
        {
            get { return _entryPointType ?? ""; }
            set { _entryPointType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EntryPointTypeSpecified
        {
            get { return (_entryPointType != null); }
            set
            {
                // Setting the flag to the state it already has returns early, so an existing value
                // is never overwritten. For example, with _entryPointType "x", setting true leaves
                // "x". Turning it on from null stores the getter's result, an empty string, so ""
                // is then written; turning it off sets null.
                if (value != (_entryPointType == null)) return;
                _entryPointType = value ? this.EntryPointType : (string)null;
            }
        }
        /// <summary>
        /// ShouldSerialize and Reset follow the naming pattern that serializers and component-model
        /// tools look up by name. Serialization depends only on the value being non-null, so an
        /// explicitly set empty string is still written.
        /// </summary>
        private bool ShouldSerializeEntryPointType() { return EntryPointTypeSpecified; }
        private void ResetEntryPointType() { EntryPointTypeSpecified = false; }
        
        /// <summary>
        /// Same scheme as EntryPointType (unset reads as an empty string), on field 3.
        /// </summary>
        private string _internalName;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"internalName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string InternalName
        {
            get { return _internalName ?? ""; }
            set { _internalName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool InternalNameSpecified
        {
            get { return (_internalName != null); }
            set
            {
                if (value != (_internalName == null)) return;
                _internalName = value ? this.InternalName : (string)null;
            }
        }
        private bool ShouldSerializeInternalName() { return InternalNameSpecified; }
        private void ResetInternalName() { InternalNameSpecified = false; }
        
        /// <summary>
        /// TwosComplement writes the long as a plain varint, so a negative id takes the full ten
        /// bytes. The nullable backing lets an explicit 0 be sent rather than dropped.
        /// </summary>
        private long? _componentId;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"componentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ComponentId
        {
            get { return _componentId ?? default(long); }
            set { _componentId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ComponentIdSpecified
        {
            get { return _componentId != null; }
            set
            {
                // This test is written the other way round from the string flags but has the same
                // effect. It returns when the requested state already holds, and switching on from
                // null stores default(long), which is 0.
                if (value == (_componentId != null)) return;
                _componentId = value ? this.ComponentId : (long?)null;
            }
        }
        private bool ShouldSerializeComponentId() { return ComponentIdSpecified; }
        private void ResetComponentId() { ComponentIdSpecified = false; }
        
        private MatchCriteria _matchCriteria;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"matchCriteria", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MatchCriteria MatchCriteria
        {
            get { return _matchCriteria; }
            set { _matchCriteria = value; }
        }
        /// <summary>
        /// Repeated field created once and exposed without a setter, so it is never null. Callers
        /// add ids in place, and reading into an existing instance appends to whatever the list
        /// already holds. It is not marked packed, so each id goes on the wire as its own field 6
        /// entry.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _dataGathererConfigIds = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(6, Name=@"dataGathererConfigIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> DataGathererConfigIds
        {
            get { return _dataGathererConfigIds; }
        }
        

        /// <summary>
        /// Same nullable scheme as ComponentId. An unset CreatedOn reads as 0, so use
        /// CreatedOnSpecified to detect absence.
        /// </summary>
        private long? _createdOn;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"createdOn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long CreatedOn
        {
            get { return _createdOn ?? default(long); }
            set { _createdOn = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CreatedOnSpecified
        {
            get { return _createdOn != null; }
            set
            {
                if (value == (_createdOn != null)) return;
                _createdOn = value ? this.CreatedOn : (long?)null;
            }
        }
        private bool ShouldSerializeCreatedOn() { return CreatedOnSpecified; }
        private void ResetCreatedOn() { CreatedOnSpecified = false; }
        
        /// <summary>
        /// A bool set to false is still written, because the backing value is non-null; only null
        /// suppresses it. For example, after Background = false, BackgroundSpecified is true and
        /// field 8 carries false.
        /// </summary>
        private bool? _background;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Background
        {
            get { return _background ?? default(bool); }
            set { _background = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BackgroundSpecified
        {
            get { return _background != null; }
            set
            {
                if (value == (_background != null)) return;
                _background = value ? this.Background : (bool?)null;
            }
        }
        private bool ShouldSerializeBackground() { return BackgroundSpecified; }
        private void ResetBackground() { BackgroundSpecified = false; }
        
        /// <summary>
        /// Nested message of the configuration type declared below. It is null, and not written,
        /// until assigned.
        /// </summary>
        private BusinessTransactionConfiguration _configuration;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"configuration", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BusinessTransactionConfiguration Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }
        /// <summary>
        /// Field 10 follows the same present-or-null bool scheme as Background.
        /// </summary>
        private bool? _analyticsDataCollectionEnabled;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"analyticsDataCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AnalyticsDataCollectionEnabled
        {
            get { return _analyticsDataCollectionEnabled ?? default(bool); }
            set { _analyticsDataCollectionEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AnalyticsDataCollectionEnabledSpecified
        {
            get { return _analyticsDataCollectionEnabled != null; }
            set
            {
                if (value == (_analyticsDataCollectionEnabled != null)) return;
                _analyticsDataCollectionEnabled = value ? this.AnalyticsDataCollectionEnabled : (bool?)null;
            }
        }
        private bool ShouldSerializeAnalyticsDataCollectionEnabled() { return AnalyticsDataCollectionEnabledSpecified; }
        private void ResetAnalyticsDataCollectionEnabled() { AnalyticsDataCollectionEnabledSpecified = false; }
        
        /// <summary>
        /// Second repeated id list, field 11. It behaves like DataGathererConfigIds: modified in
        /// place, appended to on read, one entry per id.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _async2ConfigurationIds = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(11, Name=@"async2ConfigurationIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> Async2ConfigurationIds
        {
            get { return _async2ConfigurationIds; }
        }
        
        /// <summary>
        /// Holds fields read from the wire whose numbers this class does not declare, so they are
        /// kept and written back when the object is serialized again. GetExtensionObject creates
        /// the store only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  /// <summary>
  /// Wrapper message whose only member uses field number 2. The other side must use the same
  /// number, or the items will not be found.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BusinessTransactionList")]
    internal class BusinessTransactionList : global::ProtoBuf.IExtensible
    {
        public BusinessTransactionList() {}
        
        /// <summary>
        /// Each transaction is written as a length-delimited nested message under field 2. The list
        /// starts empty and cannot be replaced, only filled.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BusinessTransaction> _businesstransactionList = new global::System.Collections.Generic.List<BusinessTransaction>();
        [global::ProtoBuf.ProtoMember(2, Name=@"businesstransactionList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BusinessTransaction> BusinesstransactionList
        {
            get { return _businesstransactionList; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Groups three optional nested messages with no scalar defaults, so each one is either present
    /// or null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BusinessTransactionConfiguration")]
    internal class BusinessTransactionConfiguration : global::ProtoBuf.IExtensible
    {
        public BusinessTransactionConfiguration() {}
        
        private APersistentObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        private SnapshotCollectionPolicy _snapshotCollectionPolicy;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"snapshotCollectionPolicy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SnapshotCollectionPolicy SnapshotCollectionPolicy
        {
            get { return _snapshotCollectionPolicy; }
            set { _snapshotCollectionPolicy = value; }
        }
        private BTRequestThresholds _requestThresholds;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"requestThresholds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BTRequestThresholds RequestThresholds
        {
            get { return _requestThresholds; }
            set { _requestThresholds = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Field numbers here run 1, 2, 4, 5, 6. No member uses 3, so a field 3 in incoming data goes
    /// to the extension object rather than to a property.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CustomMatchPointDefinition")]
    internal class CustomMatchPointDefinition : global::ProtoBuf.IExtensible
    {
        public CustomMatchPointDefinition() {}
        
        private AAppComponentConfigObject _parent;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public AAppComponentConfigObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        /// <summary>
        /// An absent name reads as an empty string; BusinessTransactionNameSpecified tells that
        /// apart from an explicit "".
        /// </summary>
        private string _businessTransactionName;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"businessTransactionName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string BusinessTransactionName
        {
            get { return _businessTransactionName ?? ""; }
            set { _businessTransactionName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BusinessTransactionNameSpecified
        {
            get { return (_businessTransactionName != null); }
            set
            {
                // With the field null, setting true passes this check, because true equals (null
                // == null), and then stores "". Setting false on a null field returns without any
                // change.
                if (value != (_businessTransactionName == null)) return;
                _businessTransactionName = value ? this.BusinessTransactionName : (string)null;
            }
        }
        private bool ShouldSerializeBusinessTransactionName() { return BusinessTransactionNameSpecified; }
        private void ResetBusinessTransactionName() { BusinessTransactionNameSpecified = false; }
        
        private string _entryPointType;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string EntryPointType
        {
            get { return _entryPointType ?? ""; }
            set { _entryPointType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EntryPointTypeSpecified
        {
            get { return (_entryPointType != null); }
            set
            {
                if (value != (_entryPointType == null)) return;
                _entryPointType = value ? this.EntryPointType : (string)null;
            }
        }
        private bool ShouldSerializeEntryPointType() { return EntryPointTypeSpecified; }
        private void ResetEntryPointType() { EntryPointTypeSpecified = false; }
        
        private bool? _background;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Background
        {
            get { return _background ?? default(bool); }
            set { _background = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool BackgroundSpecified
        {
            get { return _background != null; }
            set
            {
                if (value == (_background != null)) return;
                _background = value ? this.Background : (bool?)null;
            }
        }
        private bool ShouldSerializeBackground() { return BackgroundSpecified; }
        private void ResetBackground() { BackgroundSpecified = false; }
        
        /// <summary>
        /// An explicit Enabled = false is written. A reader that receives no field 6 also sees
        /// Enabled as false, but EnabledSpecified as false.
        /// </summary>
        private bool? _enabled;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool Enabled
        {
            get { return _enabled ?? default(bool); }
            set { _enabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool EnabledSpecified
        {
            get { return _enabled != null; }
            set
            {
                if (value == (_enabled != null)) return;
                _enabled = value ? this.Enabled : (bool?)null;
            }
        }
        private bool ShouldSerializeEnabled() { return EnabledSpecified; }
        private void ResetEnabled() { EnabledSpecified = false; }
        /// <summary>
        /// Per-instance store for unknown fields, used the same way as in the other classes.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
