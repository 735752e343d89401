/*
 * Defines protobuf-net message contracts for configuration and diagnostic data, each holding
 * optional scalars, nested messages and repeated lists under explicit field numbers that start at
 * 2. Optional scalars sit in nullable backing fields, so "never set" stays distinct from zero or
 * false. A Specified property together with ShouldSerialize and Reset methods, matched by naming
 * convention, lets the serializer skip unset scalars. Repeated members are get-only lists created
 * with the object, so deserialization appends into them. Every class implements IExtensible so
 * that fields it does not declare are kept through a read and write cycle.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Top-level bundle whose scalar is a timestamp, with the rest nested messages; four of its
    /// members share the Entries type from the request namespace and differ only by field number.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AppWideConfiguration")]
    internal class AppWideConfiguration : IExtensible
    {
        /// <summary>
        /// Nullable so absence survives a round trip; the public getter hides this by returning 0,
        /// so callers test applicationConfigurationTimestampSpecified to learn whether the field
        /// arrived.
        /// </summary>
        private long? _applicationConfigurationTimestamp;
        private DotNetErrorConfiguration _errorConfiguration;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsTransactionMonitoringService;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsBTExcludeConfiguration;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsCustomExitPointDefinitions;
        private ProtocolBufferDataGathererConfigs _dataGathererConfigurations;
        private InfoPointGathererConfigs _infoPointGathererConfigurations;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _tierVsServiceEndpointDefinitionsWrapper;

        /// <summary>
        /// TwosComplement writes a plain varint, so a negative timestamp costs ten bytes on the
        /// wire, unlike the ZigZag format.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"applicationConfigurationTimestamp", DataFormat = DataFormat.TwosComplement)]
        public long applicationConfigurationTimestamp
        {
            get { return _applicationConfigurationTimestamp ?? default(long); }
            set { _applicationConfigurationTimestamp = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool applicationConfigurationTimestampSpecified
        {
            get { return _applicationConfigurationTimestamp != null; }
            set
            {
                // Acts only when the requested state differs from the current one. Setting true
                // while the field is null stores the getter's result, which is 0, so the field
                // becomes present with value 0; setting false while it holds, say, 42 clears it to
                // null; setting true while it holds 42 leaves 42 alone.
                if (value == (_applicationConfigurationTimestamp == null))
                    _applicationConfigurationTimestamp = value ? applicationConfigurationTimestamp : (long?)null;
            }
        }

        /// <summary>
        /// protobuf-net finds ShouldSerialize plus the exact property name by reflection, which is
        /// why it may be private; renaming the property without renaming this method drops the
        /// check and writes the field even when unset.
        /// </summary>
        private bool ShouldSerializeapplicationConfigurationTimestamp()
        {
            return applicationConfigurationTimestampSpecified;
        }
        /// <summary>
        /// Found by the same naming convention; clearing through the Specified setter returns the
        /// field to the unset state instead of storing 0.
        /// </summary>
        private void ResetapplicationConfigurationTimestamp()
        {
            applicationConfigurationTimestampSpecified = false;
        }

        /// <summary>
        /// For reference-typed members null means absent, and a null value is left out of the
        /// output rather than written as an empty message.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"errorConfiguration", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public DotNetErrorConfiguration errorConfiguration
        {
            get { return _errorConfiguration; }
            set { _errorConfiguration = value; }
        }
        [DefaultValue(null)]
        [ProtoMember(4, IsRequired = false, Name = @"tierVsTransactionMonitoringService", DataFormat = DataFormat.Default)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsTransactionMonitoringService
        {
            get { return _tierVsTransactionMonitoringService; }
            set { _tierVsTransactionMonitoringService = value; }
        }
        [DefaultValue(null)]
        [ProtoMember(5, IsRequired = false, Name = @"tierVsBTExcludeConfiguration", DataFormat = DataFormat.Default)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsBTExcludeConfiguration
        {
            get { return _tierVsBTExcludeConfiguration; }
            set { _tierVsBTExcludeConfiguration = value; }
        }
        [ProtoMember(6, IsRequired = false, Name = @"tierVsCustomExitPointDefinitions", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsCustomExitPointDefinitions
        {
            get { return _tierVsCustomExitPointDefinitions; }
            set { _tierVsCustomExitPointDefinitions = value; }
        }
        [ProtoMember(7, IsRequired = false, Name = @"dataGathererConfigurations", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public ProtocolBufferDataGathererConfigs dataGathererConfigurations
        {
            get { return _dataGathererConfigurations; }
            set { _dataGathererConfigurations = value; }
        }
        [DefaultValue(null)]
        [ProtoMember(8, IsRequired = false, Name = @"infoPointGathererConfigurations", DataFormat = DataFormat.Default)]
        public InfoPointGathererConfigs infoPointGathererConfigurations
        {
            get { return _infoPointGathererConfigurations; }
            set { _infoPointGathererConfigurations = value; }
        }
        [DefaultValue(null)]
        [ProtoMember(9, IsRequired = false, Name = @"tierVsServiceEndpointDefinitionsWrapper", DataFormat = DataFormat.Default)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries tierVsServiceEndpointDefinitionsWrapper
        {
            get { return _tierVsServiceEndpointDefinitionsWrapper; }
            set { _tierVsServiceEndpointDefinitionsWrapper = value; }
        }
        /// <summary>
        /// Filled lazily: Extensible.GetExtensionObject creates the store only when createIfMissing
        /// is true, so a message with no unknown fields carries none.
        /// </summary>
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds an optional timestamp and one Entries map, following the same optional-scalar pattern
    /// as the other contracts here.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ApplicationDiagnosticDataInfo")]
    internal class ApplicationDiagnosticDataInfo : IExtensible
    {
        private long? _timestamp;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _aDDTypeVsExcludedIds;

        /// <summary>
        /// Same optional pattern as applicationConfigurationTimestamp: reads 0 when unset, and only
        /// timestampSpecified tells absence from a real 0.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set
            {
                if (value == (_timestamp == null))
                    _timestamp = value ? timestamp : (long?)null;
            }
        }

        private bool ShouldSerializetimestamp()
        {
            return timestampSpecified;
        }
        private void Resettimestamp()
        {
            timestampSpecified = false;
        }

        [ProtoMember(3, IsRequired = false, Name = @"aDDTypeVsExcludedIds", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries aDDTypeVsExcludedIds
        {
            get { return _aDDTypeVsExcludedIds; }
            set { _aDDTypeVsExcludedIds = value; }
        }
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Mixes nested messages, an optional flag and two repeated id lists; the lists are the members
    /// here that need no Specified handling, since an empty list already writes nothing.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BTConfiguration")]
    internal class BTConfiguration : IExtensible
    {
        /// <summary>
        /// Readonly and exposed without a setter, so deserialization adds to this same instance;
        /// merging data into an existing object appends ids instead of replacing them.
        /// </summary>
        private readonly List<long> _dataGathererIds = new List<long>();
        private SLA _sla;
        private SnapshotCollectionPolicy _policy;
        private BTRequestThresholds _requestThresholds;
        /// <summary>
        /// Nullable so an unsent flag reads as false yet is not written back out as an explicit
        /// false.
        /// </summary>
        private bool? _enabledForEUM;
        private readonly List<long> _asyncTransactionConfigIds = new List<long>();

        [ProtoMember(2, IsRequired = false, Name = @"sla", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public SLA sla
        {
            get { return _sla; }
            set { _sla = value; }
        }
        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"policy", DataFormat = DataFormat.Default)]
        public SnapshotCollectionPolicy policy
        {
            get { return _policy; }
            set { _policy = value; }
        }
        /// <summary>
        /// Not marked packed, so each id goes out as its own tagged varint; two ids, say 7 and 9,
        /// produce two field-4 entries.
        /// </summary>
        [ProtoMember(4, Name = @"dataGathererIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> dataGathererIds
        {
            get { return _dataGathererIds; }
        }
        [DefaultValue(null)]
        [ProtoMember(5, IsRequired = false, Name = @"requestThresholds", DataFormat = DataFormat.Default)]
        public BTRequestThresholds requestThresholds
        {
            get { return _requestThresholds; }
            set { _requestThresholds = value; }
        }
        /// <summary>
        /// Default data format encodes the bool as a varint 0 or 1.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"enabledForEUM", DataFormat = DataFormat.Default)]
        public bool enabledForEUM
        {
            get { return _enabledForEUM ?? default(bool); }
            set { _enabledForEUM = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool enabledForEUMSpecified
        {
            get { return _enabledForEUM != null; }
            set
            {
                // Setting enabledForEUMSpecified to true while the flag is null stores false,
                // since the getter falls back to default(bool); setting it to false discards any
                // stored value.
                if (value == (_enabledForEUM == null))
                    _enabledForEUM = value ? enabledForEUM : (bool?)null;
            }
        }

        private bool ShouldSerializeenabledForEUM()
        {
            return enabledForEUMSpecified;
        }
        private void ResetenabledForEUM()
        {
            enabledForEUMSpecified = false;
        }

        /// <summary>
        /// Behaves like dataGathererIds: unpacked, appended to on deserialize, and omitted entirely
        /// when empty.
        /// </summary>
        [ProtoMember(7, Name = @"asyncTransactionConfigIds", DataFormat = DataFormat.TwosComplement)]
        public List<long> asyncTransactionConfigIds
        {
            get { return _asyncTransactionConfigIds; }
        }
        /// <summary>
        /// Kept per instance, so unknown fields read into one BTConfiguration are written back only
        /// by that same object.
        /// </summary>
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs an optional timestamp with one Entries map; the configs field is absent when null,
    /// while the timestamp follows the Specified pattern.
    /// </summary>
    [Serializable, ProtoContract(Name = @"BTConfigurations")]
    internal class BTConfigurations : IExtensible
    {
        private long? _timestamp;
        private com.ralbevel.ee.rest.controller.proto.request.Entries _configs;

        /// <summary>
        /// Reads 0 when never set; a caller comparing timestamps should check timestampSpecified
        /// first so an absent value is not taken as the epoch.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set
            {
                if (value == (_timestamp == null))
                    _timestamp = value ? timestamp : (long?)null;
            }
        }

        private bool ShouldSerializetimestamp()
        {
            return timestampSpecified;
        }
        private void Resettimestamp()
        {
            timestampSpecified = false;
        }

        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"configs", DataFormat = DataFormat.Default)]
        public com.ralbevel.ee.rest.controller.proto.request.Entries configs
        {
            get { return _configs; }
            set { _configs = value; }
        }
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Carries one optional cache configuration next to any number of custom cache configurations,
    /// plus the shared optional timestamp.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CacheConfigurationInfo")]
    internal class CacheConfigurationInfo : IExtensible
    {
        /// <summary>
        /// Readonly list filled in place during deserialization, so an object reused across reads
        /// keeps entries from earlier reads.
        /// </summary>
        private readonly List<CustomCacheConfiguration> _customCacheConfigs = new List<CustomCacheConfiguration>();
        private long? _timestamp;
        private CacheConfiguration _cacheConfiguration;

        [ProtoMember(2, IsRequired = false, Name = @"timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set
            {
                if (value == (_timestamp == null))
                    _timestamp = value ? timestamp : (long?)null;
            }
        }

        private bool ShouldSerializetimestamp()
        {
            return timestampSpecified;
        }
        private void Resettimestamp()
        {
            timestampSpecified = false;
        }

        /// <summary>
        /// Null when the message did not include field 3; callers must handle that before reading
        /// its members.
        /// </summary>
        [DefaultValue(null)]
        [ProtoMember(3, IsRequired = false, Name = @"cacheConfiguration", DataFormat = DataFormat.Default)]
        public CacheConfiguration cacheConfiguration
        {
            get { return _cacheConfiguration; }
            set { _cacheConfiguration = value; }
        }
        /// <summary>
        /// Each element is written as its own length-delimited nested message under field 4; an
        /// empty list writes nothing and reads back as an empty list, never null.
        /// </summary>
        [ProtoMember(4, Name = @"customCacheConfigs", DataFormat = DataFormat.Default)]
        public List<CustomCacheConfiguration> customCacheConfigs
        {
            get { return _customCacheConfigs; }
        }
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Groups exit point definitions and backend discovery configs in two independent repeated
    /// fields with no link between their positions, plus the optional timestamp.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CustomExitPointDefinitons")]
    internal class CustomExitPointDefinitons : IExtensible
    {
        /// <summary>
        /// Both lists are created with the object and never replaced, so callers add and remove
        /// items through the getters rather than assigning a new list.
        /// </summary>
        private readonly List<CustomExitPointDefinition> _definitions = new List<CustomExitPointDefinition>();
        private readonly List<BackendDiscoveryConfig> _backendConfigs = new List<BackendDiscoveryConfig>();
        private long? _timestamp;

        [ProtoMember(2, IsRequired = false, Name = @"timestamp", DataFormat = DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool timestampSpecified
        {
            get { return _timestamp != null; }
            set
            {
                if (value == (_timestamp == null))
                    _timestamp = value ? timestamp : (long?)null;
            }
        }

        private bool ShouldSerializetimestamp()
        {
            return timestampSpecified;
        }
        private void Resettimestamp()
        {
            timestampSpecified = false;
        }

        [ProtoMember(3, Name = @"definitions", DataFormat = DataFormat.Default)]
        public List<CustomExitPointDefinition> definitions
        {
            get { return _definitions; }
        }
        /// <summary>
        /// Independent of definitions: either list may be empty while the other is filled, and the
        /// serializer imposes no matching counts between them.
        /// </summary>
        [ProtoMember(4, Name = @"backendConfigs", DataFormat = DataFormat.Default)]
        public List<BackendDiscoveryConfig> backendConfigs
        {
            get { return _backendConfigs; }
        }
        IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
