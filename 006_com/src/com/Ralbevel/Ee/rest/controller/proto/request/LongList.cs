/*
 * Carries a repeated list of longs as a protobuf-net message under field 2, with an extension
 * object for fields the class does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LongList")]
    internal class LongList : global::ProtoBuf.IExtensible
    {
        public LongList() {}
        /// <summary>
        /// Readonly and created up front, so int64List is never null and keeps one instance for the
        /// object's lifetime; its items are changed on that list rather than by replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _int64List = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(2, Name=@"int64List", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> int64List => _int64List;
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
