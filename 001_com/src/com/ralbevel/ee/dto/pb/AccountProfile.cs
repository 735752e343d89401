/*
 * Defines a protobuf-net message that carries an account's settings: one integer retention value,
 * a list of agent-type strings, a long run of on/off flags, three long values and an edition
 * string. Each scalar member keeps a nullable backing field, so the type can tell a value that was
 * never set from one explicitly set to zero, false or empty. A public property reads that field
 * with a fallback default. A paired Specified property reports and toggles presence, and private
 * ShouldSerialize and Reset methods let protobuf-net and component-model tooling test and clear
 * it. Field numbers the contract does not declare are handed to a lazily created extension object.
 */
#pragma warning disable CS1591, CS0612
#region Designer generated code

using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// The ProtoContract name is the message name protobuf-net uses when it describes this type,
    /// whatever the CLR class is called. Implementing IExtensible gives the serializer a place to
    /// put field numbers it does not recognise, through GetExtensionObject at the end of the class.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AccountProfile")]
    internal class AccountProfile : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means never set or cleared. Any assignment through the property makes it non-null,
        /// even an assignment of 0. The same nullable-backing pattern repeats for every scalar
        /// member below, so presence survives independently of the value.
        /// </summary>
        private int? _dataRetentionInMinutes;
        /// <summary>
        /// Field 1 with varint wire type gives tag byte (1 &lt;&lt; 3) | 0 = 0x08. TwosComplement
        /// writes the int as a plain varint, so 300 goes out as 0x08 0xAC 0x02, while a negative
        /// value is sign-extended to 64 bits and costs ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"dataRetentionInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dataRetentionInMinutes
        {
            // An unset value reads as 0 here, so this getter alone cannot separate absent from
            // zero; dataRetentionInMinutesSpecified answers that.
            get { return _dataRetentionInMinutes ?? default(int); }
            set { _dataRetentionInMinutes = value; }
        }
        /// <summary>
        /// Kept out of XML output and property grids because it mirrors the backing field's
        /// presence rather than holding data of its own.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool dataRetentionInMinutesSpecified
        {
          // Presence is derived entirely from the backing field, so there is no second flag that
          // could drift out of sync with the value.
          get { return _dataRetentionInMinutes != null; }
          // The assignment runs only when the request changes state: value == (field == null)
          // holds for true-while-null and false-while-set. Setting true on an unset field stores
          // the getter's default, making it an explicit 0 that will now be written. Setting false
          // drops the stored value. Matching requests are no-ops, so setting true again keeps,
          // say, 300 instead of resetting it.
          set { if (value == (_dataRetentionInMinutes == null)) _dataRetentionInMinutes = value ? this.dataRetentionInMinutes : (int?)null; }
        }
        /// <summary>
        /// protobuf-net finds this by naming convention to decide whether to write field 1. It is
        /// true exactly when the backing field is non-null, so an explicit 0 is written and an
        /// unset value is skipped.
        /// </summary>
        private bool ShouldSerializedataRetentionInMinutes() { return dataRetentionInMinutesSpecified; }
        /// <summary>
        /// Reset is the component-model convention for restoring a default. Here it routes through
        /// the Specified setter, which nulls the backing field, so the value becomes unset rather
        /// than merely 0.
        /// </summary>
        private void ResetdataRetentionInMinutes() { dataRetentionInMinutesSpecified = false; }

        /// <summary>
        /// The list is created once and is never replaced or null, and it has no presence flag: an
        /// empty list simply writes nothing.
        /// </summary>
        private readonly List<string> _agentTypesSupported = new List<string>();
        /// <summary>
        /// A repeated string: each element becomes its own length-delimited entry with tag byte (3
        /// &lt;&lt; 3) | 2 = 0x1A, in list order and with duplicates kept. With no setter,
        /// protobuf-net adds decoded items to this existing list, so deserializing into an instance
        /// that already holds entries appends to them.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name=@"agentTypesSupported", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<string> agentTypesSupported
        {
            // Returns the live list, not a copy, so whatever a caller adds or removes shows up in
            // the next serialization.
            get { return _agentTypesSupported; }
        }

        /// <summary>
        /// Same pattern for a bool: unset reads as false, and presence, not the value, decides
        /// whether field 4 is written.
        /// </summary>
        private bool? _automationEnabled;
        /// <summary>
        /// Tag byte (4 &lt;&lt; 3) | 0 = 0x20. An explicit true is written as 0x20 0x01 and an
        /// explicit false as 0x20 0x00, while an unset flag writes nothing at all.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"automationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool automationEnabled
        {
            get { return _automationEnabled ?? default(bool); }
            set { _automationEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool automationEnabledSpecified
        {
          get { return _automationEnabled != null; }
          // Example: on a fresh instance, automationEnabledSpecified = true sets the backing field
          // to false rather than null, so the flag is written as false. A later
          // automationEnabledSpecified = false returns it to null.
          set { if (value == (_automationEnabled == null)) _automationEnabled = value ? this.automationEnabled : (bool?)null; }
        }
        private bool ShouldSerializeautomationEnabled() { return automationEnabledSpecified; }
        private void ResetautomationEnabled() { automationEnabledSpecified = false; }

        private bool? _azureAutoScalingEnabled;
        /// <summary>
        /// Field 5, tag byte 0x28; a set flag costs two bytes on the wire whatever its value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"azureAutoScalingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool azureAutoScalingEnabled
        {
            get { return _azureAutoScalingEnabled ?? default(bool); }
            set { _azureAutoScalingEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool azureAutoScalingEnabledSpecified
        {
          get { return _azureAutoScalingEnabled != null; }
          // ResetazureAutoScalingEnabled arrives here with false. That nulls the field only if it
          // held a value, and leaves an already-unset field untouched.
          set { if (value == (_azureAutoScalingEnabled == null)) _azureAutoScalingEnabled = value ? this.azureAutoScalingEnabled : (bool?)null; }
        }
        private bool ShouldSerializeazureAutoScalingEnabled() { return azureAutoScalingEnabledSpecified; }
        private void ResetazureAutoScalingEnabled() { azureAutoScalingEnabledSpecified = false; }

        private bool? _systemsPanelEnabled;
        /// <summary>
        /// Field 6, tag byte 0x30.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"systemsPanelEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool systemsPanelEnabled
        {
            get { return _systemsPanelEnabled ?? default(bool); }
            set { _systemsPanelEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool systemsPanelEnabledSpecified
        {
          get { return _systemsPanelEnabled != null; }
          set { if (value == (_systemsPanelEnabled == null)) _systemsPanelEnabled = value ? this.systemsPanelEnabled : (bool?)null; }
        }
        private bool ShouldSerializesystemsPanelEnabled() { return systemsPanelEnabledSpecified; }
        private void ResetsystemsPanelEnabled() { systemsPanelEnabledSpecified = false; }

        private bool? _memoryMonitoringEnabled;
        /// <summary>
        /// Field 7, tag byte 0x38.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"memoryMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool memoryMonitoringEnabled
        {
            get { return _memoryMonitoringEnabled ?? default(bool); }
            set { _memoryMonitoringEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool memoryMonitoringEnabledSpecified
        {
          get { return _memoryMonitoringEnabled != null; }
          set { if (value == (_memoryMonitoringEnabled == null)) _memoryMonitoringEnabled = value ? this.memoryMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializememoryMonitoringEnabled() { return memoryMonitoringEnabledSpecified; }
        private void ResetmemoryMonitoringEnabled() { memoryMonitoringEnabledSpecified = false; }

        /// <summary>
        /// Long members follow the same nullable pattern. Nothing in this type interprets or bounds
        /// these values, so any long, negative ones included, is stored and written as given.
        /// </summary>
        private long? _startDateOfTrial;
        /// <summary>
        /// Field 8, tag byte 0x40. Under TwosComplement an explicit 0 is written as 0x40 0x00, and
        /// a negative value takes ten payload bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"startDateOfTrial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long startDateOfTrial
        {
            get { return _startDateOfTrial ?? default(long); }
            set { _startDateOfTrial = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool startDateOfTrialSpecified
        {
          get { return _startDateOfTrial != null; }
          // Setting startDateOfTrialSpecified = true on an unset instance stores 0L. A reader then
          // sees an explicit zero rather than an absent field.
          set { if (value == (_startDateOfTrial == null)) _startDateOfTrial = value ? this.startDateOfTrial : (long?)null; }
        }
        private bool ShouldSerializestartDateOfTrial() { return startDateOfTrialSpecified; }
        private void ResetstartDateOfTrial() { startDateOfTrialSpecified = false; }

        /// <summary>
        /// Independent of startDateOfTrial: nothing here checks that the two values are ordered, or
        /// that one is set whenever the other is.
        /// </summary>
        private long? _endDateOfTrial;
        /// <summary>
        /// Field 9, tag byte 0x48.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"endDateOfTrial", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long endDateOfTrial
        {
            get { return _endDateOfTrial ?? default(long); }
            set { _endDateOfTrial = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool endDateOfTrialSpecified
        {
          get { return _endDateOfTrial != null; }
          set { if (value == (_endDateOfTrial == null)) _endDateOfTrial = value ? this.endDateOfTrial : (long?)null; }
        }
        private bool ShouldSerializeendDateOfTrial() { return endDateOfTrialSpecified; }
        private void ResetendDateOfTrial() { endDateOfTrialSpecified = false; }

        private int? _businessTransactionLimit;
        /// <summary>
        /// Field 10, tag byte 0x50. A limit of 1000 is written as 0x50 0xE8 0x07.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"businessTransactionLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int businessTransactionLimit
        {
            get { return _businessTransactionLimit ?? default(int); }
            set { _businessTransactionLimit = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool businessTransactionLimitSpecified
        {
          get { return _businessTransactionLimit != null; }
          // Example: after businessTransactionLimit = 1000, setting the Specified flag to true
          // changes nothing and keeps 1000. Setting it to false discards 1000, and the getter then
          // reads 0.
          set { if (value == (_businessTransactionLimit == null)) _businessTransactionLimit = value ? this.businessTransactionLimit : (int?)null; }
        }
        private bool ShouldSerializebusinessTransactionLimit() { return businessTransactionLimitSpecified; }
        private void ResetbusinessTransactionLimit() { businessTransactionLimitSpecified = false; }

        private int? _nodeLimit;
        /// <summary>
        /// Field 11, tag byte 0x58. A reader of nodeLimit sees 0 both for an explicit zero and for
        /// an absent field, so any code that treats zero specially must consult nodeLimitSpecified.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"nodeLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int nodeLimit
        {
            get { return _nodeLimit ?? default(int); }
            set { _nodeLimit = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool nodeLimitSpecified
        {
          get { return _nodeLimit != null; }
          set { if (value == (_nodeLimit == null)) _nodeLimit = value ? this.nodeLimit : (int?)null; }
        }
        private bool ShouldSerializenodeLimit() { return nodeLimitSpecified; }
        private void ResetnodeLimit() { nodeLimitSpecified = false; }

        private bool? _transactionCorrelationEnabled;
        /// <summary>
        /// Field 12, tag byte 0x60.
        /// </summary>
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"transactionCorrelationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool transactionCorrelationEnabled
        {
            get { return _transactionCorrelationEnabled ?? default(bool); }
            set { _transactionCorrelationEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool transactionCorrelationEnabledSpecified
        {
          get { return _transactionCorrelationEnabled != null; }
          set { if (value == (_transactionCorrelationEnabled == null)) _transactionCorrelationEnabled = value ? this.transactionCorrelationEnabled : (bool?)null; }
        }
        private bool ShouldSerializetransactionCorrelationEnabled() { return transactionCorrelationEnabledSpecified; }
        private void ResettransactionCorrelationEnabled() { transactionCorrelationEnabledSpecified = false; }

        private bool? _snapshotsEnabled;
        /// <summary>
        /// Field 13, tag byte 0x68.
        /// </summary>
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"snapshotsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool snapshotsEnabled
        {
            get { return _snapshotsEnabled ?? default(bool); }
            set { _snapshotsEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool snapshotsEnabledSpecified
        {
          get { return _snapshotsEnabled != null; }
          set { if (value == (_snapshotsEnabled == null)) _snapshotsEnabled = value ? this.snapshotsEnabled : (bool?)null; }
        }
        private bool ShouldSerializesnapshotsEnabled() { return snapshotsEnabledSpecified; }
        private void ResetsnapshotsEnabled() { snapshotsEnabledSpecified = false; }

        private bool? _snapshotsWithFullCallGraphsEnabled;
        /// <summary>
        /// Field 14, tag byte 0x70.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"snapshotsWithFullCallGraphsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool snapshotsWithFullCallGraphsEnabled
        {
            get { return _snapshotsWithFullCallGraphsEnabled ?? default(bool); }
            set { _snapshotsWithFullCallGraphsEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool snapshotsWithFullCallGraphsEnabledSpecified
        {
          get { return _snapshotsWithFullCallGraphsEnabled != null; }
          set { if (value == (_snapshotsWithFullCallGraphsEnabled == null)) _snapshotsWithFullCallGraphsEnabled = value ? this.snapshotsWithFullCallGraphsEnabled : (bool?)null; }
        }
        private bool ShouldSerializesnapshotsWithFullCallGraphsEnabled() { return snapshotsWithFullCallGraphsEnabledSpecified; }
        private void ResetsnapshotsWithFullCallGraphsEnabled() { snapshotsWithFullCallGraphsEnabledSpecified = false; }

        private bool? _automaticSnapshotsForSlowAndErrorRequestsEnabled;
        /// <summary>
        /// Field 15, tag byte 0x78, which is the last field number whose tag fits in a single byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"automaticSnapshotsForSlowAndErrorRequestsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool automaticSnapshotsForSlowAndErrorRequestsEnabled
        {
            get { return _automaticSnapshotsForSlowAndErrorRequestsEnabled ?? default(bool); }
            set { _automaticSnapshotsForSlowAndErrorRequestsEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool automaticSnapshotsForSlowAndErrorRequestsEnabledSpecified
        {
          get { return _automaticSnapshotsForSlowAndErrorRequestsEnabled != null; }
          set { if (value == (_automaticSnapshotsForSlowAndErrorRequestsEnabled == null)) _automaticSnapshotsForSlowAndErrorRequestsEnabled = value ? this.automaticSnapshotsForSlowAndErrorRequestsEnabled : (bool?)null; }
        }
        private bool ShouldSerializeautomaticSnapshotsForSlowAndErrorRequestsEnabled() { return automaticSnapshotsForSlowAndErrorRequestsEnabledSpecified; }
        private void ResetautomaticSnapshotsForSlowAndErrorRequestsEnabled() { automaticSnapshotsForSlowAndErrorRequestsEnabledSpecified = false; }

        private bool? _sqlDiagnosticsEnabled;
        /// <summary>
        /// Field 16: (16 &lt;&lt; 3) | 0 = 128 needs a two-byte varint tag, 0x80 0x01. From here
        /// on, every set flag costs three bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"sqlDiagnosticsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool sqlDiagnosticsEnabled
        {
            get { return _sqlDiagnosticsEnabled ?? default(bool); }
            set { _sqlDiagnosticsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool sqlDiagnosticsEnabledSpecified
        {
          get { return _sqlDiagnosticsEnabled != null; }
          set { if (value == (_sqlDiagnosticsEnabled == null)) _sqlDiagnosticsEnabled = value ? this.sqlDiagnosticsEnabled : (bool?)null; }
        }
        private bool ShouldSerializesqlDiagnosticsEnabled() { return sqlDiagnosticsEnabledSpecified; }
        private void ResetsqlDiagnosticsEnabled() { sqlDiagnosticsEnabledSpecified = false; }

        private bool? _hardwareMonitoringEnabled;
        /// <summary>
        /// Field 17, tag bytes 0x88 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"hardwareMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool hardwareMonitoringEnabled
        {
            get { return _hardwareMonitoringEnabled ?? default(bool); }
            set { _hardwareMonitoringEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool hardwareMonitoringEnabledSpecified
        {
          get { return _hardwareMonitoringEnabled != null; }
          set { if (value == (_hardwareMonitoringEnabled == null)) _hardwareMonitoringEnabled = value ? this.hardwareMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializehardwareMonitoringEnabled() { return hardwareMonitoringEnabledSpecified; }
        private void ResethardwareMonitoringEnabled() { hardwareMonitoringEnabledSpecified = false; }

        private bool? _jvmMonitoringEnabled;
        /// <summary>
        /// Field 18, tag bytes 0x90 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"jvmMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool jvmMonitoringEnabled
        {
            get { return _jvmMonitoringEnabled ?? default(bool); }
            set { _jvmMonitoringEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool jvmMonitoringEnabledSpecified
        {
          get { return _jvmMonitoringEnabled != null; }
          set { if (value == (_jvmMonitoringEnabled == null)) _jvmMonitoringEnabled = value ? this.jvmMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializejvmMonitoringEnabled() { return jvmMonitoringEnabledSpecified; }
        private void ResetjvmMonitoringEnabled() { jvmMonitoringEnabledSpecified = false; }

        private bool? _clrMonitoringEnabled;
        /// <summary>
        /// Field 19, tag bytes 0x98 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"clrMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool clrMonitoringEnabled
        {
            get { return _clrMonitoringEnabled ?? default(bool); }
            set { _clrMonitoringEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool clrMonitoringEnabledSpecified
        {
          get { return _clrMonitoringEnabled != null; }
          set { if (value == (_clrMonitoringEnabled == null)) _clrMonitoringEnabled = value ? this.clrMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializeclrMonitoringEnabled() { return clrMonitoringEnabledSpecified; }
        private void ResetclrMonitoringEnabled() { clrMonitoringEnabledSpecified = false; }

        private bool? _endUserExperienceMonitoringEnabled;
        /// <summary>
        /// Field 20, tag bytes 0xA0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"endUserExperienceMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool endUserExperienceMonitoringEnabled
        {
            get { return _endUserExperienceMonitoringEnabled ?? default(bool); }
            set { _endUserExperienceMonitoringEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool endUserExperienceMonitoringEnabledSpecified
        {
          get { return _endUserExperienceMonitoringEnabled != null; }
          set { if (value == (_endUserExperienceMonitoringEnabled == null)) _endUserExperienceMonitoringEnabled = value ? this.endUserExperienceMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializeendUserExperienceMonitoringEnabled() { return endUserExperienceMonitoringEnabledSpecified; }
        private void ResetendUserExperienceMonitoringEnabled() { endUserExperienceMonitoringEnabledSpecified = false; }

        private bool? _backendDetectionEnabled;
        /// <summary>
        /// Field 21, tag bytes 0xA8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"backendDetectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool backendDetectionEnabled
        {
            get { return _backendDetectionEnabled ?? default(bool); }
            set { _backendDetectionEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool backendDetectionEnabledSpecified
        {
          get { return _backendDetectionEnabled != null; }
          set { if (value == (_backendDetectionEnabled == null)) _backendDetectionEnabled = value ? this.backendDetectionEnabled : (bool?)null; }
        }
        private bool ShouldSerializebackendDetectionEnabled() { return backendDetectionEnabledSpecified; }
        private void ResetbackendDetectionEnabled() { backendDetectionEnabledSpecified = false; }

        private bool? _errorMonitoringEnabled;
        /// <summary>
        /// Field 22, tag bytes 0xB0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"errorMonitoringEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool errorMonitoringEnabled
        {
            get { return _errorMonitoringEnabled ?? default(bool); }
            set { _errorMonitoringEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool errorMonitoringEnabledSpecified
        {
          get { return _errorMonitoringEnabled != null; }
          set { if (value == (_errorMonitoringEnabled == null)) _errorMonitoringEnabled = value ? this.errorMonitoringEnabled : (bool?)null; }
        }
        private bool ShouldSerializeerrorMonitoringEnabled() { return errorMonitoringEnabledSpecified; }
        private void ReseterrorMonitoringEnabled() { errorMonitoringEnabledSpecified = false; }

        private bool? _customDashboardsEnabled;
        /// <summary>
        /// Field 23, tag bytes 0xB8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"customDashboardsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool customDashboardsEnabled
        {
            get { return _customDashboardsEnabled ?? default(bool); }
            set { _customDashboardsEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool customDashboardsEnabledSpecified
        {
          get { return _customDashboardsEnabled != null; }
          set { if (value == (_customDashboardsEnabled == null)) _customDashboardsEnabled = value ? this.customDashboardsEnabled : (bool?)null; }
        }
        private bool ShouldSerializecustomDashboardsEnabled() { return customDashboardsEnabledSpecified; }
        private void ResetcustomDashboardsEnabled() { customDashboardsEnabledSpecified = false; }

        private bool? _reportingEnabled;
        /// <summary>
        /// Field 24, tag bytes 0xC0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"reportingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool reportingEnabled
        {
            get { return _reportingEnabled ?? default(bool); }
            set { _reportingEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool reportingEnabledSpecified
        {
          get { return _reportingEnabled != null; }
          set { if (value == (_reportingEnabled == null)) _reportingEnabled = value ? this.reportingEnabled : (bool?)null; }
        }
        private bool ShouldSerializereportingEnabled() { return reportingEnabledSpecified; }
        private void ResetreportingEnabled() { reportingEnabledSpecified = false; }

        private bool? _baselinesEnabled;
        /// <summary>
        /// Field 25, tag bytes 0xC8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"baselinesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool baselinesEnabled
        {
            get { return _baselinesEnabled ?? default(bool); }
            set { _baselinesEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool baselinesEnabledSpecified
        {
          get { return _baselinesEnabled != null; }
          set { if (value == (_baselinesEnabled == null)) _baselinesEnabled = value ? this.baselinesEnabled : (bool?)null; }
        }
        private bool ShouldSerializebaselinesEnabled() { return baselinesEnabledSpecified; }
        private void ResetbaselinesEnabled() { baselinesEnabledSpecified = false; }

        private bool? _advancedAnalysisEnabled;
        /// <summary>
        /// Field 26, tag bytes 0xD0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"advancedAnalysisEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool advancedAnalysisEnabled
        {
            get { return _advancedAnalysisEnabled ?? default(bool); }
            set { _advancedAnalysisEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool advancedAnalysisEnabledSpecified
        {
          get { return _advancedAnalysisEnabled != null; }
          set { if (value == (_advancedAnalysisEnabled == null)) _advancedAnalysisEnabled = value ? this.advancedAnalysisEnabled : (bool?)null; }
        }
        private bool ShouldSerializeadvancedAnalysisEnabled() { return advancedAnalysisEnabledSpecified; }
        private void ResetadvancedAnalysisEnabled() { advancedAnalysisEnabledSpecified = false; }

        private bool? _policiesEnabled;
        /// <summary>
        /// Field 27, tag bytes 0xD8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"policiesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool policiesEnabled
        {
            get { return _policiesEnabled ?? default(bool); }
            set { _policiesEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool policiesEnabledSpecified
        {
          get { return _policiesEnabled != null; }
          set { if (value == (_policiesEnabled == null)) _policiesEnabled = value ? this.policiesEnabled : (bool?)null; }
        }
        private bool ShouldSerializepoliciesEnabled() { return policiesEnabledSpecified; }
        private void ResetpoliciesEnabled() { policiesEnabledSpecified = false; }

        private bool? _alertingEnabled;
        /// <summary>
        /// Field 28, tag bytes 0xE0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"alertingEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool alertingEnabled
        {
            get { return _alertingEnabled ?? default(bool); }
            set { _alertingEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool alertingEnabledSpecified
        {
          get { return _alertingEnabled != null; }
          set { if (value == (_alertingEnabled == null)) _alertingEnabled = value ? this.alertingEnabled : (bool?)null; }
        }
        private bool ShouldSerializealertingEnabled() { return alertingEnabledSpecified; }
        private void ResetalertingEnabled() { alertingEnabledSpecified = false; }

        private bool? _informationPointsEnabled;
        /// <summary>
        /// Field 29, tag bytes 0xE8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"informationPointsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool informationPointsEnabled
        {
            get { return _informationPointsEnabled ?? default(bool); }
            set { _informationPointsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool informationPointsEnabledSpecified
        {
          get { return _informationPointsEnabled != null; }
          set { if (value == (_informationPointsEnabled == null)) _informationPointsEnabled = value ? this.informationPointsEnabled : (bool?)null; }
        }
        private bool ShouldSerializeinformationPointsEnabled() { return informationPointsEnabledSpecified; }
        private void ResetinformationPointsEnabled() { informationPointsEnabledSpecified = false; }

        private bool? _topCallsEnabled;
        /// <summary>
        /// Field 30, tag bytes 0xF0 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"topCallsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool topCallsEnabled
        {
            get { return _topCallsEnabled ?? default(bool); }
            set { _topCallsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool topCallsEnabledSpecified
        {
          get { return _topCallsEnabled != null; }
          set { if (value == (_topCallsEnabled == null)) _topCallsEnabled = value ? this.topCallsEnabled : (bool?)null; }
        }
        private bool ShouldSerializetopCallsEnabled() { return topCallsEnabledSpecified; }
        private void ResettopCallsEnabled() { topCallsEnabledSpecified = false; }

        private bool? _problemsEnabled;
        /// <summary>
        /// Field 31, tag bytes 0xF8 0x01.
        /// </summary>
        [global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"problemsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool problemsEnabled
        {
            get { return _problemsEnabled ?? default(bool); }
            set { _problemsEnabled = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool problemsEnabledSpecified
        {
          get { return _problemsEnabled != null; }
          set { if (value == (_problemsEnabled == null)) _problemsEnabled = value ? this.problemsEnabled : (bool?)null; }
        }
        private bool ShouldSerializeproblemsEnabled() { return problemsEnabledSpecified; }
        private void ResetproblemsEnabled() { problemsEnabledSpecified = false; }

        private bool? _informationalEventsEnabled;
        /// <summary>
        /// Field 32: 32 &lt;&lt; 3 = 256, so the low seven bits are zero and the tag is 0x80 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name=@"informationalEventsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool informationalEventsEnabled
        {
            get { return _informationalEventsEnabled ?? default(bool); }
            set { _informationalEventsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool informationalEventsEnabledSpecified
        {
          get { return _informationalEventsEnabled != null; }
          set { if (value == (_informationalEventsEnabled == null)) _informationalEventsEnabled = value ? this.informationalEventsEnabled : (bool?)null; }
        }
        private bool ShouldSerializeinformationalEventsEnabled() { return informationalEventsEnabledSpecified; }
        private void ResetinformationalEventsEnabled() { informationalEventsEnabledSpecified = false; }

        private bool? _metricBrowserEnabled;
        /// <summary>
        /// Field 33, tag bytes 0x88 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"metricBrowserEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool metricBrowserEnabled
        {
            get { return _metricBrowserEnabled ?? default(bool); }
            set { _metricBrowserEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool metricBrowserEnabledSpecified
        {
          get { return _metricBrowserEnabled != null; }
          set { if (value == (_metricBrowserEnabled == null)) _metricBrowserEnabled = value ? this.metricBrowserEnabled : (bool?)null; }
        }
        private bool ShouldSerializemetricBrowserEnabled() { return metricBrowserEnabledSpecified; }
        private void ResetmetricBrowserEnabled() { metricBrowserEnabledSpecified = false; }

        private long? _timestamp;
        /// <summary>
        /// Field 34, varint tag 272, written as 0x90 0x02. A timestamp explicitly set to 0 is still
        /// written, because presence rather than value governs output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp ?? default(long); }
            set { _timestamp = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool timestampSpecified
        {
          get { return _timestamp != null; }
          // Clearing with timestampSpecified = false and then setting it back to true does not
          // restore the old value. It stores 0L, since the getter is read after the field was
          // nulled.
          set { if (value == (_timestamp == null)) _timestamp = value ? this.timestamp : (long?)null; }
        }
        private bool ShouldSerializetimestamp() { return timestampSpecified; }
        private void Resettimestamp() { timestampSpecified = false; }

        private bool? _dataCollectorsEnabled;
        /// <summary>
        /// Field 35, tag bytes 0x98 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"dataCollectorsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dataCollectorsEnabled
        {
            get { return _dataCollectorsEnabled ?? default(bool); }
            set { _dataCollectorsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool dataCollectorsEnabledSpecified
        {
          get { return _dataCollectorsEnabled != null; }
          set { if (value == (_dataCollectorsEnabled == null)) _dataCollectorsEnabled = value ? this.dataCollectorsEnabled : (bool?)null; }
        }
        private bool ShouldSerializedataCollectorsEnabled() { return dataCollectorsEnabledSpecified; }
        private void ResetdataCollectorsEnabled() { dataCollectorsEnabledSpecified = false; }

        private bool? _customExitPointsEnabled;
        /// <summary>
        /// Field 36, tag bytes 0xA0 0x02.
        /// </summary>
        [global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"customExitPointsEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool customExitPointsEnabled
        {
            get { return _customExitPointsEnabled ?? default(bool); }
            set { _customExitPointsEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool customExitPointsEnabledSpecified
        {
          get { return _customExitPointsEnabled != null; }
          set { if (value == (_customExitPointsEnabled == null)) _customExitPointsEnabled = value ? this.customExitPointsEnabled : (bool?)null; }
        }
        private bool ShouldSerializecustomExitPointsEnabled() { return customExitPointsEnabledSpecified; }
        private void ResetcustomExitPointsEnabled() { customExitPointsEnabledSpecified = false; }

        /// <summary>
        /// Strings use null for unset, so an empty string is a real value here, distinct from
        /// absence.
        /// </summary>
        private string _edition;
        /// <summary>
        /// Field 37 with length-delimited wire type gives (37 &lt;&lt; 3) | 2 = 298, so the tag
        /// bytes are 0xAA 0x02, followed by the UTF-8 byte length and the bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"edition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string edition
        {
            // Never returns null: unset reads as the empty string, so only editionSpecified
            // separates null from an explicit "".
            get { return _edition ?? ""; }
            // Unlike the value-type properties, this setter accepts null, which clears presence
            // just as editionSpecified = false does; assigning "" marks the field present.
            set { _edition = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool editionSpecified
        {
          get { return _edition != null; }
          // Setting true on a null edition stores "" through the getter, so the field is then
          // written as 0xAA 0x02 0x00, an empty string with length zero.
          set { if (value == (_edition == null)) _edition = value ? this.edition : (string)null; }
        }
        private bool ShouldSerializeedition() { return editionSpecified; }
        private void Resetedition() { editionSpecified = false; }

        /// <summary>
        /// Stays null until the library, or a caller, asks for the extension object with
        /// createIfMissing set to true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// An explicit interface implementation, reachable only through an IExtensible reference.
        /// Passing the field by ref lets the library helper allocate the object on first need and
        /// keep it in this instance. With createIfMissing false it can hand back null.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}

#pragma warning restore CS1591, CS0612

#endregion
