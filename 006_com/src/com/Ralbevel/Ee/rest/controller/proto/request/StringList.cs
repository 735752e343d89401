#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"StringList")]
    internal class StringList : global::AlviRel.ProtoBufNet.IExtensible
    {
        public StringList() {}
        /// <summary>
        /// The list is created once and is read-only, so it is never null. Deserialized items are
        /// appended to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _stringList = new global::System.Collections.Generic.List<string>();
        /// <summary>
        /// Uses field number 2, which the other side must expect for these texts to round-trip.
        /// </summary>
        [global::AlviRel.ProtoBufNet.ProtoMember(2, Name=@"stringList", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> stringList => _stringList;
        private global::AlviRel.ProtoBufNet.IExtension extensionObject;
        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
