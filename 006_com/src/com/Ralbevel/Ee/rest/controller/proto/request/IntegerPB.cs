/*
 * Wraps one optional int as a protobuf-net message under field 1, with a nullable backing field so
 * an unset value differs from 0. Protobuf-net calls ShouldSerializeentry and Resetentry, which go
 * through entrySpecified, to decide whether to write the field and to clear it.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"IntegerPB")]
    internal class IntegerPB : global::ProtoBuf.IExtensible
    {
        public IntegerPB() {}
        
        private int? _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int entry
        {
            // Unset reads as 0, so use entrySpecified to tell it from a stored 0.
            get { return _entry ?? default(int); }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get { return _entry != null; }
            set
            {
                // Only a change of state acts: true on an unset field stores 0, false clears it to
                // null.
                if (value == (_entry == null)) _entry = value ? this.entry : (int?)null;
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
