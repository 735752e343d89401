/*
 * Describes one backend identity option as a protobuf-net message: an optional parent, a name, an
 * enabled flag and two repeated lists of name/value pairs for naming options and naming actions.
 * The name and the flag keep absence apart from "" and false through their nullable backing
 * fields. Wire fields that this type does not know are kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
	[ProtoContract(Name = "BackendIdentityOption")]
	[Serializable]
	internal class BackendIdentityOption : IExtensible
	{
		private APersistentObject _parent;

		private string _name;

		/// <summary>
		/// Both pair lists are created once and have no setters, so deserialization appends into
		/// them, and an empty list writes nothing.
		/// </summary>
		private readonly List<global::alvirel.pb.Common.NameValuePair> _namingOptions = new List<global::alvirel.pb.Common.NameValuePair>();

		private readonly List<global::alvirel.pb.Common.NameValuePair> _namingActions = new List<global::alvirel.pb.Common.NameValuePair>();

		private bool? _enabled;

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

		[ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default)]
		public string Name
		{
			get
			{
				return _name ?? global::System.String.Empty;
			}
			set
			{
				_name = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool __isset_Name
		{
			get
			{
				return _name != null;
			}
		}

		/// <summary>
		/// protobuf-net checks this before writing field 2, so a name set explicitly to "" is still
		/// sent.
		/// </summary>
		private bool ShouldSerializeName()
		{
			return __isset_Name;
		}

		private void UnsetName()
		{
			_name = null;
		}

		[ProtoMember(3, Name = "namingOptions", DataFormat = DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> NamingOptions
		{
			get
			{
				return _namingOptions;
			}
		}

		[ProtoMember(4, Name = "namingActions", DataFormat = DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> NamingActions
		{
			get
			{
				return _namingActions;
			}
		}

		[ProtoMember(5, IsRequired = false, Name = "enabled", DataFormat = DataFormat.Default)]
		public bool Enabled
		{
			get
			{
				if (_enabled.HasValue)
				{
					return _enabled.GetValueOrDefault();
				}
				return false;
			}
			set
			{
				_enabled = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool __isset_Enabled
		{
			get
			{
				return _enabled.HasValue;
			}
			set
			{
				// Setting true on an unset flag stores an explicit false; setting false makes it
				// absent again.
				_enabled = (value ? new bool?(Enabled) : null);
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
