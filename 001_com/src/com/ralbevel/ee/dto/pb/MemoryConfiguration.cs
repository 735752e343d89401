/*
 * Holds memory-monitoring settings as a protobuf message: a nested parent config in field 1, a
 * polling interval in minutes in field 2, and two on/off switches in fields 3 and 4. Each scalar
 * lives in a nullable field, and the public property hides null behind the type's default. The
 * matching Specified property, ShouldSerialize method and Reset method expose and clear presence,
 * so only values that were set are written.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="MemoryConfiguration")]
	internal class MemoryConfiguration:IExtensible
	{
		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), global::System.ComponentModel.DefaultValue(default(AAppComponentConfigObject))]
		public AAppComponentConfigObject Parent {

			get {
				return _parent;
			}
			set {
				_parent = value;
			}
		}
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative interval would take ten bytes, while
		/// zero or positive values stay compact.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="memorySizePollingIntervalInMinutes", DataFormat=DataFormat.TwosComplement)]
		public int MemorySizePollingIntervalInMinutes {

			// Returns 0 when unset, so read MemorySizePollingIntervalInMinutesSpecified to tell an
			// unset interval from an explicit 0.
			get {
				return _memorySizePollingIntervalInMinutes ?? default(int);
			}
			set {
				_memorySizePollingIntervalInMinutes = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool MemorySizePollingIntervalInMinutesSpecified {
			get {
				return _memorySizePollingIntervalInMinutes != null;
			}
			set {
				// Only a change of state does anything: true on an unset field stores 0, and false
				// on a set field clears it back to null.
				if (value == (_memorySizePollingIntervalInMinutes == null))
					_memorySizePollingIntervalInMinutes = value ? MemorySizePollingIntervalInMinutes : (int?)null;
			}
		}
		private bool ShouldSerializeMemorySizePollingIntervalInMinutes() { return MemorySizePollingIntervalInMinutesSpecified; }
		private void ResetMemorySizePollingIntervalInMinutes() { MemorySizePollingIntervalInMinutesSpecified = false; }

		[ProtoMember(3, IsRequired=false, Name="enableMemoryMonitoring", DataFormat=DataFormat.Default)]
		public bool EnableMemoryMonitoring {

			get {
				// An unset switch reads as false, the same as an explicit false; only
				// EnableMemoryMonitoringSpecified tells them apart.
				return _enableMemoryMonitoring ?? default(bool);
			}
			set {
				_enableMemoryMonitoring = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool EnableMemoryMonitoringSpecified {
			get {
				return _enableMemoryMonitoring != null;
			}
			set {
				if (value == (_enableMemoryMonitoring == null))
					_enableMemoryMonitoring = value ? EnableMemoryMonitoring : (bool?)null;
			}
		}
		private bool ShouldSerializeEnableMemoryMonitoring() { return EnableMemoryMonitoringSpecified; }
		private void ResetEnableMemoryMonitoring() { EnableMemoryMonitoringSpecified = false; }

		[ProtoMember(4, IsRequired=false, Name="enableCacheFrameworkSizeMonitoring", DataFormat=DataFormat.Default)]
		public bool EnableCacheFrameworkSizeMonitoring {

			get {
				return _enableCacheFrameworkSizeMonitoring ?? default(bool);
			}
			set {
				// Any assignment, even false, marks the switch as present, so it is written on the
				// next serialization.
				_enableCacheFrameworkSizeMonitoring = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool EnableCacheFrameworkSizeMonitoringSpecified {
			get {
				return _enableCacheFrameworkSizeMonitoring != null;
			}
			set {
				if (value == (_enableCacheFrameworkSizeMonitoring == null))
					_enableCacheFrameworkSizeMonitoring = value ? EnableCacheFrameworkSizeMonitoring : (bool?)null;
			}
		}
		private bool ShouldSerializeEnableCacheFrameworkSizeMonitoring() { return EnableCacheFrameworkSizeMonitoringSpecified; }
		private void ResetEnableCacheFrameworkSizeMonitoring() { EnableCacheFrameworkSizeMonitoringSpecified = false; }
  private AAppComponentConfigObject _parent;
  private int? _memorySizePollingIntervalInMinutes;
  private bool? _enableMemoryMonitoring;
  private bool? _enableCacheFrameworkSizeMonitoring;
  /// <summary>
  /// Keeps fields read from incoming data that the contract does not know, so they can be written
  /// back out unchanged.
  /// </summary>
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}
