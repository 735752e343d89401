/*
 * Holds a protobuf-net message that describes how a data gatherer collects a value. It has six
 * tagged members: a parent APersistentObject, a gatherer type, a name, a return-value flag, a
 * position and a nested ObjectDataTransformer. Each optional scalar is kept in a nullable backing
 * field, so "never set" can be told apart from a default value. The public getter substitutes that
 * default, and the paired Specified flag reports or changes whether the field is set. Fields the
 * contract does not know are kept in an extension store.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name="MethodInvocationDataGathererConfig")]
	internal class MethodInvocationDataGathererConfig : IExtensible
	{
		private APersistentObject _parent;

		private string _gathererType;

		private string _name;

		private bool? _returnValue;

		private int? _position;

		private ObjectDataTransformer _objectDataTransformer;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public APersistentObject parent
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

		[ProtoMember(2, IsRequired=false, Name="gathererType", DataFormat=DataFormat.Default)]
		public string gathererType
		{
			get
			{
				// An unset type reads back as "COLLECT_ARGUMENT" while gathererTypeSpecified stays
				// false, so this getter alone cannot tell the default from an explicit value.
				return this._gathererType ?? "COLLECT_ARGUMENT";
			}
			set
			{
				this._gathererType = value;
			}
		}

		/// <summary>
		/// [XmlIgnore] keeps this flag out of XML output, and [Browsable(false)] hides it from
		/// property grids; the same holds for every Specified flag below.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool gathererTypeSpecified
		{
			get
			{
				return this._gathererType != null;
			}
			set
			{
				// Acts only when the requested state differs from the current one. Setting true on
				// an unset field stores the getter's default (here "COLLECT_ARGUMENT") and makes
				// it explicit; setting false drops the value back to null.
				if (value == (this._gathererType == null))
				{
					this._gathererType = (value ? this.gathererType : null);
				}
			}
		}

		[ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
		public string name
		{
			get
			{
				return this._name ?? "";
			}
			set
			{
				this._name = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool nameSpecified
		{
			get
			{
				return this._name != null;
			}
			set
			{
				if (value == (this._name == null))
				{
					this._name = (value ? this.name : null);
				}
			}
		}

		/// <summary>
		/// protobuf-net asks this before writing tag 3, so an unset name is left out rather than
		/// written as an empty string.
		/// </summary>
		private bool ShouldSerializename()
		{
			return this.nameSpecified;
		}

		/// <summary>
		/// Returns the name to null through nameSpecified.
		/// </summary>
		private void ResetName()
		{
			this.nameSpecified = false;
		}

		[ProtoMember(4, IsRequired=false, Name="returnValue", DataFormat=DataFormat.Default)]
		public bool returnValue
		{
			get
			{
				// An unset flag reads as false.
				return this._returnValue.GetValueOrDefault();
			}
			set
			{
				this._returnValue = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool returnValueSpecified
		{
			// Read-only, so nothing here can return _returnValue to null once the setter has run.
			get
			{
				return this._returnValue.HasValue;
			}
		}

		/// <summary>
		/// TwosComplement writes a plain varint, so a negative position takes ten bytes on the
		/// wire.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="position", DataFormat=DataFormat.TwosComplement)]
		public int position
		{
			get
			{
				return this._position.GetValueOrDefault();
			}
			set
			{
				this._position = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool positionSpecified
		{
			get
			{
				return this._position.HasValue;
			}
			set
			{
				if (value == !this._position.HasValue)
				{
					this._position = ((!value) ? null : new int?(this.position));
				}
			}
		}

		private bool ShouldSerializeposition()
		{
			return this.positionSpecified;
		}

		private void ResetPosition()
		{
			this.positionSpecified = false;
		}

		[ProtoMember(6, IsRequired=false, Name="objectDataTransformer", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectDataTransformer objectDataTransformer
		{
			get
			{
				return this._objectDataTransformer;
			}
			set
			{
				this._objectDataTransformer = value;
			}
		}

		/// <summary>
		/// Gives protobuf-net a place to keep fields it does not recognise; the store is created on
		/// request only when createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
