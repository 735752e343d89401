/*
 * Defines a protobuf-net message carrying one optional signed timestamp and three repeated lists
 * of data-gatherer configurations, split into HTTP request, POJO and SQL kinds. The timestamp
 * keeps a nullable backing field whose Specified, ShouldSerialize and Reset members let
 * serializers skip it when unset, while its getter reports 0. The lists are get-only and filled in
 * place.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name = "ProtocolBufferDataGathererConfigs")]
	internal class ProtocolBufferDataGathererConfigs : IExtensible
	{
		/// <summary>
		/// Null means absent. It is written as field 2 only when ShouldSerializeTimestamp returns
		/// true.
		/// </summary>
		private long? _timestamp = null;

		private readonly List<HTTPRequestDataGathererConfig> _httpDataGathererConfigs = new List<HTTPRequestDataGathererConfig>();

		private readonly List<POJODataGathererConfig> _pojoDataGathererConfigs = new List<POJODataGathererConfig>();

		private readonly List<SQLDataGathererConfig> _sqlDataGathererConfigs = new List<SQLDataGathererConfig>();

		private IExtension extensionObject;

		[ProtoMember(2, IsRequired = false, Name = "timestamp", DataFormat = DataFormat.ZigZag)]
		public long Timestamp
		{
			get
			{
				return (this._timestamp == null) ? 0L : this._timestamp.GetValueOrDefault();
			}
			set
			{
				this._timestamp = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool TimestampSpecified
		{
			get
			{
				return this._timestamp != null;
			}
			set
			{
				// Changes state only on a real toggle: true on a null field stores 0, false on a
				// set field clears it, and any other assignment is ignored.
				if (value == (this._timestamp == null))
				{
					this._timestamp = ((!value) ? null : new long?(this.Timestamp));
				}
			}
		}

		private bool ShouldSerializeTimestamp()
		{
			return this.TimestampSpecified;
		}

		private void ResetTimestamp()
		{
			this.TimestampSpecified = false;
		}

		/// <summary>
		/// Each element is written as its own nested message in field 3.
		/// </summary>
		[ProtoMember(3, Name = "httpDataGathererConfigs", DataFormat = DataFormat.Default)]
		public List<HTTPRequestDataGathererConfig> HttpDataGathererConfigs
		{
			get
			{
				return this._httpDataGathererConfigs;
			}
		}

		[ProtoMember(4, Name = "pojoDataGathererConfigs", DataFormat = DataFormat.Default)]
		public List<POJODataGathererConfig> PojoDataGathererConfigs
		{
			get
			{
				return this._pojoDataGathererConfigs;
			}
		}

		[ProtoMember(5, Name = "sqlDataGathererConfigs", DataFormat = DataFormat.Default)]
		public List<SQLDataGathererConfig> SqlDataGathererConfigs
		{
			get
			{
				return this._sqlDataGathererConfigs;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
