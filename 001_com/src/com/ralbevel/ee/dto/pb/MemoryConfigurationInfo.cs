/*
 * Bundles an optional timestamp, an optional MemoryConfiguration message and a repeated list of
 * InstanceTrackerConfiguration into one protobuf-net message at tags 2 to 4. The timestamp's
 * presence is tracked by its nullable field and the nested message's by null. The list always
 * exists and is empty when nothing was received.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"MemoryConfigurationInfo")]
	internal class MemoryConfigurationInfo : global::ProtoBuf.IExtensible {
		private long? _timestamp;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp {
			get => _timestamp ?? default(long);
			set => _timestamp = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isTimestampSpecified {
			get => _timestamp != null;
			// Turning the flag on from unset stores 0. Turning it off clears the value, so
			// ShouldSerializetimestamp stops it from being written.
			set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
		}
		private bool ShouldSerializetimestamp() => isTimestampSpecified;
		private void ResetTimestamp() => isTimestampSpecified = false;

		/// <summary>
		/// This stays null until it is assigned or read from the wire, so callers must check for
		/// null before reaching into it.
		/// </summary>
		private global::com.ralbevel.ee.dto.pb.MemoryConfiguration _memoryConfiguration;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"memoryConfiguration", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public global::com.ralbevel.ee.dto.pb.MemoryConfiguration memoryConfiguration {
			get => _memoryConfiguration;
			set => _memoryConfiguration = value;
		}
		/// <summary>
		/// The list is readonly and created with the object. Deserialization appends into it, and
		/// code may add items but cannot swap in another list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration> _instanceTrackerConfigs = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration>();
		[global::ProtoBuf.ProtoMemberAttribute(4, Name=@"instanceTrackerConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.InstanceTrackerConfiguration> instanceTrackerConfigs {
			get => _instanceTrackerConfigs;
		}
	  
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
