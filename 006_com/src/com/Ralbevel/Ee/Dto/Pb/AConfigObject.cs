/*
 * Protobuf-net message with two optional parts: a parent APersistentObject sub-message at tag 1
 * and a name string at tag 2. The name is kept in a nullable field, so a name that was never set
 * is left off the wire, while an explicit empty string is still written. Fields with unknown tags
 * are kept in the extension store and written back out on the next serialize.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"AConfigObject")]
    internal class AConfigObject : global::ProtoBuf.IExtensible
    {
        private com.ralbevel.ee.dto.pb.APersistentObject _parent;
        private string _name;
        private ProtoBuf.IExtension extensionObject;

        public AConfigObject() {}

          
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public com.ralbevel.ee.dto.pb.APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
          
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            // Reads of an unset name yield an empty string, so use nameSpecified to tell an unset
            // name from an empty one.
            get { return _name ?? ""; }
            set { _name = value; }
        }

        #region not persisted fields support for protobuf
        
        [XmlIgnore]
        [Browsable(false)]
        public bool nameSpecified
        {
            get { return _name != null; }
            set
            {
                // Acts only when the state changes: true on an unset name stores "" through the
                // getter, and false clears it to null.
                if (value == (_name == null))
                    _name = value ? this.name : null;
            }
        }

        private bool ShouldSerializename()
        {
            return nameSpecified;
        }

        private void ResetName()
        {
            nameSpecified = false;
        }

        #endregion
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
