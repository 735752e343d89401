/*
 * Holds one protobuf-net message with six optional fields: a parent object, two strings, a flag,
 * an integer and a nested transformer. Each scalar is kept in a nullable backing field so that
 * "never set" stays distinct from a default value. The public getter hides that difference by
 * returning "", false or 0. The matching Specified property, ShouldSerialize method and Reset
 * method all read or clear that same backing field, and the serializer uses them to decide which
 * fields go on the wire.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="MethodInvocationDataGathererConfig")]
    internal class MethodInvocationDataGathererConfig : IExtensible
    {
        /// <summary>
        /// Declared as object but written only through the APersistentObject setter, so the
        /// getter's cast sees that type or null; null means the field is absent.
        /// </summary>
        private object _parent;
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public APersistentObject parent
        {
            get
            {
                return (APersistentObject)this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        /// <summary>
        /// Null here means not set; an empty string assigned by a caller still counts as set and is
        /// written out.
        /// </summary>
        private string _gathererType;
        [ProtoMember(2, IsRequired=false, Name="gathererType", DataFormat=DataFormat.Default)]
        public string gathererType
        {
            get
            {
                return this._gathererType ?? "";
            }
            set
            {
                this._gathererType = value;
            }
        }
        /// <summary>
        /// Setting true on an unset field stores the getter's fallback, so _gathererType goes from
        /// null to "" and becomes serializable, while setting false clears it to null. Setting the
        /// state it already has changes nothing, so a stored value is never overwritten.
        /// </summary>
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool gathererTypeSpecified
        {
            get
            {
                return this._gathererType != null;
            }
            set
            {
                if (value == (this._gathererType == null))
                {
                    this._gathererType = value ? this.gathererType : null;
                }
            }
        }
        /// <summary>
        /// protobuf-net finds ShouldSerialize and Reset methods by naming convention; this one lets
        /// an unset field be skipped.
        /// </summary>
        private bool ShouldSerializegathererType()
        {
            return this.gathererTypeSpecified;
        }
        private void ResetgathererType()
        {
            this.gathererTypeSpecified = false;
        }

        private string _name;
        [ProtoMember(3, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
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
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool nameSpecified
        {
            get
            {
                return this._name != null;
            }
            set
            {
                if (value == (this._name == null))
                {
                    this._name = value ? this.name : null;
                }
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

        /// <summary>
        /// Nullable so that an explicit false is written while an untouched flag is left out; the
        /// getter cannot show the difference, but returnValueSpecified can.
        /// </summary>
        private bool? _returnValue;
        [ProtoMember(4, IsRequired=false, Name="returnValue", DataFormat=DataFormat.Default)]
        public bool returnValue
        {
            get
            {
                return this._returnValue ?? false;
            }
            set
            {
                this._returnValue = value;
            }
        }
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool returnValueSpecified
        {
            get
            {
                return this._returnValue.HasValue;
            }
            set
            {
                // With _returnValue null, assigning true passes this test (true == !false) and
                // stores false, the getter's fallback; assigning false to a null field fails it
                // and nothing changes.
                if (value == !this._returnValue.HasValue)
                {
                    this._returnValue = value ? (bool?)this.returnValue : null;
                }
            }
        }
        private bool ShouldSerializereturnValue()
        {
            return this.returnValueSpecified;
        }
        private void ResetreturnValue()
        {
            this.returnValueSpecified = false;
        }

        private int? _position;
        /// <summary>
        /// TwosComplement writes position as a plain varint, so a negative value takes ten bytes on
        /// the wire instead of being zigzag-encoded.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="position", DataFormat=DataFormat.TwosComplement)]
        public int position
        {
            get
            {
                return this._position ?? 0;
            }
            set
            {
                this._position = value;
            }
        }
        [XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool positionSpecified
        {
            get
            {
                return this._position.HasValue;
            }
            set
            {
                if (value == !this._position.HasValue)
                {
                    this._position = value ? (int?)this.position : null;
                }
            }
        }
        private bool ShouldSerializeposition()
        {
            return this.positionSpecified;
        }
        private void Resetposition()
        {
            this.positionSpecified = false;
        }

        /// <summary>
        /// Has no Specified pair: null is the only absence marker, and any non-null value is
        /// written.
        /// </summary>
        private ObjectDataTransformer _objectDataTransformer;
        [DefaultValue(null)]
        [ProtoMember(6, IsRequired=false, Name="objectDataTransformer", DataFormat=DataFormat.Default)]
        public ObjectDataTransformer objectDataTransformer
        {
            get
            {
                return _objectDataTransformer;
            }
            set
            {
                this._objectDataTransformer = value;
            }
        }

        /// <summary>
        /// Holds fields read from the wire that this contract does not declare, so they survive a
        /// read-and-write round trip; Extensible.GetExtensionObject creates it on first use only
        /// when createIfMissing is true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
