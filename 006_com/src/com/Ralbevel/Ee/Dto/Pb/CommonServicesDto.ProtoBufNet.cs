/*
 * Defines protobuf-net message contracts for a transaction snapshot and for a family of
 * configuration objects. Each class builds its "base" data by composition: field 1, named parent,
 * holds the enclosing object (for example ASubHierarchicalConfigObject → AHierarchicalConfigObject
 * → APersistentObject) instead of inheriting from it. Optional scalars and strings are kept in
 * nullable or reference fields so that null means "not present". Public getters hide that by
 * returning a fallback value, and the paired Has properties expose and control presence. Every
 * class implements IExtensible so protobuf-net has a place to keep fields it does not recognise.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Xml;
    
    /// <summary>
    /// Message with no field 1: its tags start at 2, so tag 1 stays free and must not be reused for
    /// a different meaning without breaking existing encoded data.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TransactionSnapshotData")]
    internal class TransactionSnapshotData : global::ProtoBuf.IExtensible
    {
        private CallGraph _callGraph;
        private CallerStack _callerStack;
        /// <summary>
        /// Null means the field was never set or read; the public getter turns null into false, so
        /// only HasIsCompressed can tell "absent" from "false".
        /// </summary>
        private bool? _isCompressed;
        /// <summary>
        /// Payload bytes. The getter hands out this same array instance, so changes made by a
        /// caller are seen by this object too.
        /// </summary>
        private byte[] _compressedData;
        /// <summary>
        /// Presumably the length before compression; null means absent, and the getter reports
        /// absent as 0.
        /// </summary>
        private int? _originalLength;
        /// <summary>
        /// Storage managed by protobuf-net's Extensible helper for fields that do not match any
        /// declared ProtoMember tag.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
    
        public TransactionSnapshotData() {}
    
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"callGraph", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(CallGraph))]
        public CallGraph CallGraph
        {
            get { return _callGraph; }
            set { _callGraph = value; }
        }
    
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"callerStack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(CallerStack))]
        public CallerStack CallerStack
        {
            get { return _callerStack; }
            set { _callerStack = value; }
        }
    
        /// <summary>
        /// The tag number, not the property name, identifies this value on the wire; renumbering
        /// any ProtoMember breaks reading of previously written data.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isCompressed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool IsCompressed
        {
            // Example: a fresh instance has _isCompressed null, so this returns false while
            // HasIsCompressed is false.
            get { return _isCompressed ?? default(bool); }
            set { _isCompressed = value; }
        }
    
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"compressedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] CompressedData
        {
            // Both branches return the field, so this is a plain pass-through and null stays null.
            get { return _compressedData == null ? null : _compressedData; }
            set { _compressedData = value; }
        }
        
    
        /// <summary>
        /// TwosComplement writes the int as an ordinary varint, so negative values take the full
        /// ten-byte encoding, while small positive lengths stay short.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"originalLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OriginalLength
        {
            get { return _originalLength ?? default(int); }
            set { _originalLength = value; }
        }
    
    
    
    
        /// <summary>
        /// Hidden from property grids and from XmlSerializer because it only describes presence,
        /// not data.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasIsCompressed
        {
            get { return _isCompressed != null; }
            // The assignment runs only when the request changes presence. Example: with
            // _isCompressed null, setting true stores IsCompressed (false), making it present;
            // setting true again does nothing; setting false then resets it to null.
            set { if (value == (_isCompressed== null)) _isCompressed = value ? IsCompressed : (bool?)null; }
        }
        
    
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasCompressedData
        {
            get { return _compressedData != null; }
            // Setting false on present data drops the array reference. Setting true when it is
            // null stores the current CompressedData value.
            set { if (value == (_compressedData == null)) _compressedData = value ? CompressedData : null; }
        }
        /// <summary>
        /// Private wrappers that read or clear presence through HasCompressedData, so they follow
        /// the same toggle rules.
        /// </summary>
        private bool GetHasCompressedData() { return this.HasCompressedData; }
        private void ClearCompressedData() { this.HasCompressedData = false; }
    
    
    
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasOriginalLength
        {
            get { return _originalLength != null; }
            // Same toggle as HasIsCompressed. Example: with the field null, setting true stores 0
            // (the OriginalLength fallback), and setting false later returns it to null.
            set { if (value == (_originalLength== null)) _originalLength = value ? OriginalLength : (int?)null; }
        }
        private bool GetHasOriginalLength() { return this.HasOriginalLength; }
        private void ClearOriginalLength() { this.HasOriginalLength = false; }
        
        /// <summary>
        /// Explicit interface implementation; Extensible.GetExtensionObject creates the extension
        /// store on first use only when createIfMissing is true, and otherwise may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Config object that pairs its parent config data with a single SLA sub-message; it has no
    /// optional scalar fields, so there are no Has properties.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ABusinessTransactionObject")]
    internal class ABusinessTransactionObject : global::ProtoBuf.IExtensible
    {
        private AAppConfigObject _parent;
        private SLA _sla;
        private global::ProtoBuf.IExtension extensionObject;
    
        public ABusinessTransactionObject() {}
        
    
            
        /// <summary>
        /// A default of null on a message-typed member means an unset parent is simply left out
        /// when serialising.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(AAppConfigObject))]
        public AAppConfigObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
      
            
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sla", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(SLA))]
        public SLA Sla
        {
            get { return _sla; }
            set { _sla = value; }
        }
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Config flags held as nullable bools so each flag can be told apart as "absent" or
    /// "explicitly false".
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ADataGathererConfig")]
    internal class ADataGathererConfig : global::ProtoBuf.IExtensible
    {
        private AAppConfigObject _parent;
        /// <summary>
        /// These three flags share one pattern: null backing field, a getter that falls back to
        /// false, a Has property for presence, and private Get/Clear wrappers.
        /// </summary>
        private bool? _attachToNewDiscoveredBTs;
        private bool? _enabledForApm;
        private bool? _enabledForAnalytics;
        private global::ProtoBuf.IExtension extensionObject;
        
        public ADataGathererConfig() {}
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(AAppConfigObject))]
        public AAppConfigObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attachToNewDiscoveredBTs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AttachToNewDiscoveredBTs
        {
            // Uses the literal false instead of default(bool); the result is the same.
            get { return _attachToNewDiscoveredBTs ?? false; }
            set { _attachToNewDiscoveredBTs = value; }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasAttachToNewDiscoveredBTs
        {
            get { return _attachToNewDiscoveredBTs != null; }
            // Example: with the flag null, setting HasAttachToNewDiscoveredBTs = true stores
            // false; AttachToNewDiscoveredBTs then still reads false, but presence is now true.
            set { if (value == (_attachToNewDiscoveredBTs== null)) _attachToNewDiscoveredBTs = value ? AttachToNewDiscoveredBTs : (bool?)null; }
        }
        /// <summary>
        /// Thin private wrappers around HasAttachToNewDiscoveredBTs; clearing sets it to false,
        /// which nulls the field only when it is present.
        /// </summary>
        private bool GetHasAttachToNewDiscoveredBTs() { return this.HasAttachToNewDiscoveredBTs; }
        private void ClearAttachToNewDiscoveredBTs() { this.HasAttachToNewDiscoveredBTs = false; }
        
        /// <summary>
        /// Assigning EnabledForApm, even to false, always marks it present, because the setter
        /// stores a non-null bool?.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"enabledForApm", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool EnabledForApm
        {
            get { return _enabledForApm ?? false; }
            set { _enabledForApm = value; }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasEnabledForApm
        {
            get { return _enabledForApm != null; }
            set { if (value == (_enabledForApm== null)) _enabledForApm = value ? EnabledForApm : (bool?)null; }
        }
        private bool GetHasEnabledForApm() { return this.HasEnabledForApm; }
        private void ClearEnabledForApm() { this.HasEnabledForApm = false; }
        
        /// <summary>
        /// Tag 4 follows tags 2 and 3 within this contract; tags only need to be unique inside one
        /// class.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"enabledForAnalytics", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool EnabledForAnalytics
        {
            get { return _enabledForAnalytics ?? false; }
            set { _enabledForAnalytics = value; }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasEnabledForAnalytics
        {
            get { return _enabledForAnalytics != null; }
            set { if (value == (_enabledForAnalytics== null)) _enabledForAnalytics = value ? EnabledForAnalytics : (bool?)null; }
        }
        private bool GetHasEnabledForAnalytics() { return this.HasEnabledForAnalytics; }
        private void ClearEnabledForAnalytics() { this.HasEnabledForAnalytics = false; }
        
        /// <summary>
        /// Same extension-store hookup as the other contracts; each instance keeps its own
        /// extensionObject.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    
    }

    /// <summary>
    /// This lets you tie a config object to a particular agent context.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AHierarchicalConfigObject")]
    internal class AHierarchicalConfigObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Parent here is APersistentObject, one level deeper than the config classes that use
        /// AAppConfigObject as their parent.
        /// </summary>
        private APersistentObject _parent;
        private EntityDefinition _attachedEntity;
        private string _agentType;
        private global::ProtoBuf.IExtension extensionObject;
        public AHierarchicalConfigObject() {}
        
            
        /// <summary>
        /// Tag 1 is the composed base object, matching the parent convention used by the other
        /// classes here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(APersistentObject))]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
      
            
    
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"attachedEntity", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(EntityDefinition))]
        public EntityDefinition AttachedEntity
        {
            get { return _attachedEntity; }
            set { _attachedEntity = value; }
        }
            
        /// <summary>
        /// AgentType has no setter on its Has property, so presence can only be cleared by
        /// assigning null to AgentType.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"agentType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AgentType
        {
            // When _agentType is null, the getter returns the result of this yi.l call instead, so
            // reading AgentType never shows absence; check HasAgentType for that.
            get { return _agentType ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255314, '2', 4); }
            set { _agentType = value; }
        }
    
        /// <summary>
        /// Read-only presence check: true exactly when a non-null string has been assigned or
        /// deserialised.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasAgentType
        {
            get { return _agentType != null; }
        }
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    

    /// <summary>
    /// Sub class of config objects
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ASubHierarchicalConfigObject")]
    internal class ASubHierarchicalConfigObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Builds on AHierarchicalConfigObject by composition, so an instance reaches
        /// APersistentObject through Parent.Parent.
        /// </summary>
        private AHierarchicalConfigObject _parent;
        private string _name;
        private global::ProtoBuf.IExtension extensionObject;
        
        public ASubHierarchicalConfigObject() {}

        /// <summary>
        /// Parent is null unless set or read from the wire; code walking the chain must check for
        /// null at each level.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(AHierarchicalConfigObject))]
        public AHierarchicalConfigObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            // Null _name falls back to a yi.l call whose arguments differ from the AgentType one;
            // HasName is the only reliable test for absence.
            get { return _name ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, 'U', 2); }
            set { _name = value; }
        }

        /// <summary>
        /// Like HasAgentType, this has no setter, so assigning null to Name is the way to mark it
        /// absent.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasName
        {
            get { return _name != null; }
        }
            
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// These parameters specify what qualifies to be a slow transaction. 
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BTRequestThresholds")]
    internal class BTRequestThresholds : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Every member is a nested message, so each threshold is either a full RequestThreshold or
        /// null; there are no scalar defaults to fall back on.
        /// </summary>
        private RequestThreshold _startingNodeSlowThreshold;
        private RequestThreshold _startingNodeExtremelySlowThreshold;
        private RequestThreshold _exitCallSlowThreshold;
        private RequestThreshold _continuingSegmentSlowThreshold;
        private StallConfiguration _stallConfig;
        private PercentileConfiguration _percentileConfig;
        private global::ProtoBuf.IExtension extensionObject;
    
        public BTRequestThresholds() {}
    
        /// <summary>
        /// Tags start at 2 here as well, so tag 1 is unused in this contract.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"startingNodeSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(RequestThreshold))]
        public RequestThreshold StartingNodeSlowThreshold
        {
            get { return _startingNodeSlowThreshold; }
            set { _startingNodeSlowThreshold = value; }
        }
    
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"startingNodeExtremelySlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(RequestThreshold))]
        public RequestThreshold StartingNodeExtremelySlowThreshold
        {
            get { return _startingNodeExtremelySlowThreshold; }
            set { _startingNodeExtremelySlowThreshold = value; }
        }
    
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"exitCallSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(RequestThreshold))]
        public RequestThreshold ExitCallSlowThreshold
        {
            get { return _exitCallSlowThreshold; }
            set { _exitCallSlowThreshold = value; }
        }
    
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"continuingSegmentSlowThreshold", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(RequestThreshold))]
        public RequestThreshold ContinuingSegmentSlowThreshold
        {
            get { return _continuingSegmentSlowThreshold; }
            set { _continuingSegmentSlowThreshold = value; }
        }
    
        /// <summary>
        /// Stall and percentile settings travel in the same message as the slow thresholds, so one
        /// deserialised BTRequestThresholds carries all of them together.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"stallConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(StallConfiguration))]
        public StallConfiguration StallConfig
        {
            get { return _stallConfig; }
            set { _stallConfig = value; }
        }
    
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"percentileConfig", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(PercentileConfiguration))]
        public PercentileConfiguration PercentileConfig
        {
            get { return _percentileConfig; }
            set { _percentileConfig = value; }
        }
        
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A condition to determine if an exit point should be discovered as a backend
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BackendDiscoveryCondition")]
    internal class BackendDiscoveryCondition : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Condition object: a named identity paired with a StringMatch, attached to a persistent
        /// parent.
        /// </summary>
        private APersistentObject _parent;
        private string _identityName;
        private StringMatch _match;
        private global::ProtoBuf.IExtension extensionObject;
        
        public BackendDiscoveryCondition() {}

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(APersistentObject))]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"identityName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string IdentityName
        {
            // When unset, the getter returns the result of this yi.l call; this call uses the same
            // numeric argument as the Name fallback but a different character argument.
            get { return _identityName ?? global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, '¡', 2); }
            set { _identityName = value; }
        }
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasIdentityName
        {
            get { return _identityName != null; }
            // Setting true while unset stores the fallback from the IdentityName getter, so the
            // field becomes present with that value; setting false while present resets it to
            // null.
            set { if (value == (_identityName== null)) _identityName = value ? IdentityName : null;  }
        }
        /// <summary>
        /// Private wrappers; ClearIdentityName goes through the Has setter, so it has no effect
        /// when the name is already null.
        /// </summary>
        private bool GetHasIdentityName() { return this.HasIdentityName; }
        private void ClearIdentityName() { this.HasIdentityName = false; }
        
        /// <summary>
        /// Match can be null independently of IdentityName; a reader cannot assume one is set
        /// because the other is.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"match", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(StringMatch))]
        public StringMatch Match
        {
            get { return _match; }
            set { _match = value; }
        }
        
        /// <summary>
        /// Gives protobuf-net a per-instance store for unrecognised fields, as in every other
        /// contract here.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
