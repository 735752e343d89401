using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	/// <summary>
	/// Holds two separate repeated lists of unresolved backend call info, one under tag 2 and one
	/// under tag 3 for cross-app calls.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"ExitCallInfo")]
	internal class ExitCallInfo : global::AlviRel.ProtoBufNet.IExtensible {
		/// <summary>
		/// Both lists start empty and cannot be replaced, so a missing tag leaves an empty list
		/// rather than null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<UnresolvedBackendCallInfo> _resolutionInfo = new global::System.Collections.Generic.List<UnresolvedBackendCallInfo>();
		[global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, Name=@"resolutionInfo", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<UnresolvedBackendCallInfo> resolutionInfo {
			get => _resolutionInfo;
		}
	  
		private readonly global::System.Collections.Generic.List<UnresolvedBackendCallInfo> _crossAppResolutionInfo = new global::System.Collections.Generic.List<UnresolvedBackendCallInfo>();
		[global::AlviRel.ProtoBufNet.ProtoMemberAttribute(3, Name=@"crossAppResolutionInfo", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<UnresolvedBackendCallInfo> crossAppResolutionInfo {
			get => _crossAppResolutionInfo;
		}
	  
		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
