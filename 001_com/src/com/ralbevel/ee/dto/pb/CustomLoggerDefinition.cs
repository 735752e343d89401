/*
 * Holds one custom-logger setting as a protobuf-net message: a parent object, a method definition,
 * two parameter indexes, a name and a disable flag. Each scalar is kept in a nullable backing
 * field, so the message can tell "never set" apart from "set to the default". The public getter
 * returns a fallback when the field is unset. The paired Specified property reports or changes
 * whether a value is present. The ShouldSerialize/Reset methods let serializers skip fields that
 * were never assigned.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable, ProtoContract(Name="CustomLoggerDefinition")]
	internal class CustomLoggerDefinition : IExtensible
	{
		public CustomLoggerDefinition()
		{
		}

        /// <summary>
        /// Field 3 uses TwosComplement, which is a plain varint, so a negative index takes ten
        /// bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"methodParamExceptionIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public  int methodParamExceptionIndex
        {
            // An unset index reads as 0. Only methodParamExceptionIndexSpecified shows whether
            // that 0 was actually stored.
            get { return System.Convert.ToInt32(_methodParamExceptionIndex ?? default(int)); }
            set { _methodParamExceptionIndex = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool methodParamExceptionIndexSpecified
        {
            get { return _methodParamExceptionIndex != null; }
            set
            {
                // The value changes only when the requested presence differs from the current one.
                // With the field unset, passing true stores the current getter result, 0, as an
                // explicit value. Passing false clears it to null. Repeating the same request
                // changes nothing.
                if (value == (_methodParamExceptionIndex == null)) this._methodParamExceptionIndex = value ? methodParamExceptionIndex : default(int?);
            }
        }

        /// <summary>
        /// Serializers find these methods by their ShouldSerializeX and ResetX names. Field 3 is
        /// written only while the backing field holds a value.
        /// </summary>
        private bool ShouldSerializemethodParamExceptionIndex() { return methodParamExceptionIndexSpecified; }
        private void ResetmethodParamExceptionIndexSpecified() { methodParamExceptionIndexSpecified = false; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            // An unset name reads as the shared default constant, so callers cannot tell an
            // assigned name from a missing one without nameSpecified.
            get { return _name ?? Internal.Constants.DEFAULT_CUSTOM_LOGGER_NAME; }
            set { _name = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool nameSpecified
        {
            get { return _name != null; }
            set
            {
                // Setting true while unset copies the default constant into _name, turning the
                // fallback into an explicitly stored name.
                if (value == (_name == null)) this._name = value ? name : (string)null;
            }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"disable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disable
        {
            // Unset reads as false, the same as an explicit false, so check disableSpecified to
            // tell the two apart.
            get { return System.Convert.ToBoolean(_disable ?? default(bool)); }
            set { _disable = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool disableSpecified
        {
            get { return _disable != null; }
            set
            {
                // Same presence toggle as the other Specified setters. Turning it on while unset
                // stores false.
                if (value == (_disable == null)) this._disable = value ? disable : default(bool?);
            }
        }

        private bool ShouldSerializedisable() { return disableSpecified; }
        private void ResetdisableSpecified() { disableSpecified = false; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"methodParamMessageIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public  int methodParamMessageIndex
        {
            get { return System.Convert.ToInt32(_methodParamMessageIndex ?? default(int)); }
            set { _methodParamMessageIndex = value; }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public bool methodParamMessageIndexSpecified
        {
            get { return _methodParamMessageIndex != null; }
            set
            {
                if (value == (_methodParamMessageIndex == null)) this._methodParamMessageIndex = value ? methodParamMessageIndex : default(int?);
            }
        }

        private bool ShouldSerializemethodParamMessageIndex() { return methodParamMessageIndexSpecified; }
        private void ResetmethodParamMessageIndexSpecified() { methodParamMessageIndexSpecified = false; }
        /// <summary>
        /// Fields 1 and 2 are nested messages. A null reference is simply left out when serialized.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"definition", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public POJOMethodDefinition definition
        {
            get { return _definition; }
            set { _definition = value; }
        }
		#region Implement IExtensible
        private APersistentObject _parent;
        private POJOMethodDefinition _definition;
        private int? _methodParamExceptionIndex;
        private string _name;
        private bool? _disable;
        private int? _methodParamMessageIndex;
        private IExtension extensionObject;
        /// <summary>
        /// Unknown fields read during deserialization are kept in extensionObject, so writing the
        /// message again carries them through. The helper creates the store only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

		#endregion
	}
}
