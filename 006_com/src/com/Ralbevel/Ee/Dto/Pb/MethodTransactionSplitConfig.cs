/*
 * Describes, as a protobuf-net message, a class and method pair plus a flag, two integers and an
 * ordered list of strings. The scalars use nullable backing fields so that an unset field stays
 * distinct from "", false or 0, and the getters return those fallbacks. Each Specified property,
 * ShouldSerialize method and Reset method works on the same backing field to decide whether that
 * field is written. The string list is always present and is written element by element.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="MethodTransactionSplitConfig")]
    internal class MethodTransactionSplitConfig : IExtensible
    {
        /// <summary>
        /// The attribute's tag identifies the field on the wire, so renumbering any member makes
        /// previously encoded data decode into the wrong fields.
        /// </summary>
        private string _className;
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
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool classNameSpecified
        {
            get
            {
                return this._className != null;
            }
            set
            {
                // Acts only when the requested state differs from the current one: true on a null
                // name stores "", and false on any name clears it to null.
                if (value == (this._className == null))
                {
                    this._className = value ? this.className : null;
                }
            }
        }
        private bool ShouldSerializeclassName()
        {
            return this.classNameSpecified;
        }
        /// <summary>
        /// Setting the Specified flag to false nulls the field, so the getter reports "" again.
        /// </summary>
        private void ResetclassName()
        {
            this.classNameSpecified = false;
        }

        private string _methodName;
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
        [XmlIgnore, System.ComponentModel.Browsable(false)]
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
                    this._methodName = value ? this.methodName : null;
                }
            }
        }
        private bool ShouldSerializemethodName()
        {
            return this.methodNameSpecified;
        }
        private void ResetmethodName()
        {
            this.methodNameSpecified = false;
        }

        /// <summary>
        /// A nullable flag: an assigned false is still written because only null counts as unset,
        /// even though the getter reads false in both cases.
        /// </summary>
        private bool? _returnType;
        [ProtoMember(4, IsRequired=false, Name="returnType", DataFormat=DataFormat.Default)]
        public bool returnType
        {
            get
            {
                return this._returnType ?? false;
            }
            set
            {
                this._returnType = value;
            }
        }
        [XmlIgnore, System.ComponentModel.Browsable(false)]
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
                    this._returnType = value ? (bool?)this.returnType : null;
                }
            }
        }
        private bool ShouldSerializereturnType()
        {
            return this.returnTypeSpecified;
        }
        private void ResetreturnType()
        {
            this.returnTypeSpecified = false;
        }

        private int? _argumentLength;
        /// <summary>
        /// Written as a plain varint, so a negative length, or a negative index in field 6, which
        /// uses the same format, costs ten bytes.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="argumentLength", DataFormat=DataFormat.TwosComplement)]
        public int argumentLength
        {
            get
            {
                return this._argumentLength ?? 0;
            }
            set
            {
                this._argumentLength = value;
            }
        }
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool argumentLengthSpecified
        {
            get
            {
                return this._argumentLength.HasValue;
            }
            set
            {
                if (value == !this._argumentLength.HasValue)
                {
                    // Example: with _argumentLength null, setting true stores 0; setting false
                    // later returns it to null, and ShouldSerializeargumentLength then skips it.
                    this._argumentLength = value ? (int?)this.argumentLength : null;
                }
            }
        }
        private bool ShouldSerializeargumentLength()
        {
            return this.argumentLengthSpecified;
        }
        private void ResetargumentLength()
        {
            this.argumentLengthSpecified = false;
        }

        private int? _argumentIndex;
        [ProtoMember(6, IsRequired=false, Name="argumentIndex", DataFormat=DataFormat.TwosComplement)]
        public int argumentIndex
        {
            get
            {
                return this._argumentIndex ?? 0;
            }
            set
            {
                this._argumentIndex = value;
            }
        }
        [XmlIgnore, System.ComponentModel.Browsable(false)]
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
                    this._argumentIndex = value ? (int?)this.argumentIndex : null;
                }
            }
        }
        private bool ShouldSerializeargumentIndex()
        {
            return this.argumentIndexSpecified;
        }
        private void ResetargumentIndex()
        {
            this.argumentIndexSpecified = false;
        }

        /// <summary>
        /// Readonly and created at construction, so the list is never null and has no setter;
        /// protobuf-net adds decoded elements to this same instance, and an empty list puts nothing
        /// on the wire.
        /// </summary>
        private readonly List<string> _recursiveGetter = new List<string>();
        [ProtoMember(7, Name="recursiveGetter", DataFormat=DataFormat.Default)]
        public List<string> recursiveGetter
        {
            get
            {
                return _recursiveGetter;
            }
        }

        /// <summary>
        /// Stores undeclared wire fields so they are written back unchanged; GetExtensionObject
        /// allocates it only when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
