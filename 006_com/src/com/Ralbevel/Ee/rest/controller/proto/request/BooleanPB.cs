/*
 * Wraps one optional bool as a protobuf-net message under field 1, using a nullable backing field
 * so an unset value differs from false. Protobuf-net calls ShouldSerializeentry and Resetentry,
 * both routed through entrySpecified, to decide whether to write the field and to clear it.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BooleanPB")]
    internal class BooleanPB : global::ProtoBuf.IExtensible
    {
        public BooleanPB() {}
        
        /// <summary>
        /// Null means unset; the entry getter reads null as false.
        /// </summary>
        private bool? _entry;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"entry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool entry
        {
            get { return _entry ?? default(bool); }
            set { _entry = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool entrySpecified
        {
            get { return _entry != null; }
            set
            {
                // Acts only when the requested flag differs from the current state: true on an
                // unset field stores false, and false clears the field to null.
                if (value == (_entry == null)) _entry = value ? this.entry : (bool?)null;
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
