/*
 * Wraps a repeated list of ExcludedBT under tag 2 so the list travels as one protobuf-net message,
 * with unrecognized fields kept in an extension object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"ExcludedBTList")]
	internal class ExcludedBTList : global::ProtoBuf.IExtensible {
		/// <summary>
		/// The list is created once and never replaced, and it has no setter. Deserialization
		/// therefore adds items to this same list, which is empty rather than null when nothing was
		/// sent.
		/// </summary>
		private readonly global::System.Collections.Generic.List<ExcludedBT> _excludedbtList = new global::System.Collections.Generic.List<ExcludedBT>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"excludedbtList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<ExcludedBT> excludedbtList {
			get => _excludedbtList;
		}
	  
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
