/*
 * Defines a protobuf-net message with two optional strings at tags 2 and 3. Each string has a
 * nullable backing field, a presence flag and a ShouldSerialize hook, so only fields that were set
 * are written. Fields with tags this class does not declare are kept in an extension object.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using com.ralbevel.ee.rest.controller.proto.request;
using AlviRel.Agent.Interceptors;

namespace com.ralbevel.ee.dto.pb {
	[global::System.Serializable, ProtoContract(Name=@"ExcludedBT")]
	internal class ExcludedBT : global::ProtoBuf.IExtensible {
		private string _name;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name {
			// A null field reads back as whatever ic.r returns for these arguments. Use
			// isNameSpecified, not this getter, to learn whether name was actually set.
			get => this._name ?? ic.r(1004335572,1,null);
			set => this._name = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isNameSpecified {
			get => this._name != null;
			// This acts only when the flag would change. Setting true on a null field stores the
			// getter's ic.r fallback, so the field now counts as set. Setting false on a set field
			// clears it, and every other case does nothing.
			set { if(value == (this._name==null)) this._name = value ? name : null; }
		}
		private bool ShouldSerializename() => this.isNameSpecified;
		private void ResetName() => this.isNameSpecified = false;

		private string _entryPointType;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"entryPointType", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string entryPointType {
			get => this._entryPointType ?? ic.r(1004335571,6,null);
			set => this._entryPointType = value;
		}
		[global::System.Xml.Serialization.XmlIgnore][global::System.ComponentModel.Browsable(false)]
		public bool isEntryPointTypeSpecified {
			get => this._entryPointType != null;
			set { if(value == (this._entryPointType==null)) this._entryPointType = value ? entryPointType : null; }
		}
		private bool ShouldSerializeentryPointType() => this.isEntryPointTypeSpecified;
		private void ResetEntryPointType() => this.isEntryPointTypeSpecified = false;

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

	}
}
