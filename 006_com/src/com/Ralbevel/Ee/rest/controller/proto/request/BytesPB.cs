/*
 * Wraps one optional byte array as a protobuf-net message under field 1. Here the array reference
 * itself marks the field unset when null, so entrySpecified only tests it, and protobuf-net uses
 * ShouldSerializeentry to skip writing a null array. The extension object keeps fields this class
 * does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BytesPB")]
    internal class BytesPB : global::ProtoBuf.IExtensible
    {
        public BytesPB() {}
        private byte[] _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] entry
        {
            // Returns the stored array itself, so editing its bytes edits the message.
            get { return _entry; }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get { return _entry != null; }
            set
            {
                // Setting the flag false while an array is held drops it to null.
                if (value == (_entry == null)) _entry = value ? this.entry : null;
            }
        }
        private bool ShouldSerializeentry() => entrySpecified;
        private void Resetentry() => entrySpecified = false;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
