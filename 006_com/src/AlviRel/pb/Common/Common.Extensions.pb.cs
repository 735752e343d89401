/*
 * Defines a protobuf-net contract for an optional name and value string pair, at field numbers 2
 * and 3. A null backing field means "not set". The getters turn null into string.Empty, so callers
 * never see null, and the Specified flags tell an unset field from one set to an empty string.
 */
namespace alvirel.pb.Common
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="NameValuePair")]
    internal class NameValuePair : IExtensible
    {
        private string _name;
        private string _value;
        private ProtoBuf.IExtension extensionObject;

        [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
        public string name
        {
            get
            {
                return (this._name ?? string.Empty);
            }
            set
            {
                this._name = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool nameSpecified
        {
            get
            {
                return (this._name != null);
            }
            set
            {
                // Only acts when the requested state differs from the current one. For example,
                // with _name null, setting nameSpecified to true stores string.Empty. Setting it
                // to false clears the field back to null.
                if (value == (this._name == null))
                {
                    this._name = value ? this.name : null;
                }
            }
        }

        [ProtoMember(3, IsRequired=false, Name="value", DataFormat=DataFormat.Default)]
        public string value
        {
            get
            {
                return (this._value ?? string.Empty);
            }
            set
            {
                this._value = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool valueSpecified
        {
            get
            {
                return (this._value != null);
            }
            set
            {
                if (value == (this._value == null))
                {
                    this._value = value ? this.value : null;
                }
            }
        }
		
        /// <summary>
        /// protobuf-net and XmlSerializer find ShouldSerialize and Reset methods by name, so value
        /// is written only when it has been set.
        /// </summary>
        private bool ShouldSerializevalue()
        {
            return this.valueSpecified;
        }
		
        /// <summary>
        /// Clears the value back to null, the unset state.
        /// </summary>
        private void Resetvalue()
        {
            this.valueSpecified = false;
        }
			
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
