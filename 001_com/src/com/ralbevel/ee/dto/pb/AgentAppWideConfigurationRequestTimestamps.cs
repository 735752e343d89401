/*
 * Holds a protobuf-net message of configuration timestamps: three optional signed 64-bit values
 * and three optional Entries sub-messages. Each scalar sits in a nullable field so that unset
 * (null) stays distinct from an explicit 0, though its getter returns 0 for both. Specified
 * properties and private ShouldSerialize and Reset methods expose that null state to serializers,
 * and the IExtensible member keeps undeclared fields across a read and rewrite.
 */
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name = "AgentAppWideConfigurationRequestTimestamps")]
	internal class AgentAppWideConfigurationRequestTimestamps : IExtensible
	{
		/// <summary>
		/// Null means never assigned or read. Check presence through the Specified property,
		/// because the getter reports 0 for null.
		/// </summary>
		private long? _applicationConfigurationTimestamp = null;

		private Entries _tierVsTransactionConfigTimestamp = null;

		private Entries _tierVsCustomExitPointDefinitionTimestamp = null;

		private long? _dataGathererConfigTimestamp = null;

		private long? _infoPointGathererConfigTimestamp = null;

		private Entries _tierVsServiceEndpointTimestamp = null;

		private IExtension extensionObject;

		/// <summary>
		/// ZigZag maps signed values to unsigned before varint encoding, so small negatives stay
		/// short: -1 is written as 1 and 1 as 2.
		/// </summary>
		[ProtoMember(2, IsRequired = false, Name = "applicationConfigurationTimestamp", DataFormat = DataFormat.ZigZag)]
		public long ApplicationConfigurationTimestamp
		{
			get
			{
				return (this._applicationConfigurationTimestamp == null) ? 0L : this._applicationConfigurationTimestamp.GetValueOrDefault();
			}
			set
			{
				this._applicationConfigurationTimestamp = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool ApplicationConfigurationTimestampSpecified
		{
			get
			{
				return this._applicationConfigurationTimestamp != null;
			}
			set
			{
				// Acts only when presence changes. True on a null field stores the getter result,
				// 0, as an explicit value; false on a set field clears it to null. True on a field
				// holding 42 keeps 42.
				if (value == (this._applicationConfigurationTimestamp == null))
				{
					this._applicationConfigurationTimestamp = ((!value) ? null : new long?(this.ApplicationConfigurationTimestamp));
				}
			}
		}

		/// <summary>
		/// Name-pattern hook that protobuf-net consults before writing field 2, so an unset
		/// timestamp is left out of the output instead of being sent as 0.
		/// </summary>
		private bool ShouldSerializeApplicationConfigurationTimestamp()
		{
			return this.ApplicationConfigurationTimestampSpecified;
		}

		private void ResetApplicationConfigurationTimestamp()
		{
			this.ApplicationConfigurationTimestampSpecified = false;
		}

		[DefaultValue(null)]
		[ProtoMember(3, IsRequired = false, Name = "tierVsTransactionConfigTimestamp", DataFormat = DataFormat.Default)]
		public Entries TierVsTransactionConfigTimestamp
		{
			get
			{
				return this._tierVsTransactionConfigTimestamp;
			}
			set
			{
				this._tierVsTransactionConfigTimestamp = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(4, IsRequired = false, Name = "tierVsCustomExitPointDefinitionTimestamp", DataFormat = DataFormat.Default)]
		public Entries TierVsCustomExitPointDefinitionTimestamp
		{
			get
			{
				return this._tierVsCustomExitPointDefinitionTimestamp;
			}
			set
			{
				this._tierVsCustomExitPointDefinitionTimestamp = value;
			}
		}

		[ProtoMember(5, IsRequired = false, Name = "dataGathererConfigTimestamp", DataFormat = DataFormat.ZigZag)]
		public long DataGathererConfigTimestamp
		{
			get
			{
				return (this._dataGathererConfigTimestamp == null) ? 0L : this._dataGathererConfigTimestamp.GetValueOrDefault();
			}
			set
			{
				this._dataGathererConfigTimestamp = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool DataGathererConfigTimestampSpecified
		{
			get
			{
				return this._dataGathererConfigTimestamp != null;
			}
			set
			{
				if (value == (this._dataGathererConfigTimestamp == null))
				{
					this._dataGathererConfigTimestamp = ((!value) ? null : new long?(this.DataGathererConfigTimestamp));
				}
			}
		}

		[ProtoMember(6, IsRequired = false, Name = "infoPointGathererConfigTimestamp", DataFormat = DataFormat.ZigZag)]
		public long InfoPointGathererConfigTimestamp
		{
			get
			{
				return (this._infoPointGathererConfigTimestamp == null) ? 0L : this._infoPointGathererConfigTimestamp.GetValueOrDefault();
			}
			set
			{
				this._infoPointGathererConfigTimestamp = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool InfoPointGathererConfigTimestampSpecified
		{
			// There is no setter, so assigning InfoPointGathererConfigTimestamp, even to 0, is the
			// only shown way to mark this field present.
			get
			{
				return this._infoPointGathererConfigTimestamp != null;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(7, IsRequired = false, Name = "tierVsServiceEndpointTimestamp", DataFormat = DataFormat.Default)]
		public global::com.ralbevel.ee.rest.controller.proto.request.Entries TierVsServiceEndpointTimestamp
		{
			get
			{
				return this._tierVsServiceEndpointTimestamp;
			}
			set
			{
				this._tierVsServiceEndpointTimestamp = value;
			}
		}

		/// <summary>
		/// Returns the holder for undeclared fields. It is created in extensionObject on first use
		/// when createIfMissing is true; otherwise it may be null.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
