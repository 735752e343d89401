/*
 * Holds one snapshot-collection policy as a protobuf-net message with optional members, each
 * numbered 2 through 18. Every member keeps its value in a nullable backing field, so "never set"
 * can be told apart from false or 0. A public property reads and writes that value, and a
 * companion "Specified" property reports whether it is present. For some members, a private
 * ShouldSerialize/Reset pair exposes the same presence check in the naming form that serializers
 * and designers look for. Unknown fields read from the wire are kept in an extension object, so
 * they are written back out when the message is saved again.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
   
   /// <summary>
   /// The contract name and every ProtoMember tag below make up the wire identity of this message,
   /// so changing a tag number breaks reading of data already encoded with the old number.
   /// </summary>
   [Serializable, ProtoContract(Name="SnapshotCollectionPolicy")]
  internal class SnapshotCollectionPolicy : IExtensible
  {
       /// <summary>
       /// Null means the field was absent on the wire or was never assigned, and every other member
       /// of this group derives its behaviour from this one field.
       /// </summary>
       private bool? _collectingOnDemandSnapshots;
      /// <summary>
      /// Tag 2 uses the default bool encoding, a varint of 0 or 1.
      /// </summary>
      [ProtoMember(2, IsRequired = false, Name=@"collectingOnDemandSnapshots", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool collectingOnDemandSnapshots
      {
        // An absent value reads as false, so callers who need to tell "absent" from "false" must
        // check collectingOnDemandSnapshotsSpecified rather than this getter.
        get { return this._collectingOnDemandSnapshots ?? default(bool); }
        // Assigning any value, even false, makes the field present, so it will be serialized after
        // this.
        set { this._collectingOnDemandSnapshots = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [XmlIgnore]
      public bool collectingOnDemandSnapshotsSpecified
      {
        // Reports presence only and says nothing about the stored value, which may be false.
        get { return this._collectingOnDemandSnapshots != null; }
        set
        {
          // The setter acts only when the requested state differs from the current one. Setting
          // true when the field is absent stores the getter's default, false. Setting false when
          // it is present clears it to null. Any other call leaves the field as it is.
          if (value == (this._collectingOnDemandSnapshots == null))
            this._collectingOnDemandSnapshots = value ? this.collectingOnDemandSnapshots : (bool?)null;
        }
      }

      /// <summary>
      /// Same nullable pattern as above, with 0 as the value read back when absent.
      /// </summary>
      private int? _onDemandSnapshotCollectionDurationInMinutes;
      /// <summary>
      /// TwosComplement writes the int as a plain varint, so a negative value still takes the full
      /// ten bytes on the wire.
      /// </summary>
      [ProtoMember(3, IsRequired = false, Name=@"onDemandSnapshotCollectionDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int onDemandSnapshotCollectionDurationInMinutes
      {
        // Absent reads as 0, which looks the same as an explicit 0 unless the Specified flag is
        // checked.
        get { return this._onDemandSnapshotCollectionDurationInMinutes ?? default(int); }
        set { this._onDemandSnapshotCollectionDurationInMinutes = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool onDemandSnapshotCollectionDurationInMinutesSpecified
      {
        get { return this._onDemandSnapshotCollectionDurationInMinutes != null; }
        set
        {
          // Example: when absent, setting Specified to true stores 0. If the field already holds
          // 30, setting true changes nothing, while setting false clears it to null, and the
          // getter then returns 0.
          if (value == (this._onDemandSnapshotCollectionDurationInMinutes == null))
            this._onDemandSnapshotCollectionDurationInMinutes = value ? this.onDemandSnapshotCollectionDurationInMinutes : (int?)null;
        }
      }
      /// <summary>
      /// Named so that protobuf-net and component-model tooling find it by convention, and it
      /// returns exactly the presence flag.
      /// </summary>
      private bool ShouldSerializeonDemandSnapshotCollectionDurationInMinutes() { return onDemandSnapshotCollectionDurationInMinutesSpecified; }
      /// <summary>
      /// Clearing goes through the Specified setter, so calling it on a member that is already
      /// absent does nothing.
      /// </summary>
      private void ResetonDemandSnapshotCollectionDurationInMinutes() { onDemandSnapshotCollectionDurationInMinutesSpecified = false; }

      /// <summary>
      /// Stored the same way as the other durations, with no check that it stays below
      /// onDemandSnapshotCollectionDurationInMinutes.
      /// </summary>
      private int? _onDemandSnapshotCollectionRemainingDurationInMinutes;
      [ProtoMember(4, IsRequired = false, Name=@"onDemandSnapshotCollectionRemainingDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int onDemandSnapshotCollectionRemainingDurationInMinutes
      {
        get { return this._onDemandSnapshotCollectionRemainingDurationInMinutes ?? default(int); }
        set { this._onDemandSnapshotCollectionRemainingDurationInMinutes = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool onDemandSnapshotCollectionRemainingDurationInMinutesSpecified
      {
        // This flag has no setter and there is no Reset method, so once a value is assigned, no
        // member of this class makes the field absent again.
        get { return this._onDemandSnapshotCollectionRemainingDurationInMinutes != null; }
      }

      /// <summary>
      /// Absent reads as 0.
      /// </summary>
      private int? _numberOfOnDemandSnapshotsToCollect;
      [ProtoMember(5, IsRequired = false, Name=@"numberOfOnDemandSnapshotsToCollect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int numberOfOnDemandSnapshotsToCollect
      {
        get { return this._numberOfOnDemandSnapshotsToCollect ?? default(int); }
        set { this._numberOfOnDemandSnapshotsToCollect = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool numberOfOnDemandSnapshotsToCollectSpecified
      {
        // Read-only presence flag, so presence can only be set by assigning the value or by
        // deserializing.
        get { return this._numberOfOnDemandSnapshotsToCollect != null; }
      }

      /// <summary>
      /// Tag 6, stored as a nullable bool with false returned while absent.
      /// </summary>
      private bool? _collectSnapshotOnSLAViolationEnabled;
      [ProtoMember(6, IsRequired = false, Name=@"collectSnapshotOnSLAViolationEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool collectSnapshotOnSLAViolationEnabled
      {
        get { return this._collectSnapshotOnSLAViolationEnabled ?? default(bool); }
        set { this._collectSnapshotOnSLAViolationEnabled = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool collectSnapshotOnSLAViolationEnabledSpecified
      {
        get { return this._collectSnapshotOnSLAViolationEnabled != null; }
        set
        {
          // With the field present and holding true, setting this flag to false drops the value
          // entirely, not just the flag, so a later read returns false.
          if (value == (this._collectSnapshotOnSLAViolationEnabled == null))
            this._collectSnapshotOnSLAViolationEnabled = value ? this.collectSnapshotOnSLAViolationEnabled : (bool?)null;
        }
      }
      /// <summary>
      /// Mirrors the Specified getter, so serializers skip the member whenever the backing field is
      /// null.
      /// </summary>
      private bool ShouldSerializecollectSnapshotOnSLAViolationEnabled() { return collectSnapshotOnSLAViolationEnabledSpecified; }
      private void ResetcollectSnapshotOnSLAViolationEnabled() { collectSnapshotOnSLAViolationEnabledSpecified = false; }

      /// <summary>
      /// Tag 7, with the same read-as-false-when-absent rule as the other bools.
      /// </summary>
      private bool? _onWarningThresholdViolation;
      [ProtoMember(7, IsRequired = false, Name=@"onWarningThresholdViolation", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool onWarningThresholdViolation
      {
        get { return this._onWarningThresholdViolation ?? default(bool); }
        set { this._onWarningThresholdViolation = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool onWarningThresholdViolationSpecified
      {
        get { return this._onWarningThresholdViolation != null; }
        set
        {
          if (value == (this._onWarningThresholdViolation == null))
            this._onWarningThresholdViolation = value ? this.onWarningThresholdViolation : (bool?)null;
        }
      }

      /// <summary>
      /// Tag 8, a nullable bool that reads as false while absent.
      /// </summary>
      private bool? _collectOutliersOnlyOnSLAViolation;
      [ProtoMember(8, IsRequired = false, Name=@"collectOutliersOnlyOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool collectOutliersOnlyOnSLAViolation
      {
        get { return this._collectOutliersOnlyOnSLAViolation ?? default(bool); }
        set { this._collectOutliersOnlyOnSLAViolation = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool collectOutliersOnlyOnSLAViolationSpecified
      {
        // Get-only, so once the field is assigned it can't be made absent through this class.
        get { return this._collectOutliersOnlyOnSLAViolation != null; }
      }

      /// <summary>
      /// Tag 9, stored as given, so zero or negative counts are kept as they are.
      /// </summary>
      private int? _maxAttemptsForOutliersOnSLAViolation;
      [ProtoMember(9, IsRequired = false, Name=@"maxAttemptsForOutliersOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int maxAttemptsForOutliersOnSLAViolation
      {
        get { return this._maxAttemptsForOutliersOnSLAViolation ?? default(int); }
        set { this._maxAttemptsForOutliersOnSLAViolation = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool maxAttemptsForOutliersOnSLAViolationSpecified
      {
        get { return this._maxAttemptsForOutliersOnSLAViolation != null; }
        set
        {
          if (value == (this._maxAttemptsForOutliersOnSLAViolation == null))
            this._maxAttemptsForOutliersOnSLAViolation = value ? this.maxAttemptsForOutliersOnSLAViolation : (int?)null;
        }
      }
      /// <summary>
      /// Returns false while the backing field is null, which lets the member be left out of the
      /// output.
      /// </summary>
      private bool ShouldSerializemaxAttemptsForOutliersOnSLAViolation() { return maxAttemptsForOutliersOnSLAViolationSpecified; }
      private void ResetmaxAttemptsForOutliersOnSLAViolation() { maxAttemptsForOutliersOnSLAViolationSpecified = false; }
      /// <summary>
      /// Tag 10, with 0 returned while absent and a get-only presence flag below.
      /// </summary>
      private int? _onSLAViolationSnapshotCollectionDurationInMinutes;
      [ProtoMember(10, IsRequired = false, Name=@"onSLAViolationSnapshotCollectionDurationInMinutes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int onSLAViolationSnapshotCollectionDurationInMinutes
      {
        get { return this._onSLAViolationSnapshotCollectionDurationInMinutes ?? default(int); }
        set { this._onSLAViolationSnapshotCollectionDurationInMinutes = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool onSLAViolationSnapshotCollectionDurationInMinutesSpecified
      {
        get { return this._onSLAViolationSnapshotCollectionDurationInMinutes != null; }
      }

      /// <summary>
      /// Tag 11, with 0 returned while absent.
      /// </summary>
      private int? _numberOfSnapshotsToCollectOnSLAViolation;
      [ProtoMember(11, IsRequired = false, Name=@"numberOfSnapshotsToCollectOnSLAViolation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int numberOfSnapshotsToCollectOnSLAViolation
      {
        get { return this._numberOfSnapshotsToCollectOnSLAViolation ?? default(int); }
        set { this._numberOfSnapshotsToCollectOnSLAViolation = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool numberOfSnapshotsToCollectOnSLAViolationSpecified
      {
        get { return this._numberOfSnapshotsToCollectOnSLAViolation != null; }
        set
        {
          // Setting true here on an absent field makes 0 a present, serialized value, not merely a
          // flag.
          if (value == (this._numberOfSnapshotsToCollectOnSLAViolation == null))
            this._numberOfSnapshotsToCollectOnSLAViolation = value ? this.numberOfSnapshotsToCollectOnSLAViolation : (int?)null;
        }
      }
      /// <summary>
      /// Tied to the same backing field as the Specified property, so both always agree.
      /// </summary>
      private bool ShouldSerializenumberOfSnapshotsToCollectOnSLAViolation() { return numberOfSnapshotsToCollectOnSLAViolationSpecified; }
      private void ResetnumberOfSnapshotsToCollectOnSLAViolation() { numberOfSnapshotsToCollectOnSLAViolationSpecified = false; }

      /// <summary>
      /// Tag 12, spelled as it stands in the contract name. Renaming the Name string would change
      /// the name that protobuf-net uses for this member.
      /// </summary>
      private bool? _occuranceSnapshotCollectionEnabled;
      [ProtoMember(12, IsRequired = false, Name=@"occuranceSnapshotCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool occuranceSnapshotCollectionEnabled
      {
        get { return this._occuranceSnapshotCollectionEnabled ?? default(bool); }
        set { this._occuranceSnapshotCollectionEnabled = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool occuranceSnapshotCollectionEnabledSpecified
      {
        get { return this._occuranceSnapshotCollectionEnabled != null; }
        set
        {
          if (value == (this._occuranceSnapshotCollectionEnabled == null))
            this._occuranceSnapshotCollectionEnabled = value ? this.occuranceSnapshotCollectionEnabled : (bool?)null;
        }
      }
      private bool ShouldSerializeoccuranceSnapshotCollectionEnabled() { return occuranceSnapshotCollectionEnabledSpecified; }
      private void ResetoccuranceSnapshotCollectionEnabled() { occuranceSnapshotCollectionEnabledSpecified = false; }

      /// <summary>
      /// Tag 13, an int read as 0 when absent, and only assignment or deserialization can make it
      /// present.
      /// </summary>
      private int? _nthOccurance;
      [ProtoMember(13, IsRequired = false, Name=@"nthOccurance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int nthOccurance
      {
        get { return this._nthOccurance ?? default(int); }
        set { this._nthOccurance = value; }
      }
      [global::System.Xml.Serialization.XmlIgnore]
      [global::System.ComponentModel.Browsable(false)]
      public bool nthOccuranceSpecified
      {
        get { return this._nthOccurance != null; }
      }

      /// <summary>
      /// Tag 14, a nullable bool with the usual Specified and ShouldSerialize/Reset group.
      /// </summary>
      private bool? _collectSnapshotForEveryNMinutesEnabled;
      [ProtoMember(14, IsRequired = false, Name=@"collectSnapshotForEveryNMinutesEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool collectSnapshotForEveryNMinutesEnabled
      {
        get { return this._collectSnapshotForEveryNMinutesEnabled ?? default(bool); }
        set { this._collectSnapshotForEveryNMinutesEnabled = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool collectSnapshotForEveryNMinutesEnabledSpecified
      {
        get { return this._collectSnapshotForEveryNMinutesEnabled != null; }
        set
        {
          if (value == (this._collectSnapshotForEveryNMinutesEnabled == null))
            this._collectSnapshotForEveryNMinutesEnabled = value ? this.collectSnapshotForEveryNMinutesEnabled : (bool?)null;
        }
      }
      private bool ShouldSerializecollectSnapshotForEveryNMinutesEnabled() { return collectSnapshotForEveryNMinutesEnabledSpecified; }
      private void ResetcollectSnapshotForEveryNMinutesEnabled() { collectSnapshotForEveryNMinutesEnabledSpecified = false; }

      /// <summary>
      /// Tag 15, kept as given with no range check. Example: assigning 5 makes it present, and a
      /// later minuteFrequencySpecified = true leaves the 5 in place.
      /// </summary>
      private int? _minuteFrequency;
      [ProtoMember(15, IsRequired = false, Name=@"minuteFrequency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int minuteFrequency
      {
        get { return this._minuteFrequency ?? default(int); }
        set { this._minuteFrequency = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool minuteFrequencySpecified
      {
        get { return this._minuteFrequency != null; }
        set
        {
          if (value == (this._minuteFrequency == null))
            this._minuteFrequency = value ? this.minuteFrequency : (int?)null;
        }
      }
      /// <summary>
      /// Gives the same answer as minuteFrequencySpecified.
      /// </summary>
      private bool ShouldSerializeminuteFrequency() { return minuteFrequencySpecified; }
      private void ResetminuteFrequency() { minuteFrequencySpecified = false; }

      /// <summary>
      /// Tag 16, a nullable bool read as false while absent.
      /// </summary>
      private bool? _automaticCollectionEnabled;
      [ProtoMember(16, IsRequired = false, Name=@"automaticCollectionEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool automaticCollectionEnabled
      {
        get { return this._automaticCollectionEnabled ?? default(bool); }
        set { this._automaticCollectionEnabled = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool automaticCollectionEnabledSpecified
      {
        get { return this._automaticCollectionEnabled != null; }
        set
        {
          if (value == (this._automaticCollectionEnabled == null))
            this._automaticCollectionEnabled = value ? this.automaticCollectionEnabled : (bool?)null;
        }
      }
      private bool ShouldSerializeautomaticCollectionEnabled() { return automaticCollectionEnabledSpecified; }
      private void ResetautomaticCollectionEnabled() { automaticCollectionEnabledSpecified = false; }

      /// <summary>
      /// Tag 17, an int stored as given with no clamping, so values such as 150 or -5 are kept and
      /// serialized.
      /// </summary>
      private int? _automaticSlowVolumePercentageThreshold;
      [ProtoMember(17, IsRequired = false, Name=@"automaticSlowVolumePercentageThreshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int automaticSlowVolumePercentageThreshold
      {
        get { return this._automaticSlowVolumePercentageThreshold ?? default(int); }
        set { this._automaticSlowVolumePercentageThreshold = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool automaticSlowVolumePercentageThresholdSpecified
      {
        get { return this._automaticSlowVolumePercentageThreshold != null; }
        set
        {
          if (value == (this._automaticSlowVolumePercentageThreshold == null))
            this._automaticSlowVolumePercentageThreshold = value ? this.automaticSlowVolumePercentageThreshold : (int?)null;
        }
      }
      /// <summary>
      /// Only a null backing field suppresses serialization, so an explicit 0 is still written.
      /// </summary>
      private bool ShouldSerializeautomaticSlowVolumePercentageThreshold() { return automaticSlowVolumePercentageThresholdSpecified; }
      private void ResetautomaticSlowVolumePercentageThreshold() { automaticSlowVolumePercentageThresholdSpecified = false; }

      /// <summary>
      /// Tag 18, the same nullable int pattern as tag 17, read as 0 while absent.
      /// </summary>
      private int? _automaticErrorVolumePercentageThreshold;
      [ProtoMember(18, IsRequired = false, Name=@"automaticErrorVolumePercentageThreshold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int automaticErrorVolumePercentageThreshold
      {
        get { return this._automaticErrorVolumePercentageThreshold ?? default(int); }
        set { this._automaticErrorVolumePercentageThreshold = value; }
      }
      [global::System.ComponentModel.Browsable(false)]
      [global::System.Xml.Serialization.XmlIgnore]
      public bool automaticErrorVolumePercentageThresholdSpecified
      {
        get { return this._automaticErrorVolumePercentageThreshold != null; }
        set
        {
          if (value == (this._automaticErrorVolumePercentageThreshold == null))
            this._automaticErrorVolumePercentageThreshold = value ? this.automaticErrorVolumePercentageThreshold : (int?)null;
        }
      }
      private bool ShouldSerializeautomaticErrorVolumePercentageThreshold() { return automaticErrorVolumePercentageThresholdSpecified; }
      private void ResetautomaticErrorVolumePercentageThreshold() { automaticErrorVolumePercentageThresholdSpecified = false; }

    /// <summary>
    /// Starts out null and is filled in by protobuf-net when unknown fields are read or when an
    /// extension is requested.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Delegates to Extensible.GetExtensionObject, which creates the backing extension lazily
    /// through the ref field only when createIfMissing is true. Otherwise it returns whatever is
    /// currently stored, which may be null.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
