/*
 * Data contracts for protobuf-net messages: a range record with a name, two bounds and a flag, a
 * pair of a metric identifier and a metric value, a list of such pairs, and the identifier itself.
 * Each optional scalar is kept in a nullable backing field, so "never set" stays distinct from
 * "set to the default" while the public getter still returns a plain value. The matching Specified
 * property reports and toggles that presence, and the ShouldSerializeX/ResetX pair, found by
 * naming convention, ties serialization and reset to it. Every class keeps an extension store so
 * that fields unknown to it survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
	using DC = DefaultValueAttribute;
	using PM = ProtoMemberAttribute;
	using XI = XmlIgnoreAttribute;
	using XE = XmlElementAttribute;
	using XA = XmlAttributeAttribute;
	[Serializable, ProtoContract(Name="HttpErrorReturnCode")]
	internal class HttpErrorReturnCode : IExtensible {
		private APersistentObject _parent;
		private string _name;
		private int? _lowerBound;
		private int? _upperBound;
		private bool? _disable;
		public HttpErrorReturnCode() {}
		/// <summary>
		/// parent has no Specified flag; DefaultValue(null) marks null as the default, so a null
		/// parent is left off the wire.
		/// </summary>
		[DC(null), PM(1, IsRequired = false, Name="parent", DataFormat = DataFormat.Default)]
		public APersistentObject parent { get { return _parent; } set { _parent = value; } }
		[PM(2, IsRequired = false, Name="name", DataFormat=DataFormat.Default)] public string name
		{
			// An unset name reads as "post", but nameSpecified still returns false, so only the
			// flag tells an explicit "post" from none.
			get { return _name ?? "post";  }
			set { _name = value; }
		}
		[XI, Browsable(false)] public bool nameSpecified
		{
			get { return _name != null; } 
        set { 
                    // The setter acts only when the flag really changes. Turning it on while _name
                    // is null copies the getter's default, so _name becomes "post". Turning it off
                    // nulls the field, and repeating the current state does nothing.
                    if (value == (_name == null)) 
                    _name = value ? name : null; 
            } 
		}
		/// <summary>
		/// protobuf-net calls ShouldSerializeX when writing and ResetX when resetting, so an unset
		/// name is never written.
		/// </summary>
		private bool ShouldSerializename() { return nameSpecified; }
		private void Resetname() { nameSpecified = false; }
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative bound takes ten bytes on the wire.
		/// </summary>
		[PM(3, IsRequired = false, Name="lowerBound", DataFormat = DataFormat.TwosComplement)]
		public int lowerBound
		{
			get { return _lowerBound ?? 0; }
			set { _lowerBound = value; }
		}
		[XI, Browsable(false)] public bool lowerBoundSpecified
		{
			get { return _lowerBound != null; } 
			// Same toggle pattern: turning the flag on while _lowerBound is null stores 0 and
			// makes the default explicit.
			set { if(value == (_lowerBound == null)) _lowerBound = value ? new int?(lowerBound) : null;  }
		}
		private bool ShouldSerializelowerBound() { return lowerBoundSpecified; }
		private void ResetlowerBound() { lowerBoundSpecified = false; }
		[PM(4, IsRequired = false, Name="upperBound", DataFormat = DataFormat.TwosComplement)]
		public int upperBound
		{
			get { return _upperBound ?? 0; }
			set { _upperBound = value; }
		}
		[XI, Browsable(false)] public bool upperBoundSpecified
		{
			get { return _upperBound != null; } 
			// Turning upperBoundSpecified on from null stores 0, just as for lowerBound.
			set { if(value == (_upperBound == null)) _upperBound = value ? new int?(upperBound) : null;  }
		}
		private bool ShouldSerializeupperBound() { return upperBoundSpecified; }
		private void ResetupperBound() { upperBoundSpecified = false; }
		[PM(5, IsRequired = false, Name="disable", DataFormat = DataFormat.Default)]
		public bool disable
		{
			// An unset disable reads as false, so callers cannot tell it from an explicit false
			// without disableSpecified.
			get { return _disable ?? false; }
			set { _disable = value; }
		}
		[XI, Browsable(false)] public bool disableSpecified
		{
			get { return _disable != null; } 
			set { if(value == (_disable == null)) _disable = value ? new bool?(disable) : null;  }
		}
		private bool ShouldSerializedisable() { return disableSpecified; }
		private void Resetdisable() { disableSpecified = false; }
		/// <summary>
		/// Created lazily by Extensible.GetExtensionObject, and only when createIfMissing is true.
		/// It holds fields that this contract does not declare.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	[Serializable, ProtoContract(Name="RawMetricData")]
	internal class RawMetricData : IExtensible {
		public RawMetricData() {}
		private RawMetricIdentifier _metricIdentifier;
		/// <summary>
		/// Both members are plain references with no Specified flag; each stays null until set and,
		/// through DefaultValue(null), is skipped when null.
		/// </summary>
		[PM(2, IsRequired = false, Name="metricIdentifier", DataFormat = DataFormat.Default)]
		[DC(null)]
		public RawMetricIdentifier metricIdentifier
		{
			get { return _metricIdentifier; }
			set { _metricIdentifier = value; }
		}
		private RawMetricValue _metricValue;
		[PM(3, IsRequired = false, Name="metricValue", DataFormat = DataFormat.Default)]
		[DC(null)]
		public RawMetricValue metricValue
		{
			get { return _metricValue; }
			set { _metricValue = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	[Serializable, ProtoContract(Name="RawMetricDataList")]
	internal class RawMetricDataList : IExtensible {
		public RawMetricDataList() {}
		/// <summary>
		/// The list is created once and exposed without a setter, so the deserializer adds into it.
		/// Deserializing into an instance that already holds items appends to them rather than
		/// replacing them.
		/// </summary>
		private readonly List<RawMetricData> _rawmetricdataList = new List<RawMetricData>();
		[PM(2, Name="rawmetricdataList", DataFormat = DataFormat.Default)]
		public List<RawMetricData> rawmetricdataList { get { return _rawmetricdataList; } }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}

	[Serializable, ProtoContract(Name="RawMetricIdentifier")]
	internal class RawMetricIdentifier : IExtensible {
		public RawMetricIdentifier() {}
		private long? _id;
		[PM(2, IsRequired = false, Name="id", DataFormat = DataFormat.TwosComplement)]
		public long id
		{
			// An unset id reads as 0L, and idSpecified tells it from an explicit zero.
			get { return _id ?? 0L; }
			set { _id = value; }
		}
		[XI, Browsable(false)] public bool idSpecified
		{
			get { return _id != null; }
			set { if(value == (_id == null)) _id = value ? new long?(id) : null;  }
		}
		private string _name;
		[PM(3, IsRequired = false, Name="name", DataFormat = DataFormat.Default)]
		public string name
		{
			// The string getters in this class return "" in place of null. Turning a Specified
			// flag on while the field is null therefore stores "", and the empty string is then
			// written.
			get { return _name ?? ""; }
			set { _name = value; }
		}
		[XI, Browsable(false)] public bool nameSpecified
		{
			get { return _name != null; }
	        set { 
                    if (value == (_name == null))
                        _name = value ? name : null; 
            } 
		}
		private bool ShouldSerializename() { return nameSpecified; }
		private void Resetname() { nameSpecified = false; }
		private string _timeRollupType;
		[PM(4, IsRequired = false, Name="timeRollupType", DataFormat = DataFormat.Default)]
		public string timeRollupType
		{
			get { return _timeRollupType ?? ""; }
			set { _timeRollupType = value; }
		}
		[XI, Browsable(false)] public bool timeRollupTypeSpecified
		{
			get { return _timeRollupType != null; }
			// Same toggle as nameSpecified: it acts only on a change of state and copies "" in
			// when enabled from null.
			set { if(value == (_timeRollupType == null)) _timeRollupType = value ? timeRollupType : null;  }
		}
		private bool ShouldSerializetimeRollupType() { return timeRollupTypeSpecified; }
		private void ResettimeRollupType() { timeRollupTypeSpecified = false; }

		private string _clusterRollupType;
		[PM(5, IsRequired = false, Name="clusterRollupType", DataFormat = DataFormat.Default)]
		public string clusterRollupType
		{
			get { return _clusterRollupType ?? ""; }
			set { _clusterRollupType = value; }
		}
		[XI, Browsable(false)] public bool clusterRollupTypeSpecified
		{
			get { return _clusterRollupType != null; }
			set { if(value == (_clusterRollupType == null)) _clusterRollupType = value ? clusterRollupType : null;  }
		}
		private bool ShouldSerializeclusterRollupType() { return clusterRollupTypeSpecified; }
		private void ResetclusterRollupType() { clusterRollupTypeSpecified = false; }
		private string _holeType;
		[PM(6, IsRequired = false, Name="holeType", DataFormat = DataFormat.Default)]
		public string holeType
		{
			get { return _holeType ?? ""; }
			set { _holeType = value; }
		}
		[XI, Browsable(false)] public bool holeTypeSpecified
		{
			get { return _holeType != null; }
			set { if(value == (_holeType == null)) _holeType = value ? holeType : null;  }
		}
		private bool ShouldSerializeholeType() { return holeTypeSpecified; }
		private void ResetholeType() { holeTypeSpecified = false; }
		private string _agentType;
		[PM(7, IsRequired = false, Name="agentType", DataFormat = DataFormat.Default)]
		public string agentType
		{
			// An unset agentType reads as "", and agentTypeSpecified reports whether a value was
			// actually set.
			get { return _agentType ?? ""; }
			set { _agentType = value; }
		}
		[XI, Browsable(false)] public bool agentTypeSpecified
		{
			get { return _agentType != null; }
	        set { 
                    if (value == (_agentType == null))
                        _agentType = value ? agentType : null; 
            } 
		}
		private string _liteAlertConfigId;
		[PM(8, IsRequired = false, Name="liteAlertConfigId", DataFormat = DataFormat.Default)]
		public string liteAlertConfigId
		{
			// liteAlertConfigId is carried as a string, not a number, and follows the same ""
			// default and Specified pattern as the other string fields.
			get { return _liteAlertConfigId ?? ""; }
			set { _liteAlertConfigId = value; }
		}
		[XI, Browsable(false)] public bool liteAlertConfigIdSpecified
		{
			get { return _liteAlertConfigId != null; }
			set { if(value == (_liteAlertConfigId == null)) _liteAlertConfigId = value ? liteAlertConfigId : null;  }
		}
		private bool ShouldSerializeliteAlertConfigId() { return liteAlertConfigIdSpecified; }
		private void ResetliteAlertConfigId() { liteAlertConfigIdSpecified = false; }
		private IExtension extensionObject;
		/// <summary>
		/// Each class delegates extension storage to the same helper, passing its own field by
		/// reference so the store can be created in place.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
