/*
 * A protobuf-net contract with no data members that keeps any fields read from the wire in its
 * extension object.
 */
using System;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"AScopedConfigObject")]
    internal class AScopedConfigObject : global::ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
