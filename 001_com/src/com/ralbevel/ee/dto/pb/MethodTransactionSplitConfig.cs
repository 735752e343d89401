/*
 * Describes a method by class name, method name, a return-type flag, an argument count and an
 * argument index, plus an ordered list of getter names, as a protobuf-net message with tags 2 to
 * 7. Unset strings fall back to an empty string, and unset numbers and the flag fall back to zero
 * or false. Each scalar has a Specified flag plus ShouldSerialize and Reset helpers, so unset
 * values are left out of the output. The getter list is created with the object and has no setter,
 * so it is never null.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name="MethodTransactionSplitConfig")]
	internal class MethodTransactionSplitConfig : IExtensible
	{
		private string _className;

		private string _methodName;

		private bool? _returnType;

		private int? _argumentLength;

		private int? _argumentIndex;

		private IExtension extensionObject;

		private readonly List<string> _recursiveGetter = new List<string>();

		/// <summary>
		/// Tag numbers, not property names, identify fields on the wire, so changing them breaks
		/// reading of data written earlier. Tag 1 is not used in this message.
		/// </summary>
		[ProtoMember(2, IsRequired=false, Name="className", DataFormat=DataFormat.Default)]
		public string className
		{
			get
			{
				return this._className ?? "";
			}
			set
			{
				this._className = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool classNameSpecified
		{
			get
			{
				return this._className != null;
			}
			set
			{
				// Example: with _className null, setting classNameSpecified to true stores "", so
				// an empty name will be written; setting it to false later returns the field to
				// null.
				if (value == (this._className == null))
				{
					this._className = (value ? this.className : null);
				}
			}
		}

		private bool ShouldSerializeclassName()
		{
			return this.classNameSpecified;
		}

		/// <summary>
		/// Clears the class name by way of classNameSpecified.
		/// </summary>
		private void ResetClassName()
		{
			this.classNameSpecified = false;
		}

		[ProtoMember(3, IsRequired=false, Name="methodName", DataFormat=DataFormat.Default)]
		public string methodName
		{
			get
			{
				return this._methodName ?? "";
			}
			set
			{
				this._methodName = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool methodNameSpecified
		{
			get
			{
				return this._methodName != null;
			}
			set
			{
				if (value == (this._methodName == null))
				{
					this._methodName = (value ? this.methodName : null);
				}
			}
		}

		private bool ShouldSerializemethodName()
		{
			return this.methodNameSpecified;
		}

		private void ResetMethodName()
		{
			this.methodNameSpecified = false;
		}

		[ProtoMember(4, IsRequired=false, Name="returnType", DataFormat=DataFormat.Default)]
		public bool returnType
		{
			get
			{
				return this._returnType.GetValueOrDefault();
			}
			set
			{
				this._returnType = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool returnTypeSpecified
		{
			get
			{
				return this._returnType.HasValue;
			}
			set
			{
				if (value == !this._returnType.HasValue)
				{
					// new bool?(this.returnType) keeps the current value, which is false when the
					// flag was unset.
					this._returnType = ((!value) ? null : new bool?(this.returnType));
				}
			}
		}

		private bool ShouldSerializereturnType()
		{
			return this.returnTypeSpecified;
		}

		private void ResetReturnType()
		{
			this.returnTypeSpecified = false;
		}

		/// <summary>
		/// Encoded as a plain varint, so a negative count would take ten bytes.
		/// </summary>
		[ProtoMember(5, IsRequired=false, Name="argumentLength", DataFormat=DataFormat.TwosComplement)]
		public int argumentLength
		{
			get
			{
				return this._argumentLength.GetValueOrDefault();
			}
			set
			{
				this._argumentLength = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool argumentLengthSpecified
		{
			get
			{
				return this._argumentLength.HasValue;
			}
			set
			{
				// Setting true on an unset count stores 0 explicitly, so a zero is then written
				// instead of left out.
				if (value == !this._argumentLength.HasValue)
				{
					this._argumentLength = ((!value) ? null : new int?(this.argumentLength));
				}
			}
		}

		private bool ShouldSerializeargumentLength()
		{
			return this.argumentLengthSpecified;
		}

		private void ResetArgumentLength()
		{
			this.argumentLengthSpecified = false;
		}

		/// <summary>
		/// Read through GetValueOrDefault, so an unset index reads as 0, the same as an explicit 0;
		/// only argumentIndexSpecified tells them apart.
		/// </summary>
		[ProtoMember(6, IsRequired=false, Name="argumentIndex", DataFormat=DataFormat.TwosComplement)]
		public int argumentIndex
		{
			get
			{
				return this._argumentIndex.GetValueOrDefault();
			}
			set
			{
				this._argumentIndex = value;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public bool argumentIndexSpecified
		{
			get
			{
				return this._argumentIndex.HasValue;
			}
			set
			{
				if (value == !this._argumentIndex.HasValue)
				{
					this._argumentIndex = ((!value) ? null : new int?(this.argumentIndex));
				}
			}
		}

		private bool ShouldSerializeargumentIndex()
		{
			return this.argumentIndexSpecified;
		}

		private void ResetArgumentIndex()
		{
			this.argumentIndexSpecified = false;
		}

		/// <summary>
		/// Repeated tag 7: entries are written in list order, and when reading they are appended to
		/// the existing list rather than replacing it, so entries already present are kept.
		/// </summary>
		[ProtoMember(7, Name="recursiveGetter", DataFormat=DataFormat.Default)]
		public List<string> recursiveGetter
		{
			get
			{
				return this._recursiveGetter;
			}
		}

		/// <summary>
		/// Extension store for unrecognised fields, created only when asked for with
		/// createIfMissing.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
