/*
 * Wraps one optional float as a protobuf-net message under field 1, written fixed-size, with a
 * nullable backing field so an unset value differs from 0. Protobuf-net calls ShouldSerializeentry
 * and Resetentry, which go through entrySpecified, to skip or clear the field.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FloatPB")]
    internal class FloatPB : global::ProtoBuf.IExtensible
    {
        public FloatPB() {}
        
        private float? _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        public float entry
        {
            get { return _entry ?? default(float); }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get { return _entry != null; }
            set
            {
                // Acts only when the flag changes state: true on an unset field stores 0f, false
                // clears it to null, and true when a value is already held keeps that value.
                if (value == (_entry == null)) _entry = value ? this.entry : (float?)null;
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
