/*
 * Protobuf-net message for one exit call: twelve scalar fields on tags 2 to 4 and 6 to 14, plus a
 * repeated NameValuePair list on tag 5. Each scalar sits in a nullable backing field, so an absent
 * value stays distinct from an empty string or zero. The public getter substitutes "" or 0 when
 * the value is absent, and the matching HasX getter reports whether it is present. Where a HasX
 * setter exists, it either drops the value or marks it present with its current or default value,
 * and the private IsXSet and ClearX pairs route through those setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ProtoBuf;
using alvirel.pb.Common;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="SnapshotExitCall")]
	internal class SnapshotExitCall : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Null means the type field is absent; the Type getter reads it as an empty string.
		/// </summary>
		private string _type;
		private long? _customExitPointId;
		private string _detailString;
		private readonly List<global::alvirel.pb.Common.NameValuePair> _properties = new List<global::alvirel.pb.Common.NameValuePair>();
		private string _toComponentId;
		private int? _timeTakenInMillis;
		private int? _count;
		private int? _errorCount;
		private string _errorDetails;
		private string _snapshotSequenceCounter;
		private string _callingMethod;
		private string _exitPointName;
		private long? _timestamp;
		private IExtension extensionObject;
		[ProtoMember(2, IsRequired=false, Name="type", DataFormat=DataFormat.Default)]
		public string Type
		{
			get
			{
				return this._type ?? "";
			}
			set
			{
				this._type = value;
			}
		}
		[Browsable(false), XmlIgnore]
		public bool HasType
		{
			get
			{
				return this._type != null;
			}
			set
			{
				// Acts only when the requested state differs from the current one. With _type
				// null, setting true stores Type, which is "", so the field becomes present but
				// empty. Setting false on a present value nulls it, and a request that matches the
				// current state keeps the stored text.
				if (value == (this._type == null))
				{
					this._type = (value ? this.Type : null);
				}
			}
		}
		/// <summary>
		/// TwosComplement is the plain varint encoding, so a negative id takes ten bytes on the
		/// wire.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="customExitPointId", DataFormat=DataFormat.TwosComplement)]
		public long CustomExitPointId
		{
			get
			{
				return this._customExitPointId ?? 0L;
			}
			set
			{
				// Every assignment, 0 included, marks the field present; only HasCustomExitPointId
				// = false or ClearCustomExitPointId makes it absent again.
				this._customExitPointId = new long?(value);
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasCustomExitPointId
		{
			get
			{
				return this._customExitPointId != null;
			}
			set
			{
				if (value == (this._customExitPointId == null))
				{
					this._customExitPointId = (value ? new long?(this.CustomExitPointId) : null);
				}
			}
		}
		/// <summary>
		/// Both helpers delegate to HasCustomExitPointId, so clearing goes through its setter and
		/// nulls the backing field.
		/// </summary>
		private bool IsCustomExitPointIdSet()
		{
			return this.HasCustomExitPointId;
		}
		private void ClearCustomExitPointId()
		{
			this.HasCustomExitPointId = false;
		}
		[ProtoMember(4, IsRequired=false, Name="detailString", DataFormat=DataFormat.Default)]
		public string DetailString
		{
			get
			{
				return this._detailString ?? "";
			}
			set
			{
				this._detailString = value;
			}
		}
		/// <summary>
		/// There is no setter here, so clearing this field means assigning null to DetailString;
		/// the same holds for ToComponentId, ErrorDetails and CallingMethod.
		/// </summary>
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasDetailString
		{
			get
			{
				return this._detailString != null;
			}
		}
		/// <summary>
		/// Readonly and created with the object, so Properties is never null; deserialized entries
		/// are appended and callers add or remove items in place.
		/// </summary>
		[ProtoMember(5, Name="properties", DataFormat=DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> Properties
		{
			get
			{
				return this._properties;
			}
		}
		[ProtoMember(6, IsRequired=false, Name="toComponentId", DataFormat=DataFormat.Default)]
		public string ToComponentId
		{
			get
			{
				return this._toComponentId ?? "";
			}
			set
			{
				this._toComponentId = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasToComponentId
		{
			get
			{
				return this._toComponentId != null;
			}
		}
		[ProtoMember(7, IsRequired=false, Name="timeTakenInMillis", DataFormat=DataFormat.TwosComplement)]
		public int TimeTakenInMillis
		{
			get
			{
				return this._timeTakenInMillis ?? 0;
			}
			set
			{
				this._timeTakenInMillis = new int?(value);
			}
		}
		/// <summary>
		/// There is no setter here, and the int setter cannot take null, so once TimeTakenInMillis
		/// is assigned it stays present on this instance.
		/// </summary>
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasTimeTakenInMillis
		{
			get
			{
				return this._timeTakenInMillis != null;
			}
		}
		[ProtoMember(8, IsRequired=false, Name="count", DataFormat=DataFormat.TwosComplement)]
		public int Count
		{
			get
			{
				return this._count ?? 0;
			}
			set
			{
				this._count = new int?(value);
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasCount
		{
			get
			{
				return this._count != null;
			}
			set
			{
				// Same toggle rule as HasType: true on an absent count stores 0, and false drops
				// the value.
				if (value == (this._count == null))
				{
					this._count = (value ? new int?(this.Count) : null);
				}
			}
		}
		private bool IsCountSet()
		{
			return this.HasCount;
		}
		private void ClearCount()
		{
			this.HasCount = false;
		}
		[ProtoMember(9, IsRequired=false, Name="errorCount", DataFormat=DataFormat.TwosComplement)]
		public int ErrorCount
		{
			get
			{
				return this._errorCount ?? 0;
			}
			set
			{
				this._errorCount = new int?(value);
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasErrorCount
		{
			get
			{
				return this._errorCount != null;
			}
			set
			{
				if (value == (this._errorCount == null))
				{
					// True on an absent error count stores 0, false nulls it, and a request that
					// matches the current state changes nothing.
					this._errorCount = (value ? new int?(this.ErrorCount) : null);
				}
			}
		}
		private bool IsErrorCountSet()
		{
			return this.HasErrorCount;
		}
		private void ClearErrorCount()
		{
			this.HasErrorCount = false;
		}
		[ProtoMember(10, IsRequired=false, Name="errorDetails", DataFormat=DataFormat.Default)]
		public string ErrorDetails
		{
			get
			{
				return this._errorDetails ?? "";
			}
			set
			{
				this._errorDetails = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasErrorDetails
		{
			get
			{
				return this._errorDetails != null;
			}
		}
		/// <summary>
		/// The sequence counter is carried as text, not a number, and reads as "" when absent.
		/// </summary>
		[ProtoMember(11, IsRequired=false, Name="snapshotSequenceCounter", DataFormat=DataFormat.Default)]
		public string SnapshotSequenceCounter
		{
			get
			{
				return this._snapshotSequenceCounter ?? "";
			}
			set
			{
				this._snapshotSequenceCounter = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasSnapshotSequenceCounter
		{
			get
			{
				return this._snapshotSequenceCounter != null;
			}
			set
			{
				if (value == (this._snapshotSequenceCounter == null))
				{
					this._snapshotSequenceCounter = (value ? this.SnapshotSequenceCounter : null);
				}
			}
		}
		private bool IsSnapshotSequenceCounterSet()
		{
			return this.HasSnapshotSequenceCounter;
		}
		private void ClearSnapshotSequenceCounter()
		{
			this.HasSnapshotSequenceCounter = false;
		}
		[ProtoMember(12, IsRequired=false, Name="callingMethod", DataFormat=DataFormat.Default)]
		public string CallingMethod
		{
			get
			{
				return this._callingMethod ?? "";
			}
			set
			{
				this._callingMethod = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasCallingMethod
		{
			get
			{
				return this._callingMethod != null;
			}
		}
		[ProtoMember(13, IsRequired=false, Name="exitPointName", DataFormat=DataFormat.Default)]
		public string ExitPointName
		{
			get
			{
				return this._exitPointName ?? "";
			}
			set
			{
				this._exitPointName = value;
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasExitPointName
		{
			get
			{
				return this._exitPointName != null;
			}
			set
			{
				if (value == (this._exitPointName == null))
				{
					// True on an absent name stores "", so the field becomes present but empty.
					this._exitPointName = (value ? this.ExitPointName : null);
				}
			}
		}
		[ProtoMember(14, IsRequired=false, Name="timestamp", DataFormat=DataFormat.TwosComplement)]
		public long Timestamp
		{
			get
			{
				return this._timestamp ?? 0L;
			}
			set
			{
				this._timestamp = new long?(value);
			}
		}
		[Browsable(false), XmlIgnoreAttribute]
		public bool HasTimestamp
		{
			get
			{
				return this._timestamp != null;
			}
			set
			{
				if (value == (this._timestamp == null))
				{
					// This is the same rule written with if/else: false on a present value stores
					// null, and true on an absent value stores Timestamp, which is 0L. A request
					// that matches the current state does nothing.
					long? timestamp;
					if (!value)
					{
						timestamp = null;
					}
					else
					{
						timestamp = new long?(this.Timestamp);
					}
					this._timestamp = timestamp;
				}
			}
		}
		private bool IsTimestampSet()
		{
			return this.HasTimestamp;
		}
		private void ClearTimestamp()
		{
			this.HasTimestamp = false;
		}
		/// <summary>
		/// Lazily creates the holder that keeps wire fields with no matching member, so they are
		/// written out again when this object is reserialized.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
