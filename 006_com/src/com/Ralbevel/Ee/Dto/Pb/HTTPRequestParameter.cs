using System;

namespace com.ralbevel.ee.dto.pb
{
	/// <summary>
	/// A request parameter to gather, with a name and a display name; field numbering starts at 2.
	/// </summary>
	[Serializable]
	[global::AlviRel.ProtoBufNet.ProtoContract(Name="HTTPRequestParameter")]
	internal class HTTPRequestParameter : global::AlviRel.ProtoBufNet.IExtensible
	{
		private string _name;
		private string _displayName;
		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		public HTTPRequestParameter()
		{
		}
		[global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="name", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public string name
		{
			get
			{
				// Unset reads as "", while nameSpecified stays false until a value, even "", is
				// assigned.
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
				// True keeps the effective value, turning an unset name into an explicit ""; false
				// clears it to null.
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
		[global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="displayName", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default)]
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
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
