/*
 * Configures tracking of instances of one configured class, carried as a protobuf-net message. Its
 * options are an optional tracking period in minutes and three optional flags, covering content
 * dumping, creator tracking and on/off. Each option sits in a nullable field. The getters hide the
 * null behind 0 or false, while the Specified properties, matched with the convention-named
 * ShouldSerialize and Reset methods, tell the serializer whether to write the option. Fields this
 * class does not map survive a round trip through the IExtensible store.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="InstanceTrackerConfiguration")]
	internal class InstanceTrackerConfiguration : IExtensible
	{
		private AAppComponentConfigObject _parent;

		private POJOObjectConfiguration _pojoClass;

		private int? _trackingPeriodInMinutes;

		private bool? _dumpObjectContents;

		private bool? _trackObjectCreators;

		private bool? _enabled;

		private IExtension extensionObject;

		[DefaultValue((string)null), ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
		public AAppComponentConfigObject parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}

		/// <summary>
		/// Field 2; a null pojoClass is treated as the default and left out of the output.
		/// </summary>
		[DefaultValue((string)null), ProtoMember(2, IsRequired=false, Name="pojoClass", DataFormat=DataFormat.Default)]
		public POJOObjectConfiguration pojoClass
		{
			get
			{
				return this._pojoClass;
			}
			set
			{
				this._pojoClass = value;
			}
		}

		/// <summary>
		/// TwosComplement writes the int as a plain varint, so a negative period costs ten bytes on
		/// the wire; an unset period reads as 0.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="trackingPeriodInMinutes", DataFormat=DataFormat.TwosComplement)]
		public int trackingPeriodInMinutes
		{
			get
			{
				return this._trackingPeriodInMinutes.GetValueOrDefault();
			}
			set
			{
				this._trackingPeriodInMinutes = new int?(value);
			}
		}

		/// <summary>
		/// Example: after trackingPeriodInMinutes = 15, setting this to false nulls the field and
		/// the getter returns 0. Setting it back to true stores 0, not 15. True on an already set
		/// period keeps 15.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public bool trackingPeriodInMinutesSpecified
		{
			get
			{
				return this._trackingPeriodInMinutes != null;
			}
			set
			{
				if (value == (this._trackingPeriodInMinutes == null))
				{
					this._trackingPeriodInMinutes = (value ? new int?(this.trackingPeriodInMinutes) : null);
				}
			}
		}

		[ProtoMember(4, IsRequired=false, Name="dumpObjectContents", DataFormat=DataFormat.Default)]
		public bool dumpObjectContents
		{
			get
			{
				return this._dumpObjectContents.GetValueOrDefault();
			}
			set
			{
				this._dumpObjectContents = new bool?(value);
			}
		}

		[XmlIgnore, Browsable(false)]
		public bool dumpObjectContentsSpecified
		{
			get
			{
				return this._dumpObjectContents != null;
			}
			set
			{
				if (value == (this._dumpObjectContents == null))
				{
					this._dumpObjectContents = (value ? new bool?(this.dumpObjectContents) : null);
				}
			}
		}

		/// <summary>
		/// Unset reads as false, the same as an explicit false; only trackObjectCreatorsSpecified
		/// tells them apart.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="trackObjectCreators", DataFormat=DataFormat.Default)]
		public bool trackObjectCreators
		{
			get
			{
				return this._trackObjectCreators.GetValueOrDefault();
			}
			set
			{
				this._trackObjectCreators = new bool?(value);
			}
		}

		[XmlIgnore, Browsable(false)]
		public bool trackObjectCreatorsSpecified
		{
			get
			{
				return this._trackObjectCreators != null;
			}
			set
			{
				if (value == (this._trackObjectCreators == null))
				{
					this._trackObjectCreators = (value ? new bool?(this.trackObjectCreators) : null);
				}
			}
		}

		[ProtoMember(6, IsRequired=false, Name="enabled", DataFormat=DataFormat.Default)]
		public bool enabled
		{
			get
			{
				return this._enabled.GetValueOrDefault();
			}
			set
			{
				this._enabled = new bool?(value);
			}
		}

		[Browsable(false), XmlIgnore]
		public bool enabledSpecified
		{
			get
			{
				return this._enabled != null;
			}
			set
			{
				if (value == (this._enabled == null))
				{
					this._enabled = (value ? new bool?(this.enabled) : null);
				}
			}
		}

		public InstanceTrackerConfiguration()
		{
		}

		/// <summary>
		/// Gives protobuf-net the lazily created store for unmapped fields; it is created only when
		/// createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Field 3 is written only while the period has a value, so an explicit 0 is still sent but
		/// an unset period is not.
		/// </summary>
		private bool ShouldSerializetrackingPeriodInMinutes()
		{
			return this.trackingPeriodInMinutesSpecified;
		}

		private void ResettrackingPeriodInMinutes()
		{
			this.trackingPeriodInMinutesSpecified = false;
		}

		private bool ShouldSerializedumpObjectContents()
		{
			return this.dumpObjectContentsSpecified;
		}

		private void ResetdumpObjectContents()
		{
			this.dumpObjectContentsSpecified = false;
		}

		private bool ShouldSerializetrackObjectCreators()
		{
			return this.trackObjectCreatorsSpecified;
		}

		private void ResettrackObjectCreators()
		{
			this.trackObjectCreatorsSpecified = false;
		}

		private bool ShouldSerializeenabled()
		{
			return this.enabledSpecified;
		}

		/// <summary>
		/// Makes enabled unset rather than false, so field 6 is dropped from the next
		/// serialization.
		/// </summary>
		private void Resetenabled()
		{
			this.enabledSpecified = false;
		}
	}
}
