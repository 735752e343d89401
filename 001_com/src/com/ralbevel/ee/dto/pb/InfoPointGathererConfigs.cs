using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	/// <summary>
	/// Set of data-collection gatherer configs with an optional timestamp.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"InfoPointGathererConfigs")]
	internal class InfoPointGathererConfigs : global::AlviRel.ProtoBufNet.IExtensible {
		private long? _timestamp;
		[global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, IsRequired = false, Name=@"timestamp", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.TwosComplement)]
		public long timestamp {
			// An unsent timestamp reads as 0; use isTimestampSpecified to tell it apart from a
			// real 0.
			get => _timestamp ?? default(long);
			set => _timestamp = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isTimestampSpecified {
			get => _timestamp != null;
			// Setting true on an unset timestamp stores 0, which then gets serialized.
			set { if(value == (_timestamp==null)) _timestamp = value ? this.timestamp : (long?)null; }
		}
		/// <summary>
		/// protobuf-net checks this so an unset timestamp is left out of the output.
		/// </summary>
		private bool ShouldSerializetimestamp() => isTimestampSpecified;
		private void ResetTimestamp() => isTimestampSpecified = false;

		/// <summary>
		/// Never null; repeated tag 3 entries are appended in wire order.
		/// </summary>
		private readonly global::System.Collections.Generic.List<InfoPointGathererConfig> _infoPointGathererConfigs = new global::System.Collections.Generic.List<InfoPointGathererConfig>();
		[global::AlviRel.ProtoBufNet.ProtoMemberAttribute(3, Name=@"infoPointGathererConfigs", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<InfoPointGathererConfig> infoPointGathererConfigs {
			get => _infoPointGathererConfigs;
		}
	  
		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
