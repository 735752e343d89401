/*
 * Carries a set of component relationships as one protobuf-net message, repeated under tag 2. The
 * list is built with the object and exposed without a setter, so it is never null. Readers and
 * callers add to this same instance. Unknown fields go to the extension object.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"ApplicationVisualization")]
	[global::System.Serializable]
	internal class ApplicationVisualization: global::ProtoBuf.IExtensible {
		/// <summary>
		/// Each entry is one ApplicationComponentRelationship. Its component ids keep their own
		/// presence, so an entry can carry only one side.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationComponentRelationship> _applicationComponentRelationships = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationComponentRelationship>();
		[global::ProtoBuf.ProtoMemberAttribute(2, Name=@"applicationComponentRelationships", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ApplicationComponentRelationship> applicationComponentRelationships {
			get { return _applicationComponentRelationships; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
