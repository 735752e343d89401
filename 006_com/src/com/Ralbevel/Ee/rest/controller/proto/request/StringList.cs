/*
 * Carries a repeated list of strings as a protobuf-net message under field 2, with an extension
 * object for fields the class does not declare.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace com.ralbevel.ee.rest.controller.proto.request
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"StringList")]
    internal class StringList : global::ProtoBuf.IExtensible
    {
        public StringList() {}
        /// <summary>
        /// Readonly and created up front, so stringList is never null and keeps one instance for
        /// the object's lifetime; its items are changed on that list rather than by replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _stringList = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(2, Name=@"stringList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> stringList => _stringList;
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
