/*
 * Protobuf-net message wrapping a repeated list of alvirel NameValuePair entries under tag 2, with
 * unknown tags kept in the extension store.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;


namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name=@"NameValuePairList")]
    internal class NameValuePairList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created once and never replaced, since the property has no setter.
        /// Deserialization appends into this same instance, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair> _namevaluepairList = new global::System.Collections.Generic.List<global::alvirel.pb.Common.NameValuePair>();
        private ProtoBuf.IExtension extensionObject;

        public NameValuePairList() {}
          
        [global::ProtoBuf.ProtoMember(2, Name=@"namevaluepairList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<global::alvirel.pb.Common.NameValuePair> namevaluepairList
        {
            get { return _namevaluepairList; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    }

}
