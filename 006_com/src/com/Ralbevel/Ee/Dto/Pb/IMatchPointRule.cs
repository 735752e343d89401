/*
 * Holds three optional settings of a match-point rule as a protobuf-net message: an enabled flag,
 * an integer priority and an excluded flag. Each setting has a nullable backing field whose
 * presence drives its Specified property, ShouldSerialize hook and Reset method. Unset values read
 * as false or 0 but are left off the wire. Setting a Specified property to true pins the current
 * default as an explicit value.
 */
using System;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[global::ProtoBuf.ProtoContract(Name="IMatchPointRule")]
	internal class IMatchPointRule : global::ProtoBuf.IExtensible
	{
		private bool? _enabled;

		/// <summary>
		/// Null until set. The getter reads null as 0, so an explicit 0 and an unset priority read
		/// alike and only prioritySpecified separates them.
		/// </summary>
		private int? _priority;

		private bool? _excluded;

		private global::ProtoBuf.IExtension extensionObject;
		public IMatchPointRule()
		{
		}


		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="enabled", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool enabled
		{
			get
			{
				bool? enabledValue = this._enabled;
				if (!enabledValue.HasValue)
				{
					return false;
				}
				return enabledValue.GetValueOrDefault();
			}
			set
			{
				this._enabled = new bool?(value);
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
		public bool enabledSpecified
		{
			get
			{
				return this._enabled.HasValue;
			}
			set
			{
				bool? enabled;
				if (!value)
				{
					enabled = null;
				}
				else
				{
					enabled = new bool?(this.enabled);
				}
				this._enabled = enabled;
			}
		}
		private bool ShouldSerializeenabled()
		{
			return this.enabledSpecified;
		}
		private void Resetenabled()
		{
			this.enabledSpecified = false;
		}
		/// <summary>
		/// TwosComplement writes the int as a plain varint, so a negative priority such as -1 takes
		/// ten bytes instead of being zigzag encoded.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="priority", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int priority
		{
			get
			{
				return this._priority ?? 0;
			}
			set
			{
				this._priority = new int?(value);
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, global::System.ComponentModel.Browsable(false)]
		public bool prioritySpecified
		{
			get
			{
				return this._priority.HasValue;
			}
			set
			{
				int? priority;
				if (!value)
				{
					priority = null;
				}
				else
				{
					// For an unset priority, this stores 0 explicitly so it is serialized.
					priority = new int?(this.priority);
				}
				this._priority = priority;
			}
		}
		private bool ShouldSerializepriority()
		{
			return this.prioritySpecified;
		}
		private void Resetpriority()
		{
			this.prioritySpecified = false;
		}
		/// <summary>
		/// This is declared ahead of excluded but works like the other Specified properties. Member
		/// order does not change its field number, 4, which comes from the attribute.
		/// </summary>
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool excludedSpecified
		{
			get
			{
				return this._excluded.HasValue;
			}
			set
			{
				bool? excluded;
				if (!value)
				{
					excluded = null;
				}
				else
				{
					excluded = new bool?(this.excluded);
				}
				this._excluded = excluded;
			}
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="excluded", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool excluded
		{
			get
			{
				bool? excludedValue = this._excluded;
				if (!excludedValue.HasValue)
				{
					return false;
				}
				return excludedValue.GetValueOrDefault();
			}
			set
			{
				this._excluded = new bool?(value);
			}
		}
		private bool ShouldSerializeexcluded()
		{
			return this.excludedSpecified;
		}
		/// <summary>
		/// Clears excluded to unset, so it reads as false and is not written.
		/// </summary>
		private void Resetexcluded()
		{
			this.excludedSpecified = false;
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
