/*
 * Describes one error-redirect entry as a protobuf-net message with four optional fields: a parent
 * object, a name, a StringMatch and a disable flag. The reference fields parent and match are
 * plain properties, while name and disable track whether they were set, so unset values can be
 * left out. ErrorConfiguration keeps a list of these entries.
 */
namespace com.ralbevel.ee.dto.pb
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using ProtoBuf;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="ErrorRedirectPage")]
    internal class ErrorRedirectPage : IExtensible
    {
        private APersistentObject _parent;
        private string _name;
        private StringMatch _match;
        private bool? _disable;
        private IExtension extensionObject;

        public ErrorRedirectPage()
        {
        }

        /// <summary>
        /// DefaultValue(null) tells protobuf-net that null is the default, so a null parent or
        /// match is not written.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public APersistentObject parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        [ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default)]
        public string name
        {
            get
            {
                // Reading name never yields null. With _name unset it returns the string produced
                // by yi.l, which nameSpecified still does not count as set.
                return (this._name ?? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255319, '\u0012', 1));
            }
            set
            {
                this._name = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public bool nameSpecified
        {
            get
            {
                return (this._name != null);
            }
            set
            {
                // This acts only when the requested state changes. Turning it on while _name is
                // null copies the getter's fallback string into _name, so that string becomes an
                // explicit, serialized name.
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

        [ProtoMember(3, IsRequired=false, Name="match", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public StringMatch match
        {
            get
            {
                return this._match;
            }
            set
            {
                this._match = value;
            }
        }

        [ProtoMember(4, IsRequired=false, Name="disable", DataFormat=DataFormat.Default)]
        public bool disable
        {
            get
            {
                return this._disable.GetValueOrDefault();
            }
            set
            {
                // Any assignment, true or false, marks disable as set, and it reads as false until
                // then.
                this._disable = new bool?(value);
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool disableSpecified
        {
            get
            {
                return this._disable.HasValue;
            }
            set
            {
                if (value == !this._disable.HasValue)
                {
                    // Turning the flag on while unset stores an explicit false, and turning it off
                    // clears the value to null.
                    this._disable = value ? new bool?(this.disable) : null;
                }
            }
        }

        private bool ShouldSerializedisable()
        {
            return this.disableSpecified;
        }

        private void Resetdisable()
        {
            this.disableSpecified = false;
        }
        
        /// <summary>
        /// Unknown fields from incoming data are kept in extensionObject, which is created only
        /// when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
