/*
 * Holds an account's feature switches, limits, trial dates, timestamp and edition as a
 * protobuf-net message contract using field numbers 1 and 3 through 37. Each scalar sits in a
 * nullable backing field, so the object can tell an unset value from an explicit 0 or false. The
 * public property reads the value, or the type default when unset. The Specified property reports
 * presence. The private ShouldSerialize and Reset methods, found by name, let protobuf-net and
 * component-model tools ask whether to write a member and how to clear it. On reading, the
 * serializer assigns through the setters, which mark fields present, and fields with no matching
 * member are kept in the extension object.
 */
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Serializable exposes the fields to runtime serialization, and ProtoContract names the
    /// message "AccountProfile". The class implements IExtensible, so wire fields that match no
    /// ProtoMember here are still kept with the object.
    /// </summary>
    [System.Serializable, ProtoContract(Name="AccountProfile")]
    internal class AccountProfile : ProtoBuf.IExtensible
    {
    
        /// <summary>
        /// Every scalar backing field is nullable. Null means the value was never assigned or read
        /// from the wire, and this is how the Specified and ShouldSerialize members tell an
        /// explicit 0 or false from an absent one.
        /// </summary>
        private int? _dataRetentionInMinutes;
        /// <summary>
        /// This list is readonly and created with the object, so AgentTypesSupported is never null
        /// and the serializer fills this same instance rather than replacing it.
        /// </summary>
        private readonly List<string> _agentTypesSupported = new List<string>();
        private bool? _automationEnabled;
        private bool? _azureAutoScalingEnabled;
        private bool? _systemsPanelEnabled;
        private bool? _memoryMonitoringEnabled;
        /// <summary>
        /// The two trial dates are raw 64-bit numbers, and this class applies no conversion or
        /// range check to them.
        /// </summary>
        private long? _startDateOfTrial;
        private long? _endDateOfTrial;
        private int? _businessTransactionLimit;
        private int? _nodeLimit;
        private bool? _transactionCorrelationEnabled;
        private bool? _snapshotsEnabled;
        private bool? _snapshotsWithFullCallGraphsEnabled;
        private bool? _automaticSnapshotsForSlowAndErrorRequestsEnabled;
        private bool? _sqlDiagnosticsEnabled;
        private bool? _hardwareMonitoringEnabled;
        private bool? _jvmMonitoringEnabled;
        private bool? _clrMonitoringEnabled;
        private bool? _endUserExperienceMonitoringEnabled;
        private bool? _backendDetectionEnabled;
        private bool? _errorMonitoringEnabled;
        private bool? _customDashboardsEnabled;
        private bool? _reportingEnabled;
        private bool? _baselinesEnabled;
        private bool? _advancedAnalysisEnabled;
        private bool? _policiesEnabled;
        private bool? _alertingEnabled;
        private bool? _informationPointsEnabled;
        private bool? _topCallsEnabled;
        private bool? _problemsEnabled;
        private bool? _informationalEventsEnabled;
        private bool? _metricBrowserEnabled;
        /// <summary>
        /// Backs JavaTimestamp. The wire name for it stays "timestamp" even though the property
        /// name differs.
        /// </summary>
        private long? _timestamp;
        private bool? _dataCollectorsEnabled;
        private bool? _customExitPointsEnabled;
        /// <summary>
        /// Null means unset. Unlike the value-type fields, the Edition getter does not return a
        /// type default for null; it returns a computed fallback.
        /// </summary>
        private string _edition;
        /// <summary>
        /// Holds wire fields that no ProtoMember here claims. GetExtensionObject creates it on
        /// demand.
        /// </summary>
        private IExtension extensionObject;
    
    	/// <summary>
    	/// Leaves every optional field unset. Only the agent-type list exists from the start,
    	/// through its field initializer.
    	/// </summary>
    	public AccountProfile()
    	{ }
    	
        /// <summary>
        /// Field 1, optional. TwosComplement writes the int as a plain varint, so 1440 takes two
        /// bytes, while any negative value is sign-extended and takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name="dataRetentionInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int DataRetentionInMinutes
        {
            get
            {
                // Unset reads as 0, so callers can tell an absent retention from a zero one only
                // through DataRetentionInMinutesSpecified.
                return this._dataRetentionInMinutes.GetValueOrDefault();
            }
            set
            {
                // Any assignment, 0 included, marks the field present, so the value will be
                // written.
                this._dataRetentionInMinutes = new int?(value);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool DataRetentionInMinutesSpecified
        {
            get
            {
                return this._dataRetentionInMinutes.HasValue;
            }
        }

        /// <summary>
        /// protobuf-net and the component model pair this method with the property by its name
        /// suffix, so renaming either side breaks the pairing without any compile error.
        /// </summary>
        private bool ShouldSerializeDataRetentionInMinutes()
        {
            return this._dataRetentionInMinutes.HasValue;
        }

        /// <summary>
        /// Field 3, a repeated string. Because the property is get-only, deserializing appends each
        /// received entry to the existing list, so reading into an object that already has entries
        /// keeps the old ones followed by the new ones. An empty list writes nothing.
        /// </summary>
        [ProtoMember(3, Name="agentTypesSupported", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> AgentTypesSupported
        {
            get
            {
                return this._agentTypesSupported;
            }
        }

        /// <summary>
        /// Field 4, a bool sent as a varint 0 or 1.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="automationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AutomationEnabled
        {
            get
            {
                // Returns false both when the field is unset and when it is explicitly false.
                return this._automationEnabled.GetValueOrDefault();
            }
            set
            {
                this._automationEnabled = new bool?(value);
            }
        }

        /// <summary>
        /// Hidden from XML serialization and property grids. It only reports presence and has no
        /// setter, unlike most of the Specified properties that follow.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool AutomationEnabledSpecified
        {
            get
            {
                return this._automationEnabled.HasValue;
            }
        }

        private bool ShouldSerializeAutomationEnabled()
        {
            return this._automationEnabled.HasValue;
        }

        /// <summary>
        /// Reset assigns false through the setter, which leaves the field present. After this call
        /// AutomationEnabledSpecified is true and ShouldSerializeAutomationEnabled returns true, so
        /// false is still written. Fields reset through their Specified property end up unset
        /// instead.
        /// </summary>
        private void ResetAutomationEnabled()
        {
            this.AutomationEnabled = false;
        }

        /// <summary>
        /// Field 5, an optional bool whose Specified property can both set and clear presence.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="azureAutoScalingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AzureAutoScalingEnabled
        {
            get
            {
                return this._azureAutoScalingEnabled.GetValueOrDefault();
            }
            set
            {
                this._azureAutoScalingEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool AzureAutoScalingEnabledSpecified
        {
            get
            {
                return this._azureAutoScalingEnabled.HasValue;
            }
            set
            {
                // Acts only when the request changes presence: true with the field unset, or false
                // with it set. Setting true on a set field, or false on an unset one, does
                // nothing, so an existing value is never overwritten here.
                if (value == !this._azureAutoScalingEnabled.HasValue)
                {
                    // Turning presence on stores the getter's current result, which for an unset
                    // field is false. For example, an unset field with
                    // AzureAutoScalingEnabledSpecified = true becomes false and is written as an
                    // explicit false. Turning presence off stores null.
                    this._azureAutoScalingEnabled = value ? new bool?(this.AzureAutoScalingEnabled) : null;
                }
            }
        }

        /// <summary>
        /// Delegates to the Specified getter, so the serializer's view of presence and the public
        /// one always agree.
        /// </summary>
        private bool ShouldSerializeAzureAutoScalingEnabled()
        {
            return this.AzureAutoScalingEnabledSpecified;
        }

        /// <summary>
        /// Clears the field back to unset through the Specified setter rather than assigning a
        /// value, so the field is omitted on the next write.
        /// </summary>
        private void ResetAzureAutoScalingEnabled()
        {
            this.AzureAutoScalingEnabledSpecified = false;
        }

        /// <summary>
        /// Field 6, following the same optional-bool pattern as field 5.
        /// </summary>
        [ProtoMember(6, IsRequired=false, Name="systemsPanelEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool SystemsPanelEnabled
        {
            get
            {
                return this._systemsPanelEnabled.GetValueOrDefault();
            }
            set
            {
                this._systemsPanelEnabled = new bool?(value);
            }
        }

        /// <summary>
        /// XmlIgnoreAttribute is the same attribute as XmlIgnore written with its full name, so the
        /// effect matches the other Specified properties.
        /// </summary>
        [XmlIgnoreAttribute]
        [Browsable(false)]
        public bool SystemsPanelEnabledSpecified
        {
            get
            {
                return this._systemsPanelEnabled.HasValue;
            }
            set
            {
                if (value == !this._systemsPanelEnabled.HasValue)
                {
                    this._systemsPanelEnabled = value ? new bool?(this.SystemsPanelEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeSystemsPanelEnabled()
        {
            return this.SystemsPanelEnabledSpecified;
        }

        private void ResetSystemsPanelEnabled()
        {
            this.SystemsPanelEnabledSpecified = false;
        }

        /// <summary>
        /// Field 7.
        /// </summary>
        [ProtoMember(7, IsRequired=false, Name="memoryMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool MemoryMonitoringEnabled
        {
            get
            {
                return this._memoryMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._memoryMonitoringEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool MemoryMonitoringEnabledSpecified
        {
            get
            {
                return this._memoryMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._memoryMonitoringEnabled.HasValue)
                {
                    // For example, MemoryMonitoringEnabled = true followed by
                    // MemoryMonitoringEnabledSpecified = false sets the field to null, so the
                    // getter then reads false and nothing is written.
                    this._memoryMonitoringEnabled = value ? new bool?(this.MemoryMonitoringEnabled) : null;
                }
            }
        }

        /// <summary>
        /// Serializer hook for field 7, linked to its property by the name suffix.
        /// </summary>
        private bool ShouldSerializeMemoryMonitoringEnabled()
        {
            return this.MemoryMonitoringEnabledSpecified;
        }

        private void ResetMemoryMonitoringEnabled()
        {
            this.MemoryMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 8, a long written as a plain varint. The class stores whatever number it is given.
        /// </summary>
        [ProtoMember(8, IsRequired=false, Name="startDateOfTrial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartDateOfTrial
        {
            get
            {
                return this._startDateOfTrial.GetValueOrDefault();
            }
            set
            {
                this._startDateOfTrial = new long?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool StartDateOfTrialSpecified
        {
            get
            {
                return this._startDateOfTrial.HasValue;
            }
            set
            {
                if (value == !this._startDateOfTrial.HasValue)
                {
                    // Enabling presence on an unset date stores 0L, which is then serialized as an
                    // explicit zero.
                    this._startDateOfTrial = value ? new long?(this.StartDateOfTrial) : null;
                }
            }
        }

        private bool ShouldSerializeStartDateOfTrial()
        {
            return this.StartDateOfTrialSpecified;
        }

        private void ResetStartDateOfTrial()
        {
            this.StartDateOfTrialSpecified = false;
        }

        /// <summary>
        /// The Reset method for field 9 comes before its property. Member order in the class has no
        /// effect on the wire, which is fixed by the ProtoMember numbers.
        /// </summary>
        private void ResetEndDateOfTrial()
        {
            this.EndDateOfTrialSpecified = false;
        }

        [Browsable(false), XmlIgnore]
        public bool EndDateOfTrialSpecified
        {
            get
            {
                return this._endDateOfTrial.HasValue;
            }
            set
            {
                if (value == !this._endDateOfTrial.HasValue)
                {
                    this._endDateOfTrial = value ? new long?(this.EndDateOfTrial) : null;
                }
            }
        }

        private bool ShouldSerializeEndDateOfTrial()
        {
            return this.EndDateOfTrialSpecified;
        }
         
        /// <summary>
        /// Field 9. Like the start date, it reads 0 when unset, so a 0 from either trial-date
        /// getter can mean unset; only the Specified flags tell the cases apart.
        /// </summary>
        [ProtoMember(9, IsRequired=false, Name="endDateOfTrial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long EndDateOfTrial
        {
            get
            {
                return this._endDateOfTrial.GetValueOrDefault();
            }
            set
            {
                this._endDateOfTrial = new long?(value);
            }
        }

        /// <summary>
        /// Clears the business transaction limit to unset, so it is left out of the next write.
        /// </summary>
        private void ResetBusinessTransactionLimit()
        {
            this.BusinessTransactionLimitSpecified = false;
        }

        [XmlIgnore, Browsable(false)]
        public bool BusinessTransactionLimitSpecified
        {
            get
            {
                return this._businessTransactionLimit.HasValue;
            }
            set
            {
                if (value == !this._businessTransactionLimit.HasValue)
                {
                    // For example, with the limit unset, BusinessTransactionLimitSpecified = true
                    // stores 0, which is then written as field 10 with the value 0.
                    this._businessTransactionLimit = value ? new int?(this.BusinessTransactionLimit) : null;
                }
            }
        }

        private bool ShouldSerializeBusinessTransactionLimit()
        {
            return this.BusinessTransactionLimitSpecified;
        }

        /// <summary>
        /// Field 10. An unset limit reads 0, the same as an explicit zero limit, except through
        /// BusinessTransactionLimitSpecified.
        /// </summary>
        [ProtoMember(10, IsRequired=false, Name="businessTransactionLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int BusinessTransactionLimit
        {
            get
            {
                return this._businessTransactionLimit.GetValueOrDefault();
            }
            set
            {
                this._businessTransactionLimit = new int?(value);
            }
        }

        /// <summary>
        /// Presence for field 11. An explicitly set limit of 0 keeps this true and is written,
        /// while an unset limit is skipped.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool NodeLimitSpecified
        {
            get
            {
                return this._nodeLimit.HasValue;
            }
            set
            {
                if (value == !this._nodeLimit.HasValue)
                {
                    // For example, NodeLimit = 50 followed by NodeLimitSpecified = true leaves 50
                    // unchanged, because the field is already present. NodeLimitSpecified = false
                    // then sets it to null, and NodeLimit reads 0.
                    this._nodeLimit = value ? new int?(this.NodeLimit) : null;
                }
            }
        }

        private bool ShouldSerializeNodeLimit()
        {
            return this.NodeLimitSpecified;
        }

        /// <summary>
        /// Field 11, encoded the same way as field 10.
        /// </summary>
        [ProtoMember(11, IsRequired=false, Name="nodeLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NodeLimit
        {
            get
            {
                return this._nodeLimit.GetValueOrDefault();
            }
            set
            {
                this._nodeLimit = new int?(value);
            }
        }

        private void ResetNodeLimit()
        {
            this.NodeLimitSpecified = false;
        }

        /// <summary>
        /// Field 12.
        /// </summary>
        [ProtoMember(12, IsRequired=false, Name="transactionCorrelationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool TransactionCorrelationEnabled
        {
            get
            {
                return this._transactionCorrelationEnabled.GetValueOrDefault();
            }
            set
            {
                this._transactionCorrelationEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool TransactionCorrelationEnabledSpecified
        {
            get
            {
                return this._transactionCorrelationEnabled.HasValue;
            }
            set
            {
                if (value == !this._transactionCorrelationEnabled.HasValue)
                {
                    this._transactionCorrelationEnabled = value ? new bool?(this.TransactionCorrelationEnabled) : null;
                }
            }
        }

        /// <summary>
        /// This method reads the backing field directly rather than through the Specified property.
        /// Both give the same answer.
        /// </summary>
        private bool ShouldSerializeTransactionCorrelationEnabled()
        {
            return this._transactionCorrelationEnabled.HasValue;
        }

        /// <summary>
        /// Assigns false, which leaves the field present, unlike the Reset methods that clear
        /// through the Specified setter.
        /// </summary>
        private void ResetTransactionCorrelationEnabled()
        {
            this.TransactionCorrelationEnabled = false;
        }

        /// <summary>
        /// Field 13.
        /// </summary>
        [ProtoMember(13, IsRequired=false, Name="snapshotsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool SnapshotsEnabled
        {
            get
            {
                return this._snapshotsEnabled.GetValueOrDefault();
            }
            set
            {
                this._snapshotsEnabled = new bool?(value);
            }
        }

        /// <summary>
        /// This property has only a getter. Presence can be turned on by assigning
        /// SnapshotsEnabled, and no member of this class sets the field back to null.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool SnapshotsEnabledSpecified
        {
            get
            {
                return this._snapshotsEnabled.HasValue;
            }
        }

        private bool ShouldSerializeSnapshotsEnabled()
        {
            return this._snapshotsEnabled.HasValue;
        }

        /// <summary>
        /// Like ResetAutomationEnabled, this writes false and keeps the field present, so false is
        /// serialized afterwards.
        /// </summary>
        private void ResetSnapshotsEnabled()
        {
            this.SnapshotsEnabled = false;
        }

        /// <summary>
        /// Field 14.
        /// </summary>
        [ProtoMember(14, IsRequired=false, Name="snapshotsWithFullCallGraphsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool SnapshotsWithFullCallGraphsEnabled
        {
            get
            {
                return this._snapshotsWithFullCallGraphsEnabled.GetValueOrDefault();
            }
            set
            {
                this._snapshotsWithFullCallGraphsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool SnapshotsWithFullCallGraphsEnabledSpecified
        {
            get
            {
                return this._snapshotsWithFullCallGraphsEnabled.HasValue;
            }
            set
            {
                if (value == !this._snapshotsWithFullCallGraphsEnabled.HasValue)
                {
                    // Turning presence on for an unset field stores false. Turning it off discards
                    // any stored true.
                    this._snapshotsWithFullCallGraphsEnabled = value ? new bool?(this.SnapshotsWithFullCallGraphsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeSnapshotsWithFullCallGraphsEnabled()
        {
            return this.SnapshotsWithFullCallGraphsEnabledSpecified;
        }

        private void ResetSnapshotsWithFullCallGraphsEnabled()
        {
            this.SnapshotsWithFullCallGraphsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 15.
        /// </summary>
        [ProtoMember(15, IsRequired=false, Name="automaticSnapshotsForSlowAndErrorRequestsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AutomaticSnapshotsForSlowAndErrorRequestsEnabled
        {
            get
            {
                return this._automaticSnapshotsForSlowAndErrorRequestsEnabled.GetValueOrDefault();
            }
            set
            {
                this._automaticSnapshotsForSlowAndErrorRequestsEnabled = new bool?(value);
            }
        }

        /// <summary>
        /// Clears field 15 through its Specified setter. It is declared ahead of that property,
        /// which matters to neither the compiler nor the serializer.
        /// </summary>
        private void ResetAutomaticSnapshotsForSlowAndErrorRequestsEnabled()
        {
            this.AutomaticSnapshotsForSlowAndErrorRequestsEnabledSpecified = false;
        }

        [Browsable(false), XmlIgnore]
        public bool AutomaticSnapshotsForSlowAndErrorRequestsEnabledSpecified
        {
            get
            {
                return this._automaticSnapshotsForSlowAndErrorRequestsEnabled.HasValue;
            }
            set
            {
                if (value == !this._automaticSnapshotsForSlowAndErrorRequestsEnabled.HasValue)
                {
                    this._automaticSnapshotsForSlowAndErrorRequestsEnabled = value ? new bool?(this.AutomaticSnapshotsForSlowAndErrorRequestsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeAutomaticSnapshotsForSlowAndErrorRequestsEnabled()
        {
            return this.AutomaticSnapshotsForSlowAndErrorRequestsEnabledSpecified;
        }

        /// <summary>
        /// Field 16.
        /// </summary>
        [ProtoMember(16, IsRequired=false, Name="sqlDiagnosticsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool SqlDiagnosticsEnabled
        {
            get
            {
                return this._sqlDiagnosticsEnabled.GetValueOrDefault();
            }
            set
            {
                this._sqlDiagnosticsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool SqlDiagnosticsEnabledSpecified
        {
            get
            {
                return this._sqlDiagnosticsEnabled.HasValue;
            }
            set
            {
                if (value == !this._sqlDiagnosticsEnabled.HasValue)
                {
                    this._sqlDiagnosticsEnabled = value ? new bool?(this.SqlDiagnosticsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeSqlDiagnosticsEnabled()
        {
            return this.SqlDiagnosticsEnabledSpecified;
        }

        /// <summary>
        /// Makes field 16 unset again, so SqlDiagnosticsEnabled reads false and is not written.
        /// </summary>
        private void ResetSqlDiagnosticsEnabled()
        {
            this.SqlDiagnosticsEnabledSpecified = false;
        }

        /// <summary>
        /// Tag 0x11 is field 17. From here on the tags are mostly written in hex and run from 17 to
        /// 37 without gaps; 20 and 30 appear in decimal.
        /// </summary>
        [ProtoMember(0x11, IsRequired=false, Name="hardwareMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool HardwareMonitoringEnabled
        {
            get
            {
                return this._hardwareMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._hardwareMonitoringEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool HardwareMonitoringEnabledSpecified
        {
            get
            {
                return this._hardwareMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._hardwareMonitoringEnabled.HasValue)
                {
                    this._hardwareMonitoringEnabled = value ? new bool?(this.HardwareMonitoringEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeHardwareMonitoringEnabled()
        {
            return this.HardwareMonitoringEnabledSpecified;
        }

        private void ResetHardwareMonitoringEnabled()
        {
            this.HardwareMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 18 (0x12).
        /// </summary>
        [ProtoMember(0x12, IsRequired=false, Name="jvmMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool JvmMonitoringEnabled
        {
            get
            {
                return this._jvmMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._jvmMonitoringEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool JvmMonitoringEnabledSpecified
        {
            get
            {
                return this._jvmMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._jvmMonitoringEnabled.HasValue)
                {
                    this._jvmMonitoringEnabled = value ? new bool?(this.JvmMonitoringEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeJvmMonitoringEnabled()
        {
            return this.JvmMonitoringEnabledSpecified;
        }

        private void ResetJvmMonitoringEnabled()
        {
            this.JvmMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 19 (0x13).
        /// </summary>
        [ProtoMember(0x13, IsRequired=false, Name="clrMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ClrMonitoringEnabled
        {
            get
            {
                return this._clrMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._clrMonitoringEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool ClrMonitoringEnabledSpecified
        {
            get
            {
                return this._clrMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._clrMonitoringEnabled.HasValue)
                {
                    this._clrMonitoringEnabled = value ? new bool?(this.ClrMonitoringEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeClrMonitoringEnabled()
        {
            return this.ClrMonitoringEnabledSpecified;
        }

        private void ResetClrMonitoringEnabled()
        {
            this.ClrMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 20, written in decimal. It follows 0x13 (19) and comes before 0x15 (21).
        /// </summary>
        [ProtoMember(20, IsRequired=false, Name="endUserExperienceMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool EndUserExperienceMonitoringEnabled
        {
            get
            {
                return this._endUserExperienceMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._endUserExperienceMonitoringEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool EndUserExperienceMonitoringEnabledSpecified
        {
            get
            {
                return this._endUserExperienceMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._endUserExperienceMonitoringEnabled.HasValue)
                {
                    this._endUserExperienceMonitoringEnabled = value ? new bool?(this.EndUserExperienceMonitoringEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeEndUserExperienceMonitoringEnabled()
        {
            return this.EndUserExperienceMonitoringEnabledSpecified;
        }

        private void ResetEndUserExperienceMonitoringEnabled()
        {
            this.EndUserExperienceMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 21 (0x15).
        /// </summary>
        [ProtoMember(0x15, IsRequired=false, Name="backendDetectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool BackendDetectionEnabled
        {
            get
            {
                return this._backendDetectionEnabled.GetValueOrDefault();
            }
            set
            {
                this._backendDetectionEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool BackendDetectionEnabledSpecified
        {
            get
            {
                return this._backendDetectionEnabled.HasValue;
            }
            set
            {
                if (value == !this._backendDetectionEnabled.HasValue)
                {
                    this._backendDetectionEnabled = value ? new bool?(this.BackendDetectionEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeBackendDetectionEnabled()
        {
            return this.BackendDetectionEnabledSpecified;
        }

        private void ResetBackendDetectionEnabled()
        {
            this.BackendDetectionEnabledSpecified = false;
        }

        /// <summary>
        /// Field 22 (0x16).
        /// </summary>
        [ProtoMember(0x16, IsRequired=false, Name="errorMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ErrorMonitoringEnabled
        {
            get
            {
                return this._errorMonitoringEnabled.GetValueOrDefault();
            }
            set
            {
                this._errorMonitoringEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool ErrorMonitoringEnabledSpecified
        {
            get
            {
                return this._errorMonitoringEnabled.HasValue;
            }
            set
            {
                if (value == !this._errorMonitoringEnabled.HasValue)
                {
                    this._errorMonitoringEnabled = value ? new bool?(this.ErrorMonitoringEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeErrorMonitoringEnabled()
        {
            return this.ErrorMonitoringEnabledSpecified;
        }

        private void ResetErrorMonitoringEnabled()
        {
            this.ErrorMonitoringEnabledSpecified = false;
        }

        /// <summary>
        /// Field 23 (0x17).
        /// </summary>
        [ProtoMember(0x17, IsRequired=false, Name="customDashboardsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CustomDashboardsEnabled
        {
            get
            {
                return this._customDashboardsEnabled.GetValueOrDefault();
            }
            set
            {
                this._customDashboardsEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool CustomDashboardsEnabledSpecified
        {
            get
            {
                return this._customDashboardsEnabled.HasValue;
            }
            set
            {
                if (value == !this._customDashboardsEnabled.HasValue)
                {
                    this._customDashboardsEnabled = value ? new bool?(this.CustomDashboardsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeCustomDashboardsEnabled()
        {
            return this.CustomDashboardsEnabledSpecified;
        }

        private void ResetCustomDashboardsEnabled()
        {
            this.CustomDashboardsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 24 (0x18).
        /// </summary>
        [ProtoMember(0x18, IsRequired=false, Name="reportingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ReportingEnabled
        {
            get
            {
                return this._reportingEnabled.GetValueOrDefault();
            }
            set
            {
                this._reportingEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool ReportingEnabledSpecified
        {
            get
            {
                return this._reportingEnabled.HasValue;
            }
            set
            {
                if (value == !this._reportingEnabled.HasValue)
                {
                    this._reportingEnabled = value ? new bool?(this.ReportingEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeReportingEnabled()
        {
            return this.ReportingEnabledSpecified;
        }

        private void ResetReportingEnabled()
        {
            this.ReportingEnabledSpecified = false;
        }

        /// <summary>
        /// Field 25 (0x19).
        /// </summary>
        [ProtoMember(0x19, IsRequired=false, Name="baselinesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool BaselinesEnabled
        {
            get
            {
                return this._baselinesEnabled.GetValueOrDefault();
            }
            set
            {
                this._baselinesEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool BaselinesEnabledSpecified
        {
            get
            {
                return this._baselinesEnabled.HasValue;
            }
            set
            {
                if (value == !this._baselinesEnabled.HasValue)
                {
                    this._baselinesEnabled = value ? new bool?(this.BaselinesEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeBaselinesEnabled()
        {
            return this.BaselinesEnabledSpecified;
        }

        private void ResetBaselinesEnabled()
        {
            this.BaselinesEnabledSpecified = false;
        }

        /// <summary>
        /// Field 26 (0x1a).
        /// </summary>
        [ProtoMember(0x1a, IsRequired=false, Name="advancedAnalysisEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AdvancedAnalysisEnabled
        {
            get
            {
                return this._advancedAnalysisEnabled.GetValueOrDefault();
            }
            set
            {
                this._advancedAnalysisEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool AdvancedAnalysisEnabledSpecified
        {
            get
            {
                return this._advancedAnalysisEnabled.HasValue;
            }
            set
            {
                if (value == !this._advancedAnalysisEnabled.HasValue)
                {
                    this._advancedAnalysisEnabled = value ? new bool?(this.AdvancedAnalysisEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeAdvancedAnalysisEnabled()
        {
            return this.AdvancedAnalysisEnabledSpecified;
        }

        private void ResetAdvancedAnalysisEnabled()
        {
            this.AdvancedAnalysisEnabledSpecified = false;
        }

        /// <summary>
        /// Field 27 (0x1b).
        /// </summary>
        [ProtoMember(0x1b, IsRequired=false, Name="policiesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool PoliciesEnabled
        {
            get
            {
                return this._policiesEnabled.GetValueOrDefault();
            }
            set
            {
                this._policiesEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool PoliciesEnabledSpecified
        {
            get
            {
                return this._policiesEnabled.HasValue;
            }
            set
            {
                if (value == !this._policiesEnabled.HasValue)
                {
                    this._policiesEnabled = value ? new bool?(this.PoliciesEnabled) : null;
                }
            }
        }

        private bool ShouldSerializePoliciesEnabled()
        {
            return this.PoliciesEnabledSpecified;
        }

        private void ResetPoliciesEnabled()
        {
            this.PoliciesEnabledSpecified = false;
        }

        /// <summary>
        /// Field 28 (0x1c).
        /// </summary>
        [ProtoMember(0x1c, IsRequired=false, Name="alertingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AlertingEnabled
        {
            get
            {
                return this._alertingEnabled.GetValueOrDefault();
            }
            set
            {
                this._alertingEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool AlertingEnabledSpecified
        {
            get
            {
                return this._alertingEnabled.HasValue;
            }
            set
            {
                if (value == !this._alertingEnabled.HasValue)
                {
                    this._alertingEnabled = value ? new bool?(this.AlertingEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeAlertingEnabled()
        {
            return this.AlertingEnabledSpecified;
        }

        private void ResetAlertingEnabled()
        {
            this.AlertingEnabledSpecified = false;
        }

        /// <summary>
        /// Field 29 (0x1d).
        /// </summary>
        [ProtoMember(0x1d, IsRequired=false, Name="informationPointsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool InformationPointsEnabled
        {
            get
            {
                return this._informationPointsEnabled.GetValueOrDefault();
            }
            set
            {
                this._informationPointsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool InformationPointsEnabledSpecified
        {
            get
            {
                return this._informationPointsEnabled.HasValue;
            }
            set
            {
                if (value == !this._informationPointsEnabled.HasValue)
                {
                    this._informationPointsEnabled = value ? new bool?(this.InformationPointsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeInformationPointsEnabled()
        {
            return this.InformationPointsEnabledSpecified;
        }

        private void ResetInformationPointsEnabled()
        {
            this.InformationPointsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 30, written in decimal. It is the same tag as 0x1e and sits between 0x1d and 0x1f.
        /// </summary>
        [ProtoMember(30, IsRequired=false, Name="topCallsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool TopCallsEnabled
        {
            get
            {
                return this._topCallsEnabled.GetValueOrDefault();
            }
            set
            {
                this._topCallsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool TopCallsEnabledSpecified
        {
            get
            {
                return this._topCallsEnabled.HasValue;
            }
            set
            {
                if (value == !this._topCallsEnabled.HasValue)
                {
                    this._topCallsEnabled = value ? new bool?(this.TopCallsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeTopCallsEnabled()
        {
            return this.TopCallsEnabledSpecified;
        }

        private void ResetTopCallsEnabled()
        {
            this.TopCallsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 31 (0x1f).
        /// </summary>
        [ProtoMember(0x1f, IsRequired=false, Name="problemsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ProblemsEnabled
        {
            get
            {
                return this._problemsEnabled.GetValueOrDefault();
            }
            set
            {
                this._problemsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool ProblemsEnabledSpecified
        {
            get
            {
                return this._problemsEnabled.HasValue;
            }
            set
            {
                if (value == !this._problemsEnabled.HasValue)
                {
                    this._problemsEnabled = value ? new bool?(this.ProblemsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeProblemsEnabled()
        {
            return this.ProblemsEnabledSpecified;
        }

        private void ResetProblemsEnabled()
        {
            this.ProblemsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 32 (0x20).
        /// </summary>
        [ProtoMember(0x20, IsRequired=false, Name="informationalEventsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool InformationalEventsEnabled
        {
            get
            {
                return this._informationalEventsEnabled.GetValueOrDefault();
            }
            set
            {
                this._informationalEventsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool InformationalEventsEnabledSpecified
        {
            get
            {
                return this._informationalEventsEnabled.HasValue;
            }
            set
            {
                if (value == !this._informationalEventsEnabled.HasValue)
                {
                    this._informationalEventsEnabled = value ? new bool?(this.InformationalEventsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeInformationalEventsEnabled()
        {
            return this.InformationalEventsEnabledSpecified;
        }

        private void ResetInformationalEventsEnabled()
        {
            this.InformationalEventsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 33 (0x21).
        /// </summary>
        [ProtoMember(0x21, IsRequired=false, Name="metricBrowserEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool MetricBrowserEnabled
        {
            get
            {
                return this._metricBrowserEnabled.GetValueOrDefault();
            }
            set
            {
                this._metricBrowserEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool MetricBrowserEnabledSpecified
        {
            get
            {
                return this._metricBrowserEnabled.HasValue;
            }
            set
            {
                if (value == !this._metricBrowserEnabled.HasValue)
                {
                    this._metricBrowserEnabled = value ? new bool?(this.MetricBrowserEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeMetricBrowserEnabled()
        {
            return this.MetricBrowserEnabledSpecified;
        }

        private void ResetMetricBrowserEnabled()
        {
            this.MetricBrowserEnabledSpecified = false;
        }

        /// <summary>
        /// Field 34 (0x22). The property name differs from the wire name "timestamp". The value
        /// passes through as a raw long, with no conversion to a .NET date.
        /// </summary>
        [ProtoMember(0x22, IsRequired=false, Name="timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long JavaTimestamp
        {
            get
            {
                return this._timestamp.GetValueOrDefault();
            }
            set
            {
                this._timestamp = new long?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool JavaTimestampSpecified
        {
            get
            {
                return this._timestamp.HasValue;
            }
            set
            {
                if (value == !this._timestamp.HasValue)
                {
                    // Turning presence on for an unset timestamp stores 0L, which is written as a
                    // single-byte varint zero.
                    this._timestamp = value ? new long?(this.JavaTimestamp) : null;
                }
            }
        }

        private bool ShouldSerializeJavaTimestamp()
        {
            return this.JavaTimestampSpecified;
        }

        private void ResetJavaTimestamp()
        {
            this.JavaTimestampSpecified = false;
        }

        /// <summary>
        /// Field 35 (0x23).
        /// </summary>
        [ProtoMember(0x23, IsRequired=false, Name="dataCollectorsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool DataCollectorsEnabled
        {
            get
            {
                return this._dataCollectorsEnabled.GetValueOrDefault();
            }
            set
            {
                this._dataCollectorsEnabled = new bool?(value);
            }
        }

        [Browsable(false), XmlIgnore]
        public bool DataCollectorsEnabledSpecified
        {
            get
            {
                return this._dataCollectorsEnabled.HasValue;
            }
            set
            {
                if (value == !this._dataCollectorsEnabled.HasValue)
                {
                    this._dataCollectorsEnabled = value ? new bool?(this.DataCollectorsEnabled) : null;
                }
            }
        }

        /// <summary>
        /// The Reset method for this field, ResetDataCollectorsEnabled, sits at the end of the
        /// class after ResetEdition.
        /// </summary>
        private bool ShouldSerializeDataCollectorsEnabled()
        {
            return this.DataCollectorsEnabledSpecified;
        }

        /// <summary>
        /// Field 36 (0x24).
        /// </summary>
        [ProtoMember(0x24, IsRequired=false, Name="customExitPointsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CustomExitPointsEnabled
        {
            get
            {
                return this._customExitPointsEnabled.GetValueOrDefault();
            }
            set
            {
                this._customExitPointsEnabled = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool CustomExitPointsEnabledSpecified
        {
            get
            {
                return this._customExitPointsEnabled.HasValue;
            }
            set
            {
                if (value == !this._customExitPointsEnabled.HasValue)
                {
                    this._customExitPointsEnabled = value ? new bool?(this.CustomExitPointsEnabled) : null;
                }
            }
        }

        private bool ShouldSerializeCustomExitPointsEnabled()
        {
            return this.CustomExitPointsEnabledSpecified;
        }

        private void ResetCustomExitPointsEnabled()
        {
            this.CustomExitPointsEnabledSpecified = false;
        }

        /// <summary>
        /// Field 37 (0x25), a length-delimited string. Assigning null makes it unset, and any other
        /// value marks it present.
        /// </summary>
        [ProtoMember(0x25, IsRequired=false, Name="edition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Edition
        {
            get
            {
                // When _edition is null, the getter returns the result of the yi.l call instead of
                // null, with the same arguments on every read. So Edition can be non-null while
                // EditionSpecified is false.
                return (this._edition ?? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255317, '_', 3));
            }
            set
            {
                this._edition = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public bool EditionSpecified
        {
            get
            {
                return (this._edition != null);
            }
            set
            {
                // Compares against null instead of HasValue, but follows the same rule: it acts
                // only when presence actually changes.
                if (value == (this._edition == null))
                {
                    // Turning presence on copies the getter's fallback into _edition. From then on
                    // the fallback is stored and serialized as an explicit value.
                    this._edition = value ? this.Edition : null;
                }
            }
        }

        private bool ShouldSerializeEdition()
        {
            return this.EditionSpecified;
        }

        /// <summary>
        /// Sets _edition to null through EditionSpecified, so Edition falls back to the computed
        /// value and field 37 is not written.
        /// </summary>
        private void ResetEdition()
        {
            this.EditionSpecified = false;
        }

        /// <summary>
        /// Clears field 35 through its Specified property.
        /// </summary>
        private void ResetDataCollectorsEnabled()
        {
            this.DataCollectorsEnabledSpecified = false;
        }

        /// <summary>
        /// protobuf-net calls this explicit IExtensible implementation while reading and writing.
        /// Passing the field by ref lets Extensible create and store the extension object in this
        /// instance when createIfMissing is true; otherwise it returns the existing object, which
        /// may be null.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }


    }
}
