/*
 * Pairs an optional timestamp at tag 2 with a repeated list of InfoPointGathererConfig at tag 3 in
 * one protobuf-net message. The timestamp keeps presence in a nullable field, so an unset value is
 * not written. The list is always present and is empty when nothing arrived.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"InfoPointGathererConfigs")]
	internal class InfoPointGathererConfigs : global::ProtoBuf.IExtensible {
		private long? _timestamp;
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long timestamp {
			// An unset timestamp reads as 0, so a sent 0 and an absent value look the same through
			// this getter; only isTimestampSpecified tells them apart.
			get => _timestamp ?? default(long);
			set => _timestamp = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isTimestampSpecified {
			get => _timestamp != null;
			// Setting true on an unset timestamp stores 0 so it will be written. Setting false
			// drops the value, and nothing happens when the flag already matches.
			set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
		}
		private bool ShouldSerializetimestamp() => isTimestampSpecified;
		private void ResetTimestamp() => isTimestampSpecified = false;

		private readonly global::System.Collections.Generic.List<InfoPointGathererConfig> _infoPointGathererConfigs = new global::System.Collections.Generic.List<InfoPointGathererConfig>();
		[global::ProtoBuf.ProtoMemberAttribute(3, Name=@"infoPointGathererConfigs", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<InfoPointGathererConfig> infoPointGathererConfigs {
			get => _infoPointGathererConfigs;
		}
	  
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
