/*
 * One link between two application components, as a protobuf-net message with two optional int64
 * ids under tags 2 and 3. Each id sits in a nullable field, so an unset id can be told apart from
 * 0. The getter returns 0 when the id is unset. The Specified property, ShouldSerialize method and
 * Reset method read or clear whether the id is set.
 */
using ProtoBuf;
using System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb {
	[global::ProtoBuf.ProtoContractAttribute(Name=@"ApplicationComponentRelationship")]
	[global::System.Serializable]
	internal class ApplicationComponentRelationship: global::ProtoBuf.IExtensible {
		private long? _component1Id;
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative id takes ten bytes. Changing tag 2
		/// would stop data already encoded from reading back into this property.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"component1Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long component1Id {
			get { return _component1Id ?? default(long); }
			set { _component1Id = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool component1IdSpecified {
			get { return _component1Id != null; }
			// Acts only when presence would change. Setting true on an unset id stores the
			// getter's 0, which makes zero explicit. Setting false on a set id returns it to null.
			set { if (value == (_component1Id==null)) _component1Id = value ? this.component1Id : (long?)null; }
		}
		private bool ShouldSerializecomponent1Id() { return component1IdSpecified; }
		private void ResetComponent1Id() { component1IdSpecified = false; }

		private long? _component2Id;
		[global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name=@"component2Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long component2Id {
			get { return _component2Id ?? default(long); }
			set { _component2Id = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool component2IdSpecified {
			get { return _component2Id != null; }
			set { if (value == (_component2Id==null)) _component2Id = value ? this.component2Id : (long?)null; }
		}
		private bool ShouldSerializecomponent2Id() { return component2IdSpecified; }
		private void ResetComponent2Id() { component2IdSpecified = false; }

		/// <summary>
		/// Holds any unknown fields met while reading, created only when protobuf-net asks with
		/// createIfMissing true, so they can be written back out.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
