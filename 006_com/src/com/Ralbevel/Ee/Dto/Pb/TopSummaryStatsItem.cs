/*
 * Defines two protobuf-net message contracts for summary statistics: one record and a wrapper that
 * carries many records. The record holds identifiers, a type string, a rollup code, a start time,
 * min, max and total times, a count, a nested identifier message, snapshot ids and application
 * references. Each optional scalar sits in a nullable or null-able backing field, so the code can
 * tell a value that was never set from one equal to 0 or empty. The wrapper only holds a repeated
 * list of records. Both types keep unknown wire fields in an extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
	#region TopSummaryStatsItem
	/// <summary>
	/// One statistics record. Field tags start at 2 and run through 18; the wire format is keyed by
	/// these numbers, not by the names, so a tag must not change once data is exchanged.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"TopSummaryStatsItem")]
    internal class TopSummaryStatsItem : ProtoBuf.IExtensible
	{
		/// <summary>
		/// A null backing value means not set. The getter then returns 0, and the value is left out
		/// of the output. After id = 0, idSpecified is true and 0 is written, unlike the unset
		/// case.
		/// </summary>
		private long? _id = null;
		/// <summary>
		/// TwosComplement is plain varint encoding, so small non-negative values are short and any
		/// negative value takes ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long id
		{
			get { return _id ?? default(long); }
			set { _id = value; }
		}
		/// <summary>
		/// Read-only flag: once id is assigned through the long property it cannot be unset on this
		/// instance, because that setter never stores null.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool idSpecified{ get { return _id != null; } }

		/// <summary>
		/// The getter turns null into an empty string, so callers never see null. Assigning null
		/// through the setter is the only way to return the field to unset.
		/// </summary>
		private string _type = null;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string type
		{
			get { return _type ?? System.String.Empty; }
			set { _type = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool typeSpecified{ get { return _type != null; } }

		/// <summary>
		/// Same nullable pattern as the long fields, holding a 32-bit value; unset reads as 0.
		/// </summary>
		private int? _rollupType = null;
		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = @"rollupType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rollupType
		{
			get { return _rollupType ?? default(int); }
			set { _rollupType = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool rollupTypeSpecified{ get { return _rollupType != null; } }

		private long? _fromComponentId = null;
		[global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = @"fromComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fromComponentId
		{
			get { return _fromComponentId ?? default(long); }
			set { _fromComponentId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool fromComponentIdSpecified{ get { return _fromComponentId != null; } }

		private long? _startTime = null;
		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long startTime
		{
			get { return _startTime ?? default(long); }
			set { _startTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool startTimeSpecified{ get { return _startTime != null; } }

		private string _detailString = null;
		[global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name = @"detailString", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string detailString
		{
			get { return _detailString ?? System.String.Empty; }
			set { _detailString = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool detailStringSpecified{ get { return _detailString != null; } }

		private long? _detailStringId = null;
		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name = @"detailStringId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long detailStringId
		{
			get { return _detailStringId ?? default(long); }
			set { _detailStringId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool detailStringIdSpecified{ get { return _detailStringId != null; } }

		private int? _maxTime = null;
		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name = @"maxTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int maxTime
		{
			get { return _maxTime ?? default(int); }
			set { _maxTime = value; }
		}
		/// <summary>
		/// This flag has a setter. Setting it true stores the current value, which is 0 if unset,
		/// so the field becomes present. Setting it false clears it to null. For example, after
		/// maxTime = 5 and then maxTimeSpecified = false, maxTime reads 0 and is not written.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool maxTimeSpecified{ get { return _maxTime != null; } set { _maxTime = value ? maxTime : (int?)null; } }
        /// <summary>
        /// protobuf-net's ShouldSerialize and Reset naming pattern; both just read or clear the
        /// Specified flag.
        /// </summary>
        private bool ShouldSerializemaxTime() { return maxTimeSpecified; }
        private void ResetmaxTime() { maxTimeSpecified = false; }

		private int? _minTime = null;
		[global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name = @"minTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int minTime
		{
			get { return _minTime ?? default(int); }
			set { _minTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool minTimeSpecified{ get { return _minTime != null; } set { _minTime = value ? minTime : (int?)null; } }
        private bool ShouldSerializeminTime() { return minTimeSpecified; }
        private void ResetminTime() { minTimeSpecified = false; }

		private long? _totalTime = null;
		[global::ProtoBuf.ProtoMemberAttribute(11, IsRequired = false, Name = @"totalTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long totalTime
		{
			get { return _totalTime ?? default(long); }
			set { _totalTime = value; }
		}
		/// <summary>
		/// Clearable through the setter like maxTime, but no ShouldSerializetotalTime or
		/// ResettotalTime method is declared beside it.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool totalTimeSpecified{ get { return _totalTime != null; } set { _totalTime = value ? totalTime : (long?)null;} }

		private int? _count = null;
		[global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int count
		{
			get { return _count ?? default(int); }
			set { _count = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool countSpecified{ get { return _count != null; } set { _count = value ? count : (int?)null;} }
        /// <summary>
        /// Same ShouldSerialize and Reset pair as maxTime, bound to count.
        /// </summary>
        private bool ShouldSerializecount() { return countSpecified; }
        private void Resetcount() { countSpecified = false; }
  
		/// <summary>
		/// A nested message held by reference, with no Specified flag. Null means absent, and the
		/// getter returns null as it is, so callers must check for it.
		/// </summary>
		private TransactionFlowItemIdentifier _toIdentifier = null;
        [global:: System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name = @"toIdentifier", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public TransactionFlowItemIdentifier toIdentifier
		{
			get { return _toIdentifier; }
			set { _toIdentifier = value; }
		}
		
		/// <summary>
		/// Repeated string field. The list is created once and exposed without a setter, so
		/// deserialization and callers add to this same instance. Reading more data into an
		/// existing object appends to the list.
		/// </summary>
		private readonly List<string> _snapshotIds = new List<string>();
		[global::ProtoBuf.ProtoMemberAttribute(14, Name=@"snapshotIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> snapshotIds { get { return _snapshotIds; } }
	
		/// <summary>
		/// Same string pattern as type: read as empty when unset, cleared only by assigning null.
		/// </summary>
		private string _snapshotsMerged = null;
		[global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = false, Name = @"snapshotsMerged", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string snapshotsMerged
		{
			get { return _snapshotsMerged ?? System.String.Empty; }
			set { _snapshotsMerged = value; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
		public bool snapshotsMergedSpecified{ get { return _snapshotsMerged != null; } }
		
		private long? _applicationId = null;
		[global::ProtoBuf.ProtoMemberAttribute(16, IsRequired = false, Name = @"applicationId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationId
		{
			get { return _applicationId ?? default(long); }
			set { _applicationId = value; }
		}
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
		public bool applicationIdSpecified{ get { return _applicationId != null; } set { _applicationId = value?applicationId:(long?)null;} }
        /// <summary>
        /// Pairs the clearable applicationIdSpecified with protobuf-net's ShouldSerialize and Reset
        /// methods, written on one line.
        /// </summary>
        private bool ShouldSerializeapplicationId() { return applicationIdSpecified; }private void ResetapplicationId() { applicationIdSpecified = false; }
		
		/// <summary>
		/// Like id, this field has a read-only Specified flag, so once assigned it cannot be unset
		/// on the same instance.
		/// </summary>
		private long? _applicationComponentId = null;
		[global::ProtoBuf.ProtoMemberAttribute(17, IsRequired = false, Name = @"applicationComponentId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationComponentId
		{
			get { return _applicationComponentId ?? default(long); }
			set { _applicationComponentId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool applicationComponentIdSpecified{ get { return _applicationComponentId != null; } }
		
		private long? _applicationComponentNodeId = null;
		[global::ProtoBuf.ProtoMemberAttribute(18, IsRequired = false, Name = @"applicationComponentNodeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long applicationComponentNodeId
		{
			get { return _applicationComponentNodeId ?? default(long); }
			set { _applicationComponentNodeId = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool applicationComponentNodeIdSpecified{ get { return _applicationComponentNodeId != null; } }

        /// <summary>
        /// Holds fields read from the wire whose tags this class does not declare. They are kept so
        /// they can be written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Delegates to protobuf-net's Extensible helper, which creates the store in the ref field
		/// only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	#endregion
	
	#region TopSummaryStatsItemList
	/// <summary>
	/// Wrapper message whose single repeated field, tag 2, carries any number of
	/// TopSummaryStatsItem records.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContractAttribute(Name=@"TopSummaryStatsItemList")]
    internal class TopSummaryStatsItemList : ProtoBuf.IExtensible
	{
		/// <summary>
		/// Created once and never replaced, so an empty message yields an empty list, never null,
		/// and deserialized items are appended here.
		/// </summary>
		private readonly List<com.ralbevel.ee.dto.pb.TopSummaryStatsItem> _topsummarystatsitemList = new List<com.ralbevel.ee.dto.pb.TopSummaryStatsItem>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"topsummarystatsitemList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<com.ralbevel.ee.dto.pb.TopSummaryStatsItem> topsummarystatsitemList { get { return _topsummarystatsitemList; } }
  
        /// <summary>
        /// Same extension handling as the item class, using the field declared below it.
        /// </summary>
        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		private global::ProtoBuf.IExtension extensionObject;
	}
	#endregion
}
