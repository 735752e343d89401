/*
 * Wraps one optional double as a protobuf-net message under field 1, with a nullable backing field
 * so an unset value differs from 0.0. Here entrySpecified is read-only and only reports whether a
 * value was assigned.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DoublePB")]
    internal class DoublePB : global::ProtoBuf.IExtensible
    {
        public DoublePB() {}
        
        private double? _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double entry
        {
            // An unset field reads as 0.0, so check entrySpecified to tell it from a stored zero.
            get { return _entry ?? default(double); }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified => _entry != null;

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
