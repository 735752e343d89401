/*
 * Wraps a repeated list of TransientEventData under tag 1 as the protobuf-net message
 * ResponsePiggyBackObject. The list is created with the object, is never null and is filled by
 * Add, and unknown fields are kept in the extension object.
 */
using System;
using System.Collections.Generic;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable]
    [ProtoBuf.ProtoContract(Name = "ResponsePiggyBackObject")]
    internal class ResponsePiggyBackObject : ProtoBuf.IExtensible
    {
        private readonly List<TransientEventData> _events = new List<TransientEventData>();
        [ProtoBuf.ProtoMember(1, Name = "events", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<TransientEventData> events
        {
            get { return this._events; }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
