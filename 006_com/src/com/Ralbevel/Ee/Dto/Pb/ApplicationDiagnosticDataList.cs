/*
 * Wraps a repeated field of diagnostic entries under tag 2 so that a whole batch travels as one
 * protobuf-net message. The list is built with the wrapper and has no setter. Reading adds entries
 * to it and callers fill it directly. Unknown fields are kept in the extension object.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"ApplicationDiagnosticDataList")]
	[global::System.Serializable]
	internal class ApplicationDiagnosticDataList: global::ProtoBuf.IExtensible {
		/// <summary>
		/// Never null. An empty list writes nothing for tag 2, and reading an empty message leaves
		/// it empty.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationDiagnosticData> _applicationdiagnosticdataList = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationDiagnosticData>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"applicationdiagnosticdataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationDiagnosticData> applicationdiagnosticdataList {
			get { return _applicationdiagnosticdataList; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
