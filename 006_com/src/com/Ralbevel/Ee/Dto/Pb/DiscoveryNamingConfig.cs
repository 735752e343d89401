/*
 * Holds a naming scheme string and a list of name/value pairs as a protobuf-net message, and is
 * carried as the namingConfig field of MatchCriteria. Whether the scheme is set is tracked only by
 * its backing field being null. An unset scheme therefore reads as SOURCE but is left off the
 * wire.
 */
using System;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[global::ProtoBuf.ProtoContract(Name="DiscoveryNamingConfig")]
	internal class DiscoveryNamingConfig : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Null means never set: the getter substitutes SOURCE, and only a non-null value is
		/// serialized.
		/// </summary>
		private string _namingSchemeType;
		/// <summary>
		/// This list is made once with the object and has no setter, so it is never null and
		/// incoming repeated entries are added to it.
		/// </summary>
		private readonly List<global::alvirel.pb.Common.NameValuePair> _properties = new List<global::alvirel.pb.Common.NameValuePair>();
		private global::ProtoBuf.IExtension extensionObject;
		public DiscoveryNamingConfig()
		{
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="namingSchemeType", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string NamingSchemeType
		{
			get
			{
				return this._namingSchemeType ?? "SOURCE";
			}
			set
			{
				this._namingSchemeType = value;
			}
		}
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool NamingSchemeTypeSpecified
		{
			get
			{
				return this._namingSchemeType != null;
			}
			set
			{
				// Setting true on an unset instance stores SOURCE, so the default becomes explicit
				// and is written. Setting false clears the field back to null.
				this._namingSchemeType = (value ? this.NamingSchemeType : null);
			}
		}
		private bool ShouldSerializeNamingSchemeType()
		{
			return this.NamingSchemeTypeSpecified;
		}
		private void ResetNamingSchemeType()
		{
			this.NamingSchemeTypeSpecified = false;
		}
		[global::ProtoBuf.ProtoMember(3, Name="properties", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> properties
		{
			get
			{
				return this._properties;
			}
		}
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
