/*
 * Describes how an object is turned into data, as a protobuf-net message with tags 2 to 7: a
 * transformer type, a use-ToString flag, a list of getter method names, a field name, a
 * user-defined name and a regular expression. An unset type reads as "USING_TOSTRING", other unset
 * strings read as empty, and the unset flag reads false. Specified flags report whether a value
 * was actually set, and most of them can also clear it. The getter list exists from construction
 * and is filled in place.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name="ObjectDataTransformer")]
	internal class ObjectDataTransformer : IExtensible
	{
		private string _transformerType;

		private bool? _useToString;

		private string _fieldName;

		private string _userDefinedName;

		private string _regex;

		private IExtension extensionObject;

		private readonly List<string> _objectStateGetterMethods = new List<string>();

		[ProtoMember(2, IsRequired=false, Name="transformerType", DataFormat=DataFormat.Default)]
		public string transformerType
		{
			get
			{
				// Null means unset. The literal default is returned without being stored, so
				// transformerTypeSpecified still reports false.
				string result = this._transformerType;
				if (result == null)
				{
					result = "USING_TOSTRING";
				}
				return result;
			}
			set
			{
				this._transformerType = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool transformerTypeSpecified
		{
			get
			{
				return this._transformerType != null;
			}
			set
			{
				if (value == (this._transformerType == null))
				{
					// Setting true on an unset type stores "USING_TOSTRING" explicitly, so it is
					// then written out.
					this._transformerType = (value ? this.transformerType : null);
				}
			}
		}

		[ProtoMember(3, IsRequired=false, Name="useToString", DataFormat=DataFormat.Default)]
		public bool useToString
		{
			get
			{
				bool? flag = this._useToString;
				// Reads true only when the flag holds an explicit true. Unset and false both give
				// false, and only useToStringSpecified tells them apart.
				return flag.GetValueOrDefault() == true && flag.HasValue;
			}
			set
			{
				this._useToString = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool useToStringSpecified
		{
			get
			{
				return this._useToString.HasValue;
			}
			set
			{
				if (value == !this._useToString.HasValue)
				{
					this._useToString = ((!value) ? null : new bool?(this.useToString));
				}
			}
		}

		private bool ShouldSerializeuseToString()
		{
			return this.useToStringSpecified;
		}

		private void ResetUseToString()
		{
			this.useToStringSpecified = false;
		}

		/// <summary>
		/// Getter names keep the order in which they were read or added. The list has no setter, so
		/// callers change it in place, and deserialized entries are appended to it.
		/// </summary>
		[ProtoMember(4, Name="objectStateGetterMethods", DataFormat=DataFormat.Default)]
		public List<string> objectStateGetterMethods
		{
			get
			{
				return this._objectStateGetterMethods;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="fieldName", DataFormat=DataFormat.Default)]
		public string fieldName
		{
			get
			{
				// An unset field name comes back as an empty string, not null, so callers need
				// fieldNameSpecified to detect absence.
				string result = this._fieldName;
				if (result == null)
				{
					result = "";
				}
				return result;
			}
			set
			{
				this._fieldName = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool fieldNameSpecified
		{
			get
			{
				return this._fieldName != null;
			}
			set
			{
				if (value == (this._fieldName == null))
				{
					this._fieldName = (value ? this.fieldName : null);
				}
			}
		}

		private bool ShouldSerializefieldName()
		{
			return this.fieldNameSpecified;
		}

		private void ResetFieldName()
		{
			this.fieldNameSpecified = false;
		}

		/// <summary>
		/// Read-only and with no ShouldSerialize method; it only reports whether _userDefinedName
		/// is non-null. To clear the value, set userDefinedName to null.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool userDefinedNameSpecified
		{
			get
			{
				return this._userDefinedName != null;
			}
		}

		[ProtoMember(6, IsRequired=false, Name="userDefinedName", DataFormat=DataFormat.Default)]
		public string userDefinedName
		{
			get
			{
				return this._userDefinedName ?? "";
			}
			set
			{
				this._userDefinedName = value;
			}
		}

		/// <summary>
		/// The pattern text is stored as given, and nothing here compiles or checks it; an unset
		/// pattern reads as empty.
		/// </summary>
		[ProtoMember(7, IsRequired=false, Name="regex", DataFormat=DataFormat.Default)]
		public string regex
		{
			get
			{
				return this._regex ?? "";
			}
			set
			{
				this._regex = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool regexSpecified
		{
			get
			{
				return this._regex != null;
			}
			set
			{
				// Setting true on an unset pattern stores "" explicitly, so an empty pattern will
				// be written.
				if (value == (this._regex == null))
				{
					this._regex = (value ? this.regex : null);
				}
			}
		}

		private bool ShouldSerializeregex()
		{
			return this.regexSpecified;
		}

		private void ResetRegex()
		{
			this.regexSpecified = false;
		}

		/// <summary>
		/// Unknown fields are kept here so a round trip does not lose them; the store is created
		/// lazily.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
