/*
 * Holds two optional cache switches and a link to an owning config object as a protobuf-net
 * message. Each switch sits in a nullable field, so a switch that was never set differs from one
 * set to false. The Specified properties expose that state. The private ShouldSerialize and Reset
 * methods are matched by name, and they let the serializer skip unset switches and clear them.
 * Unknown fields read from the wire are kept through IExtensible.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="CacheConfiguration")]
	internal class CacheConfiguration : IExtensible
	{
		private AAppComponentConfigObject _parent;

		private bool? _disableCacheMonitoring;

		private bool? _disableStandardCacheFrameworks;

		private IExtension extensionObject;

		/// <summary>
		/// Field 1; DefaultValue null marks null as the default, so a missing parent is not
		/// written.
		/// </summary>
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

		/// <summary>
		/// Reading an unset switch returns false, so check disableCacheMonitoringSpecified to tell
		/// unset from an explicit false.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="disableCacheMonitoring", DataFormat=DataFormat.Default)]
		public bool disableCacheMonitoring
		{
			get
			{
				return this._disableCacheMonitoring.GetValueOrDefault();
			}
			set
			{
				this._disableCacheMonitoring = new bool?(value);
			}
		}

		/// <summary>
		/// The setter acts only when it flips the state. True on an unset field stores the getter's
		/// current value, which is false. False on a set field nulls it. True on a field that is
		/// already set keeps its value.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public bool disableCacheMonitoringSpecified
		{
			get
			{
				return this._disableCacheMonitoring != null;
			}
			set
			{
				if (value == (this._disableCacheMonitoring == null))
				{
					this._disableCacheMonitoring = (value ? new bool?(this.disableCacheMonitoring) : null);
				}
			}
		}

		[ProtoMember(3, IsRequired=false, Name="disableStandardCacheFrameworks", DataFormat=DataFormat.Default)]
		public bool disableStandardCacheFrameworks
		{
			get
			{
				return this._disableStandardCacheFrameworks.GetValueOrDefault();
			}
			set
			{
				this._disableStandardCacheFrameworks = new bool?(value);
			}
		}

		[Browsable(false), XmlIgnore]
		public bool disableStandardCacheFrameworksSpecified
		{
			get
			{
				return this._disableStandardCacheFrameworks != null;
			}
			set
			{
				if (value == (this._disableStandardCacheFrameworks == null))
				{
					this._disableStandardCacheFrameworks = (value ? new bool?(this.disableStandardCacheFrameworks) : null);
				}
			}
		}

		public CacheConfiguration()
		{
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Returning false keeps field 2 out of the output; the Reset method below makes the switch
		/// unset rather than false.
		/// </summary>
		private bool ShouldSerializedisableCacheMonitoring()
		{
			return this.disableCacheMonitoringSpecified;
		}

		private void ResetdisableCacheMonitoring()
		{
			this.disableCacheMonitoringSpecified = false;
		}

		private bool ShouldSerializedisableStandardCacheFrameworks()
		{
			return this.disableStandardCacheFrameworksSpecified;
		}

		private void ResetdisableStandardCacheFrameworks()
		{
			this.disableStandardCacheFrameworksSpecified = false;
		}
	}
}
