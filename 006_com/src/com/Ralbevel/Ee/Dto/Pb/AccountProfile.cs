namespace Com.Ralbevel.Ee.Dto.Pb {
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    internal sealed class AccountProfile : Google.Protobuf.IMessage<AccountProfile>, Google.Protobuf.IMessage, System.IEquatable<AccountProfile>, Google.Protobuf.IDeepCloneable<AccountProfile>, Google.Protobuf.IBufferMessage {
        private static readonly Google.Protobuf.MessageParser<AccountProfile> _parser = new Google.Protobuf.MessageParser<AccountProfile>(() => new AccountProfile());
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<AccountProfile> Parser {
            get { return _parser; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get { return DTOProtocolBuffersReflection.Descriptor.MessageTypes[0]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AccountProfile() {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AccountProfile(AccountProfile other) : this() {
            dataRetentionInMinutes_ = other.dataRetentionInMinutes_;
            agentTypesSupported_ = other.agentTypesSupported_.Clone();
            automationEnabled_ = other.automationEnabled_;
            azureAutoScalingEnabled_ = other.azureAutoScalingEnabled_;
            systemsPanelEnabled_ = other.systemsPanelEnabled_;
            memoryMonitoringEnabled_ = other.memoryMonitoringEnabled_;
            startDateOfTrial_ = other.startDateOfTrial_;
            endDateOfTrial_ = other.endDateOfTrial_;
            businessTransactionLimit_ = other.businessTransactionLimit_;
            nodeLimit_ = other.nodeLimit_;
            transactionCorrelationEnabled_ = other.transactionCorrelationEnabled_;
            snapshotsEnabled_ = other.snapshotsEnabled_;
            snapshotsWithFullCallGraphsEnabled_ = other.snapshotsWithFullCallGraphsEnabled_;
            automaticSnapshotsForSlowAndErrorRequestsEnabled_ = other.automaticSnapshotsForSlowAndErrorRequestsEnabled_;
            sqlDiagnosticsEnabled_ = other.sqlDiagnosticsEnabled_;
            hardwareMonitoringEnabled_ = other.hardwareMonitoringEnabled_;
            jvmMonitoringEnabled_ = other.jvmMonitoringEnabled_;
            clrMonitoringEnabled_ = other.clrMonitoringEnabled_;
            endUserExperienceMonitoringEnabled_ = other.endUserExperienceMonitoringEnabled_;
            backendDetectionEnabled_ = other.backendDetectionEnabled_;
            errorMonitoringEnabled_ = other.errorMonitoringEnabled_;
            customDashboardsEnabled_ = other.customDashboardsEnabled_;
            reportingEnabled_ = other.reportingEnabled_;
            baselinesEnabled_ = other.baselinesEnabled_;
            advancedAnalysisEnabled_ = other.advancedAnalysisEnabled_;
            policiesEnabled_ = other.policiesEnabled_;
            alertingEnabled_ = other.alertingEnabled_;
            informationPointsEnabled_ = other.informationPointsEnabled_;
            topCallsEnabled_ = other.topCallsEnabled_;
            problemsEnabled_ = other.problemsEnabled_;
            informationalEventsEnabled_ = other.informationalEventsEnabled_;
            metricBrowserEnabled_ = other.metricBrowserEnabled_;
            timestamp_ = other.timestamp_;
            dataCollectorsEnabled_ = other.dataCollectorsEnabled_;
            customExitPointsEnabled_ = other.customExitPointsEnabled_;
            edition_ = other.edition_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AccountProfile Clone() {
            return new AccountProfile(this);
        }

        /// <summary>Field number for the "dataRetentionInMinutes" field.</summary>
        public const int DataRetentionInMinutesFieldNumber = 1;
        private int dataRetentionInMinutes_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int DataRetentionInMinutes {
            get { return dataRetentionInMinutes_; }
            set {
                dataRetentionInMinutes_ = value;
            }
        }

        /// <summary>Field number for the "agentTypesSupported" field.</summary>
        public const int AgentTypesSupportedFieldNumber = 3;
        private static readonly Google.Protobuf.FieldCodec<string> _repeated_agentTypesSupported_codec = Google.Protobuf.FieldCodec.ForString(26);
        private readonly Google.Protobuf.Collections.RepeatedField<string> agentTypesSupported_ = new Google.Protobuf.Collections.RepeatedField<string>();
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.Collections.RepeatedField<string> AgentTypesSupported {
            get { return agentTypesSupported_; }
        }

        /// <summary>Field number for the "automationEnabled" field.</summary>
        public const int AutomationEnabledFieldNumber = 4;
        private bool automationEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AutomationEnabled {
            get { return automationEnabled_; }
            set {
                automationEnabled_ = value;
            }
        }

        /// <summary>Field number for the "azureAutoScalingEnabled" field.</summary>
        public const int AzureAutoScalingEnabledFieldNumber = 5;
        private bool azureAutoScalingEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AzureAutoScalingEnabled {
            get { return azureAutoScalingEnabled_; }
            set {
                azureAutoScalingEnabled_ = value;
            }
        }

        /// <summary>Field number for the "systemsPanelEnabled" field.</summary>
        public const int SystemsPanelEnabledFieldNumber = 6;
        private bool systemsPanelEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SystemsPanelEnabled {
            get { return systemsPanelEnabled_; }
            set {
                systemsPanelEnabled_ = value;
            }
        }

        /// <summary>Field number for the "memoryMonitoringEnabled" field.</summary>
        public const int MemoryMonitoringEnabledFieldNumber = 7;
        private bool memoryMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool MemoryMonitoringEnabled {
            get { return memoryMonitoringEnabled_; }
            set {
                memoryMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "startDateOfTrial" field.</summary>
        public const int StartDateOfTrialFieldNumber = 8;
        private long startDateOfTrial_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long StartDateOfTrial {
            get { return startDateOfTrial_; }
            set {
                startDateOfTrial_ = value;
            }
        }

        /// <summary>Field number for the "endDateOfTrial" field.</summary>
        public const int EndDateOfTrialFieldNumber = 9;
        private long endDateOfTrial_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long EndDateOfTrial {
            get { return endDateOfTrial_; }
            set {
                endDateOfTrial_ = value;
            }
        }

        /// <summary>Field number for the "businessTransactionLimit" field.</summary>
        public const int BusinessTransactionLimitFieldNumber = 10;
        private int businessTransactionLimit_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int BusinessTransactionLimit {
            get { return businessTransactionLimit_; }
            set {
                businessTransactionLimit_ = value;
            }
        }

        /// <summary>Field number for the "nodeLimit" field.</summary>
        public const int NodeLimitFieldNumber = 11;
        private int nodeLimit_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int NodeLimit {
            get { return nodeLimit_; }
            set {
                nodeLimit_ = value;
            }
        }

        /// <summary>Field number for the "transactionCorrelationEnabled" field.</summary>
        public const int TransactionCorrelationEnabledFieldNumber = 12;
        private bool transactionCorrelationEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool TransactionCorrelationEnabled {
            get { return transactionCorrelationEnabled_; }
            set {
                transactionCorrelationEnabled_ = value;
            }
        }

        /// <summary>Field number for the "snapshotsEnabled" field.</summary>
        public const int SnapshotsEnabledFieldNumber = 13;
        private bool snapshotsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SnapshotsEnabled {
            get { return snapshotsEnabled_; }
            set {
                snapshotsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "snapshotsWithFullCallGraphsEnabled" field.</summary>
        public const int SnapshotsWithFullCallGraphsEnabledFieldNumber = 14;
        private bool snapshotsWithFullCallGraphsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SnapshotsWithFullCallGraphsEnabled {
            get { return snapshotsWithFullCallGraphsEnabled_; }
            set {
                snapshotsWithFullCallGraphsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "automaticSnapshotsForSlowAndErrorRequestsEnabled" field.</summary>
        public const int AutomaticSnapshotsForSlowAndErrorRequestsEnabledFieldNumber = 15;
        private bool automaticSnapshotsForSlowAndErrorRequestsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AutomaticSnapshotsForSlowAndErrorRequestsEnabled {
            get { return automaticSnapshotsForSlowAndErrorRequestsEnabled_; }
            set {
                automaticSnapshotsForSlowAndErrorRequestsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "sqlDiagnosticsEnabled" field.</summary>
        public const int SqlDiagnosticsEnabledFieldNumber = 16;
        private bool sqlDiagnosticsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SqlDiagnosticsEnabled {
            get { return sqlDiagnosticsEnabled_; }
            set {
                sqlDiagnosticsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "hardwareMonitoringEnabled" field.</summary>
        public const int HardwareMonitoringEnabledFieldNumber = 17;
        private bool hardwareMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HardwareMonitoringEnabled {
            get { return hardwareMonitoringEnabled_; }
            set {
                hardwareMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "jvmMonitoringEnabled" field.</summary>
        public const int JvmMonitoringEnabledFieldNumber = 18;
        private bool jvmMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool JvmMonitoringEnabled {
            get { return jvmMonitoringEnabled_; }
            set {
                jvmMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "clrMonitoringEnabled" field.</summary>
        public const int ClrMonitoringEnabledFieldNumber = 19;
        private bool clrMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ClrMonitoringEnabled {
            get { return clrMonitoringEnabled_; }
            set {
                clrMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "endUserExperienceMonitoringEnabled" field.</summary>
        public const int EndUserExperienceMonitoringEnabledFieldNumber = 20;
        private bool endUserExperienceMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool EndUserExperienceMonitoringEnabled {
            get { return endUserExperienceMonitoringEnabled_; }
            set {
                endUserExperienceMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "backendDetectionEnabled" field.</summary>
        public const int BackendDetectionEnabledFieldNumber = 21;
        private bool backendDetectionEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool BackendDetectionEnabled {
            get { return backendDetectionEnabled_; }
            set {
                backendDetectionEnabled_ = value;
            }
        }

        /// <summary>Field number for the "errorMonitoringEnabled" field.</summary>
        public const int ErrorMonitoringEnabledFieldNumber = 22;
        private bool errorMonitoringEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ErrorMonitoringEnabled {
            get { return errorMonitoringEnabled_; }
            set {
                errorMonitoringEnabled_ = value;
            }
        }

        /// <summary>Field number for the "customDashboardsEnabled" field.</summary>
        public const int CustomDashboardsEnabledFieldNumber = 23;
        private bool customDashboardsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool CustomDashboardsEnabled {
            get { return customDashboardsEnabled_; }
            set {
                customDashboardsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "reportingEnabled" field.</summary>
        public const int ReportingEnabledFieldNumber = 24;
        private bool reportingEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ReportingEnabled {
            get { return reportingEnabled_; }
            set {
                reportingEnabled_ = value;
            }
        }

        /// <summary>Field number for the "baselinesEnabled" field.</summary>
        public const int BaselinesEnabledFieldNumber = 25;
        private bool baselinesEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool BaselinesEnabled {
            get { return baselinesEnabled_; }
            set {
                baselinesEnabled_ = value;
            }
        }

        /// <summary>Field number for the "advancedAnalysisEnabled" field.</summary>
        public const int AdvancedAnalysisEnabledFieldNumber = 26;
        private bool advancedAnalysisEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AdvancedAnalysisEnabled {
            get { return advancedAnalysisEnabled_; }
            set {
                advancedAnalysisEnabled_ = value;
            }
        }

        /// <summary>Field number for the "policiesEnabled" field.</summary>
        public const int PoliciesEnabledFieldNumber = 27;
        private bool policiesEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool PoliciesEnabled {
            get { return policiesEnabled_; }
            set {
                policiesEnabled_ = value;
            }
        }

        /// <summary>Field number for the "alertingEnabled" field.</summary>
        public const int AlertingEnabledFieldNumber = 28;
        private bool alertingEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool AlertingEnabled {
            get { return alertingEnabled_; }
            set {
                alertingEnabled_ = value;
            }
        }

        /// <summary>Field number for the "informationPointsEnabled" field.</summary>
        public const int InformationPointsEnabledFieldNumber = 29;
        private bool informationPointsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool InformationPointsEnabled {
            get { return informationPointsEnabled_; }
            set {
                informationPointsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "topCallsEnabled" field.</summary>
        public const int TopCallsEnabledFieldNumber = 30;
        private bool topCallsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool TopCallsEnabled {
            get { return topCallsEnabled_; }
            set {
                topCallsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "problemsEnabled" field.</summary>
        public const int ProblemsEnabledFieldNumber = 31;
        private bool problemsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool ProblemsEnabled {
            get { return problemsEnabled_; }
            set {
                problemsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "informationalEventsEnabled" field.</summary>
        public const int InformationalEventsEnabledFieldNumber = 32;
        private bool informationalEventsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool InformationalEventsEnabled {
            get { return informationalEventsEnabled_; }
            set {
                informationalEventsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "metricBrowserEnabled" field.</summary>
        public const int MetricBrowserEnabledFieldNumber = 33;
        private bool metricBrowserEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool MetricBrowserEnabled {
            get { return metricBrowserEnabled_; }
            set {
                metricBrowserEnabled_ = value;
            }
        }

        /// <summary>Field number for the "timestamp" field.</summary>
        public const int TimestampFieldNumber = 34;
        private long timestamp_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long Timestamp {
            get { return timestamp_; }
            set {
                timestamp_ = value;
            }
        }

        /// <summary>Field number for the "dataCollectorsEnabled" field.</summary>
        public const int DataCollectorsEnabledFieldNumber = 35;
        private bool dataCollectorsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool DataCollectorsEnabled {
            get { return dataCollectorsEnabled_; }
            set {
                dataCollectorsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "customExitPointsEnabled" field.</summary>
        public const int CustomExitPointsEnabledFieldNumber = 36;
        private bool customExitPointsEnabled_;
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool CustomExitPointsEnabled {
            get { return customExitPointsEnabled_; }
            set {
                customExitPointsEnabled_ = value;
            }
        }

        /// <summary>Field number for the "edition" field.</summary>
        public const int EditionFieldNumber = 37;
        private string edition_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Edition {
            get { return edition_; }
            set {
                edition_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as AccountProfile);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AccountProfile other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (DataRetentionInMinutes != other.DataRetentionInMinutes) return false;
            if (!agentTypesSupported_.Equals(other.agentTypesSupported_)) return false;
            if (AutomationEnabled != other.AutomationEnabled) return false;
            if (AzureAutoScalingEnabled != other.AzureAutoScalingEnabled) return false;
            if (SystemsPanelEnabled != other.SystemsPanelEnabled) return false;
            if (MemoryMonitoringEnabled != other.MemoryMonitoringEnabled) return false;
            if (StartDateOfTrial != other.StartDateOfTrial) return false;
            if (EndDateOfTrial != other.EndDateOfTrial) return false;
            if (BusinessTransactionLimit != other.BusinessTransactionLimit) return false;
            if (NodeLimit != other.NodeLimit) return false;
            if (TransactionCorrelationEnabled != other.TransactionCorrelationEnabled) return false;
            if (SnapshotsEnabled != other.SnapshotsEnabled) return false;
            if (SnapshotsWithFullCallGraphsEnabled != other.SnapshotsWithFullCallGraphsEnabled) return false;
            if (AutomaticSnapshotsForSlowAndErrorRequestsEnabled != other.AutomaticSnapshotsForSlowAndErrorRequestsEnabled) return false;
            if (SqlDiagnosticsEnabled != other.SqlDiagnosticsEnabled) return false;
            if (HardwareMonitoringEnabled != other.HardwareMonitoringEnabled) return false;
            if (JvmMonitoringEnabled != other.JvmMonitoringEnabled) return false;
            if (ClrMonitoringEnabled != other.ClrMonitoringEnabled) return false;
            if (EndUserExperienceMonitoringEnabled != other.EndUserExperienceMonitoringEnabled) return false;
            if (BackendDetectionEnabled != other.BackendDetectionEnabled) return false;
            if (ErrorMonitoringEnabled != other.ErrorMonitoringEnabled) return false;
            if (CustomDashboardsEnabled != other.CustomDashboardsEnabled) return false;
            if (ReportingEnabled != other.ReportingEnabled) return false;
            if (BaselinesEnabled != other.BaselinesEnabled) return false;
            if (AdvancedAnalysisEnabled != other.AdvancedAnalysisEnabled) return false;
            if (PoliciesEnabled != other.PoliciesEnabled) return false;
            if (AlertingEnabled != other.AlertingEnabled) return false;
            if (InformationPointsEnabled != other.InformationPointsEnabled) return false;
            if (TopCallsEnabled != other.TopCallsEnabled) return false;
            if (ProblemsEnabled != other.ProblemsEnabled) return false;
            if (InformationalEventsEnabled != other.InformationalEventsEnabled) return false;
            if (MetricBrowserEnabled != other.MetricBrowserEnabled) return false;
            if (Timestamp != other.Timestamp) return false;
            if (DataCollectorsEnabled != other.DataCollectorsEnabled) return false;
            if (CustomExitPointsEnabled != other.CustomExitPointsEnabled) return false;
            if (Edition != other.Edition) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (DataRetentionInMinutes != 0) hash ^= DataRetentionInMinutes.GetHashCode();
            hash ^= agentTypesSupported_.GetHashCode();
            if (AutomationEnabled) hash ^= AutomationEnabled.GetHashCode();
            if (AzureAutoScalingEnabled) hash ^= AzureAutoScalingEnabled.GetHashCode();
            if (SystemsPanelEnabled) hash ^= SystemsPanelEnabled.GetHashCode();
            if (MemoryMonitoringEnabled) hash ^= MemoryMonitoringEnabled.GetHashCode();
            if (StartDateOfTrial != 0L) hash ^= StartDateOfTrial.GetHashCode();
            if (EndDateOfTrial != 0L) hash ^= EndDateOfTrial.GetHashCode();
            if (BusinessTransactionLimit != 0) hash ^= BusinessTransactionLimit.GetHashCode();
            if (NodeLimit != 0) hash ^= NodeLimit.GetHashCode();
            if (TransactionCorrelationEnabled) hash ^= TransactionCorrelationEnabled.GetHashCode();
            if (SnapshotsEnabled) hash ^= SnapshotsEnabled.GetHashCode();
            if (SnapshotsWithFullCallGraphsEnabled) hash ^= SnapshotsWithFullCallGraphsEnabled.GetHashCode();
            if (AutomaticSnapshotsForSlowAndErrorRequestsEnabled) hash ^= AutomaticSnapshotsForSlowAndErrorRequestsEnabled.GetHashCode();
            if (SqlDiagnosticsEnabled) hash ^= SqlDiagnosticsEnabled.GetHashCode();
            if (HardwareMonitoringEnabled) hash ^= HardwareMonitoringEnabled.GetHashCode();
            if (JvmMonitoringEnabled) hash ^= JvmMonitoringEnabled.GetHashCode();
            if (ClrMonitoringEnabled) hash ^= ClrMonitoringEnabled.GetHashCode();
            if (EndUserExperienceMonitoringEnabled) hash ^= EndUserExperienceMonitoringEnabled.GetHashCode();
            if (BackendDetectionEnabled) hash ^= BackendDetectionEnabled.GetHashCode();
            if (ErrorMonitoringEnabled) hash ^= ErrorMonitoringEnabled.GetHashCode();
            if (CustomDashboardsEnabled) hash ^= CustomDashboardsEnabled.GetHashCode();
            if (ReportingEnabled) hash ^= ReportingEnabled.GetHashCode();
            if (BaselinesEnabled) hash ^= BaselinesEnabled.GetHashCode();
            if (AdvancedAnalysisEnabled) hash ^= AdvancedAnalysisEnabled.GetHashCode();
            if (PoliciesEnabled) hash ^= PoliciesEnabled.GetHashCode();
            if (AlertingEnabled) hash ^= AlertingEnabled.GetHashCode();
            if (InformationPointsEnabled) hash ^= InformationPointsEnabled.GetHashCode();
            if (TopCallsEnabled) hash ^= TopCallsEnabled.GetHashCode();
            if (ProblemsEnabled) hash ^= ProblemsEnabled.GetHashCode();
            if (InformationalEventsEnabled) hash ^= InformationalEventsEnabled.GetHashCode();
            if (MetricBrowserEnabled) hash ^= MetricBrowserEnabled.GetHashCode();
            if (Timestamp != 0L) hash ^= Timestamp.GetHashCode();
            if (DataCollectorsEnabled) hash ^= DataCollectorsEnabled.GetHashCode();
            if (CustomExitPointsEnabled) hash ^= CustomExitPointsEnabled.GetHashCode();
            if (Edition.Length != 0) hash ^= Edition.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
            if (DataRetentionInMinutes != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(DataRetentionInMinutes);
            }
            agentTypesSupported_.WriteTo(ref output, _repeated_agentTypesSupported_codec);
            if (AutomationEnabled) {
                output.WriteRawTag(32);
                output.WriteBool(AutomationEnabled);
            }
            if (AzureAutoScalingEnabled) {
                output.WriteRawTag(40);
                output.WriteBool(AzureAutoScalingEnabled);
            }
            if (SystemsPanelEnabled) {
                output.WriteRawTag(48);
                output.WriteBool(SystemsPanelEnabled);
            }
            if (MemoryMonitoringEnabled) {
                output.WriteRawTag(56);
                output.WriteBool(MemoryMonitoringEnabled);
            }
            if (StartDateOfTrial != 0L) {
                output.WriteRawTag(64);
                output.WriteInt64(StartDateOfTrial);
            }
            if (EndDateOfTrial != 0L) {
                output.WriteRawTag(72);
                output.WriteInt64(EndDateOfTrial);
            }
            if (BusinessTransactionLimit != 0) {
                output.WriteRawTag(80);
                output.WriteInt32(BusinessTransactionLimit);
            }
            if (NodeLimit != 0) {
                output.WriteRawTag(88);
                output.WriteInt32(NodeLimit);
            }
            if (TransactionCorrelationEnabled) {
                output.WriteRawTag(96);
                output.WriteBool(TransactionCorrelationEnabled);
            }
            if (SnapshotsEnabled) {
                output.WriteRawTag(104);
                output.WriteBool(SnapshotsEnabled);
            }
            if (SnapshotsWithFullCallGraphsEnabled) {
                output.WriteRawTag(112);
                output.WriteBool(SnapshotsWithFullCallGraphsEnabled);
            }
            if (AutomaticSnapshotsForSlowAndErrorRequestsEnabled) {
                output.WriteRawTag(120);
                output.WriteBool(AutomaticSnapshotsForSlowAndErrorRequestsEnabled);
            }
            if (SqlDiagnosticsEnabled) {
                output.WriteRawTag(128, 1);
                output.WriteBool(SqlDiagnosticsEnabled);
            }
            if (HardwareMonitoringEnabled) {
                output.WriteRawTag(136, 1);
                output.WriteBool(HardwareMonitoringEnabled);
            }
            if (JvmMonitoringEnabled) {
                output.WriteRawTag(144, 1);
                output.WriteBool(JvmMonitoringEnabled);
            }
            if (ClrMonitoringEnabled) {
                output.WriteRawTag(152, 1);
                output.WriteBool(ClrMonitoringEnabled);
            }
            if (EndUserExperienceMonitoringEnabled) {
                output.WriteRawTag(160, 1);
                output.WriteBool(EndUserExperienceMonitoringEnabled);
            }
            if (BackendDetectionEnabled) {
                output.WriteRawTag(168, 1);
                output.WriteBool(BackendDetectionEnabled);
            }
            if (ErrorMonitoringEnabled) {
                output.WriteRawTag(176, 1);
                output.WriteBool(ErrorMonitoringEnabled);
            }
            if (CustomDashboardsEnabled) {
                output.WriteRawTag(184, 1);
                output.WriteBool(CustomDashboardsEnabled);
            }
            if (ReportingEnabled) {
                output.WriteRawTag(192, 1);
                output.WriteBool(ReportingEnabled);
            }
            if (BaselinesEnabled) {
                output.WriteRawTag(200, 1);
                output.WriteBool(BaselinesEnabled);
            }
            if (AdvancedAnalysisEnabled) {
                output.WriteRawTag(208, 1);
                output.WriteBool(AdvancedAnalysisEnabled);
            }
            if (PoliciesEnabled) {
                output.WriteRawTag(216, 1);
                output.WriteBool(PoliciesEnabled);
            }
            if (AlertingEnabled) {
                output.WriteRawTag(224, 1);
                output.WriteBool(AlertingEnabled);
            }
            if (InformationPointsEnabled) {
                output.WriteRawTag(232, 1);
                output.WriteBool(InformationPointsEnabled);
            }
            if (TopCallsEnabled) {
                output.WriteRawTag(240, 1);
                output.WriteBool(TopCallsEnabled);
            }
            if (ProblemsEnabled) {
                output.WriteRawTag(248, 1);
                output.WriteBool(ProblemsEnabled);
            }
            if (InformationalEventsEnabled) {
                output.WriteRawTag(128, 2);
                output.WriteBool(InformationalEventsEnabled);
            }
            if (MetricBrowserEnabled) {
                output.WriteRawTag(136, 2);
                output.WriteBool(MetricBrowserEnabled);
            }
            if (Timestamp != 0L) {
                output.WriteRawTag(144, 2);
                output.WriteInt64(Timestamp);
            }
            if (DataCollectorsEnabled) {
                output.WriteRawTag(152, 2);
                output.WriteBool(DataCollectorsEnabled);
            }
            if (CustomExitPointsEnabled) {
                output.WriteRawTag(160, 2);
                output.WriteBool(CustomExitPointsEnabled);
            }
            if (Edition.Length != 0) {
                output.WriteRawTag(170, 2);
                output.WriteString(Edition);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (DataRetentionInMinutes != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(DataRetentionInMinutes);
            }
            size += agentTypesSupported_.CalculateSize(_repeated_agentTypesSupported_codec);
            if (AutomationEnabled) size += 1 + 1;
            if (AzureAutoScalingEnabled) size += 1 + 1;
            if (SystemsPanelEnabled) size += 1 + 1;
            if (MemoryMonitoringEnabled) size += 1 + 1;
            if (StartDateOfTrial != 0L) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(StartDateOfTrial);
            }
            if (EndDateOfTrial != 0L) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(EndDateOfTrial);
            }
            if (BusinessTransactionLimit != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(BusinessTransactionLimit);
            }
            if (NodeLimit != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(NodeLimit);
            }
            if (TransactionCorrelationEnabled) size += 1 + 1;
            if (SnapshotsEnabled) size += 1 + 1;
            if (SnapshotsWithFullCallGraphsEnabled) size += 1 + 1;
            if (AutomaticSnapshotsForSlowAndErrorRequestsEnabled) size += 1 + 1;
            if (SqlDiagnosticsEnabled) size += 2 + 1;
            if (HardwareMonitoringEnabled) size += 2 + 1;
            if (JvmMonitoringEnabled) size += 2 + 1;
            if (ClrMonitoringEnabled) size += 2 + 1;
            if (EndUserExperienceMonitoringEnabled) size += 2 + 1;
            if (BackendDetectionEnabled) size += 2 + 1;
            if (ErrorMonitoringEnabled) size += 2 + 1;
            if (CustomDashboardsEnabled) size += 2 + 1;
            if (ReportingEnabled) size += 2 + 1;
            if (BaselinesEnabled) size += 2 + 1;
            if (AdvancedAnalysisEnabled) size += 2 + 1;
            if (PoliciesEnabled) size += 2 + 1;
            if (AlertingEnabled) size += 2 + 1;
            if (InformationPointsEnabled) size += 2 + 1;
            if (TopCallsEnabled) size += 2 + 1;
            if (ProblemsEnabled) size += 2 + 1;
            if (InformationalEventsEnabled) size += 2 + 1;
            if (MetricBrowserEnabled) size += 2 + 1;
            if (Timestamp != 0L) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Timestamp);
            }
            if (DataCollectorsEnabled) size += 2 + 1;
            if (CustomExitPointsEnabled) size += 2 + 1;
            if (Edition.Length != 0) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Edition);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AccountProfile other) {
            if (other == null) {
                return;
            }
            if (other.DataRetentionInMinutes != 0) {
                DataRetentionInMinutes = other.DataRetentionInMinutes;
            }
            agentTypesSupported_.Add(other.agentTypesSupported_);
            if (other.AutomationEnabled) {
                AutomationEnabled = other.AutomationEnabled;
            }
            if (other.AzureAutoScalingEnabled) {
                AzureAutoScalingEnabled = other.AzureAutoScalingEnabled;
            }
            if (other.SystemsPanelEnabled) {
                SystemsPanelEnabled = other.SystemsPanelEnabled;
            }
            if (other.MemoryMonitoringEnabled) {
                MemoryMonitoringEnabled = other.MemoryMonitoringEnabled;
            }
            if (other.StartDateOfTrial != 0L) {
                StartDateOfTrial = other.StartDateOfTrial;
            }
            if (other.EndDateOfTrial != 0L) {
                EndDateOfTrial = other.EndDateOfTrial;
            }
            if (other.BusinessTransactionLimit != 0) {
                BusinessTransactionLimit = other.BusinessTransactionLimit;
            }
            if (other.NodeLimit != 0) {
                NodeLimit = other.NodeLimit;
            }
            if (other.TransactionCorrelationEnabled) {
                TransactionCorrelationEnabled = other.TransactionCorrelationEnabled;
            }
            if (other.SnapshotsEnabled) {
                SnapshotsEnabled = other.SnapshotsEnabled;
            }
            if (other.SnapshotsWithFullCallGraphsEnabled) {
                SnapshotsWithFullCallGraphsEnabled = other.SnapshotsWithFullCallGraphsEnabled;
            }
            if (other.AutomaticSnapshotsForSlowAndErrorRequestsEnabled) {
                AutomaticSnapshotsForSlowAndErrorRequestsEnabled = other.AutomaticSnapshotsForSlowAndErrorRequestsEnabled;
            }
            if (other.SqlDiagnosticsEnabled) {
                SqlDiagnosticsEnabled = other.SqlDiagnosticsEnabled;
            }
            if (other.HardwareMonitoringEnabled) {
                HardwareMonitoringEnabled = other.HardwareMonitoringEnabled;
            }
            if (other.JvmMonitoringEnabled) {
                JvmMonitoringEnabled = other.JvmMonitoringEnabled;
            }
            if (other.ClrMonitoringEnabled) {
                ClrMonitoringEnabled = other.ClrMonitoringEnabled;
            }
            if (other.EndUserExperienceMonitoringEnabled) {
                EndUserExperienceMonitoringEnabled = other.EndUserExperienceMonitoringEnabled;
            }
            if (other.BackendDetectionEnabled) {
                BackendDetectionEnabled = other.BackendDetectionEnabled;
            }
            if (other.ErrorMonitoringEnabled) {
                ErrorMonitoringEnabled = other.ErrorMonitoringEnabled;
            }
            if (other.CustomDashboardsEnabled) {
                CustomDashboardsEnabled = other.CustomDashboardsEnabled;
            }
            if (other.ReportingEnabled) {
                ReportingEnabled = other.ReportingEnabled;
            }
            if (other.BaselinesEnabled) {
                BaselinesEnabled = other.BaselinesEnabled;
            }
            if (other.AdvancedAnalysisEnabled) {
                AdvancedAnalysisEnabled = other.AdvancedAnalysisEnabled;
            }
            if (other.PoliciesEnabled) {
                PoliciesEnabled = other.PoliciesEnabled;
            }
            if (other.AlertingEnabled) {
                AlertingEnabled = other.AlertingEnabled;
            }
            if (other.InformationPointsEnabled) {
                InformationPointsEnabled = other.InformationPointsEnabled;
            }
            if (other.TopCallsEnabled) {
                TopCallsEnabled = other.TopCallsEnabled;
            }
            if (other.ProblemsEnabled) {
                ProblemsEnabled = other.ProblemsEnabled;
            }
            if (other.InformationalEventsEnabled) {
                InformationalEventsEnabled = other.InformationalEventsEnabled;
            }
            if (other.MetricBrowserEnabled) {
                MetricBrowserEnabled = other.MetricBrowserEnabled;
            }
            if (other.Timestamp != 0L) {
                Timestamp = other.Timestamp;
            }
            if (other.DataCollectorsEnabled) {
                DataCollectorsEnabled = other.DataCollectorsEnabled;
            }
            if (other.CustomExitPointsEnabled) {
                CustomExitPointsEnabled = other.CustomExitPointsEnabled;
            }
            if (other.Edition.Length != 0) {
                Edition = other.Edition;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        DataRetentionInMinutes = input.ReadInt32();
                        break;
                    }
                    case 26: {
                        agentTypesSupported_.AddEntriesFrom(ref input, _repeated_agentTypesSupported_codec);
                        break;
                    }
                    case 32: {
                        AutomationEnabled = input.ReadBool();
                        break;
                    }
                    case 40: {
                        AzureAutoScalingEnabled = input.ReadBool();
                        break;
                    }
                    case 48: {
                        SystemsPanelEnabled = input.ReadBool();
                        break;
                    }
                    case 56: {
                        MemoryMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 64: {
                        StartDateOfTrial = input.ReadInt64();
                        break;
                    }
                    case 72: {
                        EndDateOfTrial = input.ReadInt64();
                        break;
                    }
                    case 80: {
                        BusinessTransactionLimit = input.ReadInt32();
                        break;
                    }
                    case 88: {
                        NodeLimit = input.ReadInt32();
                        break;
                    }
                    case 96: {
                        TransactionCorrelationEnabled = input.ReadBool();
                        break;
                    }
                    case 104: {
                        SnapshotsEnabled = input.ReadBool();
                        break;
                    }
                    case 112: {
                        SnapshotsWithFullCallGraphsEnabled = input.ReadBool();
                        break;
                    }
                    case 120: {
                        AutomaticSnapshotsForSlowAndErrorRequestsEnabled = input.ReadBool();
                        break;
                    }
                    case 128: {
                        SqlDiagnosticsEnabled = input.ReadBool();
                        break;
                    }
                    case 136: {
                        HardwareMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 144: {
                        JvmMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 152: {
                        ClrMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 160: {
                        EndUserExperienceMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 168: {
                        BackendDetectionEnabled = input.ReadBool();
                        break;
                    }
                    case 176: {
                        ErrorMonitoringEnabled = input.ReadBool();
                        break;
                    }
                    case 184: {
                        CustomDashboardsEnabled = input.ReadBool();
                        break;
                    }
                    case 192: {
                        ReportingEnabled = input.ReadBool();
                        break;
                    }
                    case 200: {
                        BaselinesEnabled = input.ReadBool();
                        break;
                    }
                    case 208: {
                        AdvancedAnalysisEnabled = input.ReadBool();
                        break;
                    }
                    case 216: {
                        PoliciesEnabled = input.ReadBool();
                        break;
                    }
                    case 224: {
                        AlertingEnabled = input.ReadBool();
                        break;
                    }
                    case 232: {
                        InformationPointsEnabled = input.ReadBool();
                        break;
                    }
                    case 240: {
                        TopCallsEnabled = input.ReadBool();
                        break;
                    }
                    case 248: {
                        ProblemsEnabled = input.ReadBool();
                        break;
                    }
                    case 256: {
                        InformationalEventsEnabled = input.ReadBool();
                        break;
                    }
                    case 264: {
                        MetricBrowserEnabled = input.ReadBool();
                        break;
                    }
                    case 272: {
                        Timestamp = input.ReadInt64();
                        break;
                    }
                    case 280: {
                        DataCollectorsEnabled = input.ReadBool();
                        break;
                    }
                    case 288: {
                        CustomExitPointsEnabled = input.ReadBool();
                        break;
                    }
                    case 298: {
                        Edition = input.ReadString();
                        break;
                    }
                }
            }
        }
    }
}
