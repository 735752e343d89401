/*
 * Holds one statistics record as a protobuf-net message. Each optional scalar is kept in a
 * nullable or reference backing field, so an unset value can be told apart from zero or an empty
 * string. The public getters hide that difference by returning 0 or "" when unset, and the paired
 * Has properties report whether a value was ever assigned. A nested identifier message, a repeated
 * list of snapshot ids and an extension object carry the rest of the data.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// The contract name fixes the message name used by protobuf-net. Member tags start at 2, so no
    /// property here receives tag 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="TopSummaryStatsItem")]
    class TopSummaryStatsItem : IExtensible
    {
        /// <summary>
        /// Null means absent. The long setter always stores a value, and nothing here resets the
        /// field, so HasId stays true once Id has been set.
        /// </summary>
        private long? _id;
        /// <summary>
        /// TwosComplement writes the value as a plain varint. A small non-negative Id takes one or
        /// two bytes, but any negative Id takes the full ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Id
        {
            // An unset Id reads as 0, so a caller that must tell a real 0 from absent has to check
            // HasId first.
            get { return _id ?? default(long); }
            set { _id = value; }
        }
        /// <summary>
        /// Browsable(false) and XmlIgnore keep this flag out of property grids and XmlSerializer
        /// output; it is derived state, not data.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasId
        {
            get { return this._id != null; }
        }

        /// <summary>
        /// Assigning null marks Type unset again. Assigning "" makes HasType true even though the
        /// getter returns the same "" in both cases.
        /// </summary>
        private string _type;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Type
        {
            get { return _type ?? ""; }
            set { _type = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasType
        {
            get { return this._type != null; }
        }

        /// <summary>
        /// Stored as a 32-bit int, unlike the 64-bit id fields, so values outside the int range
        /// cannot be held here.
        /// </summary>
        private int? _rollupType;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"rollupType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RollupType
        {
            get { return _rollupType ?? default(int); }
            set { _rollupType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasRollupType
        {
            get { return this._rollupType != null; }
        }

        private long? _fromComponentId;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fromComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long FromComponentId
        {
            get { return _fromComponentId ?? default(long); }
            set { _fromComponentId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasFromComponentId
        {
            get { return this._fromComponentId != null; }
        }

        /// <summary>
        /// StartTime is a 64-bit value kept exactly as assigned; this class applies no unit or
        /// epoch conversion.
        /// </summary>
        private long? _startTime;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long StartTime
        {
            get { return _startTime ?? default(long); }
            set { _startTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasStartTime
        {
            get { return this._startTime != null; }
        }

        private string _detailString;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"detailString", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string DetailString
        {
            get { return _detailString ?? ""; }
            set { _detailString = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasDetailString
        {
            get { return this._detailString != null; }
        }

        private long? _detailStringId;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"detailStringId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long DetailStringId
        {
            get { return _detailStringId ?? default(long); }
            set { _detailStringId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasDetailStringId
        {
            get { return this._detailStringId != null; }
        }

        /// <summary>
        /// MaxTime and MinTime are 32-bit fields, while TotalTime below is 64-bit. A sum of many
        /// int durations can therefore still fit in TotalTime.
        /// </summary>
        private int? _maxTime;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"maxTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MaxTime
        {
            get { return _maxTime ?? default(int); }
            set { _maxTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasMaxTime
        {
            get { return this._maxTime != null; }
        }

        private int? _minTime;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"minTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int MinTime
        {
            get { return _minTime ?? default(int); }
            set { _minTime = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasMinTime
        {
            get { return this._minTime != null; }
        }

        private long? _totalTime;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"totalTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long TotalTime
        {
            get { return _totalTime ?? default(long); }
            set { _totalTime = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasTotalTime
        {
            get { return this._totalTime != null; }
        }

        private int? _count;
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Count
        {
            get { return _count ?? default(int); }
            set { _count = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasCount
        {
            get { return this._count != null; }
            // This is the only Has property with a setter, and it acts only when it would change
            // presence. If _count is null and HasCount is set to true, _count becomes this.Count,
            // which is 0, so the field is present with value 0. If _count is 5 and HasCount is set
            // to false, _count returns to null. Setting true on a present count or false on an
            // absent one does nothing.
            set { if (value == (this._count == null)) this._count = value ? this.Count : (int?)null; }
        }

        /// <summary>
        /// A reference to a nested message. There is no Has property: null itself means absent,
        /// matching DefaultValue(null).
        /// </summary>
        private TransactionFlowItemIdentifier _toIdentifier;
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"toIdentifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public TransactionFlowItemIdentifier ToIdentifier
        {
            get { return _toIdentifier; }
            set { _toIdentifier = value; }
        }
        /// <summary>
        /// The list is created once and has no setter. Callers and the deserializer add to this
        /// same instance, and it is never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _snapshotIds = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// This is a repeated string field, so each entry is written as its own tag-14 item and
        /// list order is kept.
        /// </summary>
        [global::ProtoBuf.ProtoMember(14, Name=@"snapshotIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> SnapshotIds
        {
            get { return _snapshotIds; }
        }

        /// <summary>
        /// Follows the same null-means-unset rule as Type. Assigning null clears it, while ""
        /// counts as set.
        /// </summary>
        private string _snapshotsMerged;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"snapshotsMerged", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string SnapshotsMerged
        {
            get { return _snapshotsMerged ?? ""; }
            set { _snapshotsMerged = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasSnapshotsMerged
        {
            get { return this._snapshotsMerged != null; }
        }

        private long? _applicationId;
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ApplicationId
        {
            get { return _applicationId ?? default(long); }
            set { _applicationId = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool HasApplicationId
        {
            get { return this._applicationId != null; }
        }

        private long? _applicationComponentId;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ApplicationComponentId
        {
            get { return _applicationComponentId ?? default(long); }
            set { _applicationComponentId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasApplicationComponentId
        {
            get { return this._applicationComponentId != null; }
        }

        private long? _applicationComponentNodeId;
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long ApplicationComponentNodeId
        {
            get { return _applicationComponentNodeId ?? default(long); }
            set { _applicationComponentNodeId = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasApplicationComponentNodeId
        {
            get { return this._applicationComponentNodeId != null; }
        }

        /// <summary>
        /// Lazily created storage for fields that protobuf-net reads but that match no member
        /// above, so they can be written back out.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// With createIfMissing false this may return null; with true it creates and caches the
        /// extension on first use.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
