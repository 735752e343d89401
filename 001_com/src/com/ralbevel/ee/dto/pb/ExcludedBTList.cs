using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using AlviRel.ProtoBufNet;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	/// <summary>
	/// Wrapper around a repeated field of excluded transactions.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"ExcludedBTList")]
	internal class ExcludedBTList : global::AlviRel.ProtoBufNet.IExtensible {
		/// <summary>
		/// Readonly and created up front, so the list is never null; protobuf-net appends decoded
		/// items to it, and an empty message gives an empty list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<ExcludedBT> _excludedbtList = new global::System.Collections.Generic.List<ExcludedBT>();
		[global::AlviRel.ProtoBufNet.ProtoMemberAttribute(2, Name=@"excludedbtList", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<ExcludedBT> excludedbtList {
			get => _excludedbtList;
		}
	  
		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
