/*
 * Carries two repeated lists of UnresolvedBackendCallInfo as one protobuf-net message:
 * resolutionInfo at tag 2 and crossAppResolutionInfo at tag 3. The two lists share an element
 * type, so only the tag numbers keep them apart on the wire, and swapping the tags would swap
 * their contents.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"ExitCallInfo")]
	internal class ExitCallInfo : global::ProtoBuf.IExtensible {
		private readonly global::System.Collections.Generic.List<UnresolvedBackendCallInfo> _resolutionInfo = new global::System.Collections.Generic.List<UnresolvedBackendCallInfo>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"resolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UnresolvedBackendCallInfo> resolutionInfo {
			get => _resolutionInfo;
		}
	  
		private readonly global::System.Collections.Generic.List<UnresolvedBackendCallInfo> _crossAppResolutionInfo = new global::System.Collections.Generic.List<UnresolvedBackendCallInfo>();
		[global::ProtoBuf.ProtoMemberAttribute(3, Name=@"crossAppResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<UnresolvedBackendCallInfo> crossAppResolutionInfo {
			get => _crossAppResolutionInfo;
		}
	  
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// protobuf-net calls this to store fields whose tags this class does not declare. With
		/// createIfMissing false it returns the stored object, which stays null until such a field
		/// arrives.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
