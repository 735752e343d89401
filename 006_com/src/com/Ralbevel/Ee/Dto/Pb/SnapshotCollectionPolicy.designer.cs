namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="SnapshotCollectionPolicy")]
    internal class SnapshotCollectionPolicy : global::ProtoBuf.IExtensible
    {
        private bool? _collectingOnDemandSnapshots;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"collectingOnDemandSnapshots", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CollectingOnDemandSnapshots
        {
            get { return _collectingOnDemandSnapshots ?? default(bool); }
            set { _collectingOnDemandSnapshots = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CollectingOnDemandSnapshotsSpecified
        {
            get { return _collectingOnDemandSnapshots != null; }
        }

        private int? _onDemandSnapshotCollectionDurationInMinutes;
        [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "onDemandSnapshotCollectionDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OnDemandSnapshotCollectionDurationInMinutes
        {
            get { return _onDemandSnapshotCollectionDurationInMinutes ?? default(int); }
            set { _onDemandSnapshotCollectionDurationInMinutes = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OnDemandSnapshotCollectionDurationInMinutesSpecified
        {
            get { return _onDemandSnapshotCollectionDurationInMinutes != null; }
        }

        private int? _onDemandSnapshotCollectionRemainingDurationInMinutes;
        [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = "onDemandSnapshotCollectionRemainingDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OnDemandSnapshotCollectionRemainingDurationInMinutes
        {
            get { return _onDemandSnapshotCollectionRemainingDurationInMinutes ?? default(int); }
            set { _onDemandSnapshotCollectionRemainingDurationInMinutes = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OnDemandSnapshotCollectionRemainingDurationInMinutesSpecified
        {
            get { return _onDemandSnapshotCollectionRemainingDurationInMinutes != null; }
            set
            {
                if (value == (_onDemandSnapshotCollectionRemainingDurationInMinutes == null)) _onDemandSnapshotCollectionRemainingDurationInMinutes = value ? OnDemandSnapshotCollectionRemainingDurationInMinutes : (int?)null;
            }
        }
        private bool ShouldSerializeOnDemandSnapshotCollectionRemainingDurationInMinutes() { return OnDemandSnapshotCollectionRemainingDurationInMinutesSpecified; }
        private void ResetOnDemandSnapshotCollectionRemainingDurationInMinutes() { OnDemandSnapshotCollectionRemainingDurationInMinutesSpecified = false; }

        private int? _numberOfOnDemandSnapshotsToCollect;
        [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = "numberOfOnDemandSnapshotsToCollect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NumberOfOnDemandSnapshotsToCollect
        {
            get { return _numberOfOnDemandSnapshotsToCollect ?? default(int); }
            set { _numberOfOnDemandSnapshotsToCollect = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NumberOfOnDemandSnapshotsToCollectSpecified
        {
            get { return _numberOfOnDemandSnapshotsToCollect != null; }
            set
            {
                if (value == (_numberOfOnDemandSnapshotsToCollect == null)) _numberOfOnDemandSnapshotsToCollect = value ? NumberOfOnDemandSnapshotsToCollect : (int?)null;
            }
        }
        private bool ShouldSerializeNumberOfOnDemandSnapshotsToCollect() { return NumberOfOnDemandSnapshotsToCollectSpecified; }
        private void ResetNumberOfOnDemandSnapshotsToCollect() { NumberOfOnDemandSnapshotsToCollectSpecified = false; }

        private bool? _collectSnapshotOnSLAViolationEnabled;
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = "collectSnapshotOnSLAViolationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CollectSnapshotOnSLAViolationEnabled
        {
            get { return _collectSnapshotOnSLAViolationEnabled ?? default(bool); }
            set { _collectSnapshotOnSLAViolationEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CollectSnapshotOnSLAViolationEnabledSpecified
        {
            get { return _collectSnapshotOnSLAViolationEnabled != null; }
            set
            {
                if (value == (_collectSnapshotOnSLAViolationEnabled == null)) _collectSnapshotOnSLAViolationEnabled = value ? CollectSnapshotOnSLAViolationEnabled : (bool?)null;
            }
        }

        private bool? _onWarningThresholdViolation;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name = "onWarningThresholdViolation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool OnWarningThresholdViolation
        {
            get { return _onWarningThresholdViolation ?? default(bool); }
            set { _onWarningThresholdViolation = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OnWarningThresholdViolationSpecified
        {
            get { return _onWarningThresholdViolation != null; }
            set
            {
                if (value == (_onWarningThresholdViolation == null)) _onWarningThresholdViolation = value ? OnWarningThresholdViolation : (bool?)null;
            }
        }

        private bool? _collectOutliersOnlyOnSLAViolation;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name = "collectOutliersOnlyOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CollectOutliersOnlyOnSLAViolation
        {
            get { return _collectOutliersOnlyOnSLAViolation ?? default(bool); }
            set { _collectOutliersOnlyOnSLAViolation = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CollectOutliersOnlyOnSLAViolationSpecified
        {
            get { return _collectOutliersOnlyOnSLAViolation != null; }
            set
            {
                if (value == (_collectOutliersOnlyOnSLAViolation == null)) _collectOutliersOnlyOnSLAViolation = value ? CollectOutliersOnlyOnSLAViolation : (bool?)null;
            }
        }
        private bool ShouldSerializeCollectOutliersOnlyOnSLAViolation() { return CollectOutliersOnlyOnSLAViolationSpecified; }
        private void ResetCollectOutliersOnlyOnSLAViolation() { CollectOutliersOnlyOnSLAViolationSpecified = false; }

        private int? _maxAttemptsForOutliersOnSLAViolation;
        [global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name = "maxAttemptsForOutliersOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MaxAttemptsForOutliersOnSLAViolation
        {
            get { return _maxAttemptsForOutliersOnSLAViolation ?? default(int); }
            set { _maxAttemptsForOutliersOnSLAViolation = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MaxAttemptsForOutliersOnSLAViolationSpecified
        {
            get { return _maxAttemptsForOutliersOnSLAViolation != null; }
        }

        private int? _onSLAViolationSnapshotCollectionDurationInMinutes;
        [global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name = "onSLAViolationSnapshotCollectionDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int OnSLAViolationSnapshotCollectionDurationInMinutes
        {
            get { return _onSLAViolationSnapshotCollectionDurationInMinutes ?? default(int); }
            set { _onSLAViolationSnapshotCollectionDurationInMinutes = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OnSLAViolationSnapshotCollectionDurationInMinutesSpecified
        {
            get { return _onSLAViolationSnapshotCollectionDurationInMinutes != null; }
            set
            {
                if (value == (_onSLAViolationSnapshotCollectionDurationInMinutes == null)) _onSLAViolationSnapshotCollectionDurationInMinutes = value ? OnSLAViolationSnapshotCollectionDurationInMinutes : (int?)null;
            }
        }
        private bool ShouldSerializeOnSLAViolationSnapshotCollectionDurationInMinutes() { return OnSLAViolationSnapshotCollectionDurationInMinutesSpecified; }
        private void ResetOnSLAViolationSnapshotCollectionDurationInMinutes() { OnSLAViolationSnapshotCollectionDurationInMinutesSpecified = false; }

        private int? _numberOfSnapshotsToCollectOnSLAViolation;
        [global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name = "numberOfSnapshotsToCollectOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NumberOfSnapshotsToCollectOnSLAViolation
        {
            get { return _numberOfSnapshotsToCollectOnSLAViolation ?? default(int); }
            set { _numberOfSnapshotsToCollectOnSLAViolation = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NumberOfSnapshotsToCollectOnSLAViolationSpecified
        {
            get { return _numberOfSnapshotsToCollectOnSLAViolation != null; }
            set
            {
                if (value == (_numberOfSnapshotsToCollectOnSLAViolation == null)) _numberOfSnapshotsToCollectOnSLAViolation = value ? NumberOfSnapshotsToCollectOnSLAViolation : (int?)null;
            }
        }
        private bool ShouldSerializeNumberOfSnapshotsToCollectOnSLAViolation() { return NumberOfSnapshotsToCollectOnSLAViolationSpecified; }
        private void ResetNumberOfSnapshotsToCollectOnSLAViolation() { NumberOfSnapshotsToCollectOnSLAViolationSpecified = false; }

        private bool? _occuranceSnapshotCollectionEnabled;
        [global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name = "occuranceSnapshotCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool OccuranceSnapshotCollectionEnabled
        {
            get { return _occuranceSnapshotCollectionEnabled ?? default(bool); }
            set { _occuranceSnapshotCollectionEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool OccuranceSnapshotCollectionEnabledSpecified
        {
            get { return _occuranceSnapshotCollectionEnabled != null; }
            set
            {
                if (value == (_occuranceSnapshotCollectionEnabled == null)) _occuranceSnapshotCollectionEnabled = value ? OccuranceSnapshotCollectionEnabled : (bool?)null;
            }
        }
        private bool ShouldSerializeOccuranceSnapshotCollectionEnabled() { return OccuranceSnapshotCollectionEnabledSpecified; }
        private void ResetOccuranceSnapshotCollectionEnabled() { OccuranceSnapshotCollectionEnabledSpecified = false; }

        private int? _nthOccurance;
        [global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name = "nthOccurance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int NthOccurance
        {
            get { return _nthOccurance ?? default(int); }
            set { _nthOccurance = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NthOccuranceSpecified
        {
            get { return _nthOccurance != null; }
            set
            {
                if (value == (_nthOccurance == null)) _nthOccurance = value ? NthOccurance : (int?)null;
            }
        }
        private bool ShouldSerializeNthOccurance() { return NthOccuranceSpecified; }
        private void ResetNthOccurance() { NthOccuranceSpecified = false; }

        private bool? _collectSnapshotForEveryNMinutesEnabled;
        [global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name = "collectSnapshotForEveryNMinutesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool CollectSnapshotForEveryNMinutesEnabled
        {
            get { return _collectSnapshotForEveryNMinutesEnabled ?? default(bool); }
            set { _collectSnapshotForEveryNMinutesEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool CollectSnapshotForEveryNMinutesEnabledSpecified
        {
            get { return _collectSnapshotForEveryNMinutesEnabled != null; }
            set
            {
                if (value == (_collectSnapshotForEveryNMinutesEnabled == null)) _collectSnapshotForEveryNMinutesEnabled = value ? CollectSnapshotForEveryNMinutesEnabled : (bool?)null;
            }
        }
        private bool ShouldSerializeCollectSnapshotForEveryNMinutesEnabled() { return CollectSnapshotForEveryNMinutesEnabledSpecified; }
        private void ResetCollectSnapshotForEveryNMinutesEnabled() { CollectSnapshotForEveryNMinutesEnabledSpecified = false; }

        private int? _minuteFrequency;
        [global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = false, Name = "minuteFrequency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MinuteFrequency
        {
            get { return _minuteFrequency ?? default(int); }
            set { _minuteFrequency = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool MinuteFrequencySpecified
        {
            get { return _minuteFrequency != null; }
        }

        private bool? _automaticCollectionEnabled;
        [global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = false, Name = "automaticCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool AutomaticCollectionEnabled
        {
            get { return _automaticCollectionEnabled ?? default(bool); }
            set { _automaticCollectionEnabled = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AutomaticCollectionEnabledSpecified
        {
            get { return _automaticCollectionEnabled != null; }
            set
            {
                if (value == (_automaticCollectionEnabled == null)) _automaticCollectionEnabled = value ? AutomaticCollectionEnabled : (bool?)null;
            }
        }
        private bool ShouldSerializeAutomaticCollectionEnabled() { return AutomaticCollectionEnabledSpecified; }
        private void ResetAutomaticCollectionEnabled() { AutomaticCollectionEnabledSpecified = false; }

        private int? _automaticSlowVolumePercentageThreshold;
        [global::ProtoBuf.ProtoMemberAttribute(17, IsRequired = false, Name = "automaticSlowVolumePercentageThreshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AutomaticSlowVolumePercentageThreshold
        {
            get { return _automaticSlowVolumePercentageThreshold ?? default(int); }
            set { _automaticSlowVolumePercentageThreshold = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AutomaticSlowVolumePercentageThresholdSpecified
        {
            get { return _automaticSlowVolumePercentageThreshold != null; }
        }

        private int? _automaticErrorVolumePercentageThreshold;
        [global::ProtoBuf.ProtoMemberAttribute(18, IsRequired = false, Name = "automaticErrorVolumePercentageThreshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int AutomaticErrorVolumePercentageThreshold
        {
            get { return _automaticErrorVolumePercentageThreshold ?? default(int); }
            set { _automaticErrorVolumePercentageThreshold = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool AutomaticErrorVolumePercentageThresholdSpecified
        {
            get { return _automaticErrorVolumePercentageThreshold != null; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        public SnapshotCollectionPolicy() {}
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
