/*
 * Describes one HTTP request parameter as a protobuf-net message with two optional strings, a name
 * and a display name. Each string is stored in a nullable field, so an unset value reads as an
 * empty string but is not serialized. Fields with unknown tags are kept in an extension object.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="HTTPRequestParameter")]
    internal class HTTPRequestParameter : ProtoBuf.IExtensible
    {
        private string _name;
        /// <summary>
        /// Tags 2 and 3 identify these fields on the wire; changing them would stop already encoded
        /// data from decoding into the right members.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool nameSpecified
        {
            get { return _name != null; }
            // Only switches state: setting true on a null name stores an empty string, and setting
            // false on a set name clears it back to null.
            set { if (value == (_name==null)) _name = value ? name : null; }
        }
        private bool ShouldSerializename() { return nameSpecified; }
        private void Resetname() { nameSpecified = false; }

        private string _displayName;
        [ProtoMember(3, IsRequired = false, Name=@"displayName", DataFormat = ProtoBuf.DataFormat.Default)]
        public string displayName
        {
            get { return _displayName ?? ""; }
            set { _displayName = value; }
        }
        [System.Xml.Serialization.XmlIgnore, Browsable(false)]
        public bool displayNameSpecified
        {
            get { return _displayName != null; }
            set { if (value == (_displayName==null)) _displayName = value ? displayName : null; }
        }
        private bool ShouldSerializedisplayName() { return displayNameSpecified; }
        private void ResetdisplayName() { displayNameSpecified = false; }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
