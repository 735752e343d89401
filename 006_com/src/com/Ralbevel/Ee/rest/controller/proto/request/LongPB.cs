/*
 * Wraps one optional long as a protobuf-net message under field 1 with a nullable backing field,
 * so an unset value differs from 0. The entry property reads unset as 0, while entrySpecified,
 * also behind ShouldSerializeentry and Resetentry, reports or clears whether a value is held.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LongPB")]
    internal class LongPB : global::ProtoBuf.IExtensible
    {
        public LongPB() {}
        
        private long? _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long entry
        {
            get { return _entry ?? default(long); }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get { return _entry != null; }
            set
            {
                // With value true and nothing held, stores 0; with value false and a value held,
                // clears it to null; otherwise nothing changes.
                if (value == (_entry == null)) _entry = value ? this.entry : (long?)null;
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
