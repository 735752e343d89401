/*
 * Describes one error redirect entry as a protobuf-net contract: an optional parent object, a
 * name, a StringMatch and a disable flag. It uses the same nullable-backing and Specified pattern
 * as ErrorConfiguration, so unset values stay distinct from empty or false ones.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable()]
    [global::ProtoBuf.ProtoContract(Name = @"ErrorRedirectPage")]
    internal class ErrorRedirectPage : global::ProtoBuf.IExtensible
    {
        private APersistentObject _parent;
        private string _name;
        private StringMatch _match;
        private bool? _disable;
        /// <summary>
        /// DefaultValue(null) marks null as the default, so an absent parent reads back as null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            // Unset reads as an empty string, so a caller must check nameSpecified to tell ""
            // apart from "unset".
            get { return _name ?? ""; }
            set { _name = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool nameSpecified
        {
            get { return _name != null; }
            set
            {
                // Setting nameSpecified to true on a null name stores "" taken from the getter.
                // Setting it to false on a present name nulls it, and any other request changes
                // nothing.
                bool isChange = value == (_name == null);
                if (isChange) _name = value ? name : null;
            }
        }

        private bool ShouldSerializename() { return nameSpecified; }
        private void Resetname() { nameSpecified = false; }

        /// <summary>
        /// match is a plain reference with no Specified companion, so null is the only way to mark
        /// it absent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"match", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StringMatch match
        {
            get { return _match; }
            set { _match = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"disable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool disable
        {
            get { return _disable ?? false; }
            set { _disable = value; }
        }

        [XmlIgnore()]
        [global::System.ComponentModel.Browsable(false)]
        public bool disableSpecified
        {
            get { return _disable != null; }
            set
            {
                // This toggle works like nameSpecified: turning it on while unset stores false,
                // and turning it off clears any stored value.
                bool isChange = value == !_disable.HasValue;
                if (isChange) _disable = value ? disable : (bool?)null;
            }
        }

        private bool ShouldSerializedisable() { return disableSpecified; }
        private void Resetdisable() { disableSpecified = false; }

        /// <summary>
        /// Created lazily through GetExtensionObject; it stays null until an undeclared field
        /// arrives or an extension is requested with createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
