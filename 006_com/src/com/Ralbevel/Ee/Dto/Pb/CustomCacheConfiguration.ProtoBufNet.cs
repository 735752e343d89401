/*
 * Describes a user-defined cache as a protobuf-net message. It names the object that holds the
 * cache and two lists of methods that read from and write to it. It also carries an optional
 * element-count method and two optional flags. Flags live in nullable fields, so unset and false
 * stay distinct; the Specified properties and the convention-named ShouldSerialize and Reset
 * methods report and clear that state. Unknown wire fields are preserved through the IExtensible
 * store.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="CustomCacheConfiguration")]
	internal class CustomCacheConfiguration : IExtensible
	{
		private AAppComponentConfigObject _parent;

		private POJOObjectConfiguration _cacheObject;

		/// <summary>
		/// This list is readonly and has no setter, so deserialization appends into this instance
		/// instead of replacing it. A message with no getFromCacheMethods entries leaves it empty,
		/// never null.
		/// </summary>
		private readonly List<POJOMethodDefinition> _getFromCacheMethods = new List<POJOMethodDefinition>();

		private readonly List<POJOMethodDefinition> _setToCacheMethods = new List<POJOMethodDefinition>();

		private bool? _useGetMethodResponseForHitMissCalculation;

		private POJOMethodDefinition _elementCountMethod;

		private bool? _enabled;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), DefaultValue((string)null)]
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

		[ProtoMember(2, IsRequired=false, Name="cacheObject", DataFormat=DataFormat.Default), DefaultValue((string)null)]
		public POJOObjectConfiguration cacheObject
		{
			get
			{
				return this._cacheObject;
			}
			set
			{
				this._cacheObject = value;
			}
		}

		/// <summary>
		/// Field 3 is repeated: each element is written as its own entry and read back in the same
		/// order. The getter-only property means callers clear or fill the list in place.
		/// </summary>
		[ProtoMember(3, Name="getFromCacheMethods", DataFormat=DataFormat.Default)]
		public List<POJOMethodDefinition> getFromCacheMethods
		{
			get
			{
				return this._getFromCacheMethods;
			}
		}

		[ProtoMember(4, Name="setToCacheMethods", DataFormat=DataFormat.Default)]
		public List<POJOMethodDefinition> setToCacheMethods
		{
			get
			{
				return this._setToCacheMethods;
			}
		}

		/// <summary>
		/// Unset reads as false; use the Specified property below to tell that apart from an
		/// explicit false.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="useGetMethodResponseForHitMissCalculation", DataFormat=DataFormat.Default)]
		public bool useGetMethodResponseForHitMissCalculation
		{
			get
			{
				return this._useGetMethodResponseForHitMissCalculation.GetValueOrDefault();
			}
			set
			{
				this._useGetMethodResponseForHitMissCalculation = new bool?(value);
			}
		}

		/// <summary>
		/// Example: after useGetMethodResponseForHitMissCalculation = true, setting this to false
		/// nulls the field and the getter returns false. Setting it to true again stores false, not
		/// the earlier true.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public bool useGetMethodResponseForHitMissCalculationSpecified
		{
			get
			{
				return this._useGetMethodResponseForHitMissCalculation != null;
			}
			set
			{
				if (value == (this._useGetMethodResponseForHitMissCalculation == null))
				{
					this._useGetMethodResponseForHitMissCalculation = (value ? new bool?(this.useGetMethodResponseForHitMissCalculation) : null);
				}
			}
		}

		/// <summary>
		/// Field 6; like parent and cacheObject, a null value counts as the default and is not
		/// written.
		/// </summary>
		[ProtoMember(6, IsRequired=false, Name="elementCountMethod", DataFormat=DataFormat.Default), DefaultValue((string)null)]
		public POJOMethodDefinition elementCountMethod
		{
			get
			{
				return this._elementCountMethod;
			}
			set
			{
				this._elementCountMethod = value;
			}
		}

		[ProtoMember(7, IsRequired=false, Name="enabled", DataFormat=DataFormat.Default)]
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

		[XmlIgnore, Browsable(false)]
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

		public CustomCacheConfiguration()
		{
		}

		/// <summary>
		/// Hands protobuf-net the store for fields this class does not map; with createIfMissing
		/// false it may give nothing back when no unknown fields were read.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		private bool ShouldSerializeuseGetMethodResponseForHitMissCalculation()
		{
			return this.useGetMethodResponseForHitMissCalculationSpecified;
		}

		private void ResetuseGetMethodResponseForHitMissCalculation()
		{
			this.useGetMethodResponseForHitMissCalculationSpecified = false;
		}

		/// <summary>
		/// Field 7 is written only while enabled holds a value, so a message without it reads back
		/// as unset rather than false.
		/// </summary>
		private bool ShouldSerializeenabled()
		{
			return this.enabledSpecified;
		}

		private void Resetenabled()
		{
			this.enabledSpecified = false;
		}
	}
}
