/*
 * Pairs a parameter name with a display name as a protobuf-net message. These entries fill
 * HTTPRequestDataGathererConfig.requestParameters. Both strings read as empty when unset and are
 * serialized only while a non-null value is held. An explicit empty string and an unset field
 * therefore read the same but differ on the wire.
 */
using System;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[global::ProtoBuf.ProtoContract(Name="HTTPRequestParameter")]
	internal class HTTPRequestParameter : global::ProtoBuf.IExtensible
	{
		private string _name;
		private string _displayName;
		private global::ProtoBuf.IExtension extensionObject;
		public HTTPRequestParameter()
		{
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="name", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get
			{
				return this._name ?? "";
			}
			set
			{
				this._name = value;
			}
		}
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool nameSpecified
		{
			get
			{
				return this._name != null;
			}
			set
			{
				// Setting true on an unset name stores an empty string, so it will now be written;
				// setting false sets it back to null.
				this._name = (value ? this.name : null);
			}
		}
		private bool ShouldSerializename()
		{
			return this.nameSpecified;
		}
		private void Resetname()
		{
			this.nameSpecified = false;
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="displayName", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string displayName
		{
			get
			{
				return this._displayName ?? "";
			}
			set
			{
				this._displayName = value;
			}
		}
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool displayNameSpecified
		{
			get
			{
				return this._displayName != null;
			}
			set
			{
				// The same rule applies here: true pins the current value, which is an empty
				// string if none was set, and false clears it.
				this._displayName = (value ? this.displayName : null);
			}
		}
		private bool ShouldSerializedisplayName()
		{
			return this.displayNameSpecified;
		}
		private void ResetdisplayName()
		{
			this.displayNameSpecified = false;
		}
		/// <summary>
		/// Unknown fields met while reading are kept in the lazily created extension object.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
