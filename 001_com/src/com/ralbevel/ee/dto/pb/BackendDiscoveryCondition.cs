/*
 * Carries one backend discovery condition as a protobuf-net message: an optional parent object, an
 * identity name and a string match, each held in a field where null means absent. Fields read from
 * the wire that this type does not know are kept in the extension object.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
	[ProtoContract(Name = "BackendDiscoveryCondition")]
	[Serializable]
	internal class BackendDiscoveryCondition : IExtensible
	{
		private APersistentObject _parent;
		private string _identityName;
		private StringMatch _match;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired = false, Name = "parent", DataFormat = DataFormat.Default)]
		[DefaultValue((string)null)]
		public APersistentObject Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		[ProtoMember(2, IsRequired = false, Name = "identityName", DataFormat = DataFormat.Default)]
		public string IdentityName
		{
			get
			{
				// An unset name reads as an empty string, so only __isset_IdentityName tells an
				// absent name from an empty one.
				return _identityName ?? global::System.String.Empty;
			}
			set
			{
				_identityName = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool __isset_IdentityName
		{
			get
			{
				return _identityName != null;
			}
			set
			{
				// Setting true keeps the current text, so an absent name becomes an explicit "";
				// setting false discards the name.
				_identityName = (value ? IdentityName : null);
			}
		}

		[ProtoMember(3, IsRequired = false, Name = "match", DataFormat = DataFormat.Default)]
		[DefaultValue((string)null)]
		public StringMatch Match
		{
			get
			{
				return _match;
			}
			set
			{
				_match = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
